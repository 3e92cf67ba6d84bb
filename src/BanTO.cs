/*
 * Destroys this object on Awake if an enabled lock flag's matching Prefs setting is true.
 */
using UnityEngine;



public class BanTO : MonoBehaviour

{

	public bool lockChat;

	public bool lockChamp;



	void Awake()

	{

		if (lockChat && Prefs.GetBool("lockChat"))

		{

			Destroy(gameObject);

		}



		if (lockChamp && Prefs.GetBool("lockChamp"))

		{

			Destroy(gameObject);

		}

	}

}
