using UnityEngine;

// Tutorial scene ("tut1"): a practice game (its main has isTestGame); the puck in goal 2 calls GOAL(),
// which ends the tutorial and opens the game of the mode the player chose (the friend mode: the invitation box).
public class tutorial : MonoBehaviour
{
	public static bool isOpenGame;
	public string scene = "game";
	public int goals;

	gameModes.emodes mode;
	int maxGoals;

	void Awake()
	{
		mt.tutr = this;
		mode = mt.mode;
		maxGoals = mt.maxGoals;
		mt.mode = gameModes.emodes.none;	// the practice game takes no stake and starts no AI or search
	}

	public void GOAL()
	{
		goals++;
		if (goals > 1)
			return;
		isOpenGame = false;
		mt.mode = mode;
		mt.maxGoals = maxGoals;
		if (mode == gameModes.emodes.friend)
			SA.Common.Pattern.Singleton<GooglePlayRTM>.Instance.OpenInvitationBoxUI(1, 1);
		else
			Application.LoadLevel(scene);
	}
}
