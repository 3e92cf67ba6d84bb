using UnityEngine;

// Время хода вышло: передаём ход (файл не timer.cs: MSBuild путает его с Timer.cs)
public class timer : MonoBehaviour
{
	public void Turn()
	{
		main m = GetComponent<main>();
		if (m == null)
			m = mt.mscript;
		if (m != null)
		{
			if (mt.player == mt.eplayer.player1)
				streaming.AddActionMacro("setEndTurnEvent:force:");	// у соперника ход тоже переходит
			m.Turn();
		}
	}
}
