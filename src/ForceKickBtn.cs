/*
 * Each click on this object flips isForce while input is unlocked. ResetState clears it, and
 * Instance holds the last object to wake.
 */
using UnityEngine;

// Кнопка сильного удара
public class ForceKickBtn : MonoBehaviour
{
	public static ForceKickBtn Instance;

	public bool isForce;

	void Awake()
	{
		Instance = this;
	}

	public void ResetState()
	{
		isForce = false;
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0) && !mt.cliclLock)
		{
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
			if (hit.collider != null && hit.collider.gameObject == gameObject)
			{
				isForce = !isForce;
			}
		}
	}
}
