using UnityEngine;

// Tutorial scene ("tut1"); the puck in goal 2 calls GOAL().
public class tutorial : MonoBehaviour
{
	public static bool isOpenGame;
	public int goals;

	void Awake()
	{
		mt.tutr = this;
	}

	public void GOAL()
	{
		goals++;
	}
}
