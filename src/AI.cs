using UnityEngine;
using System.Collections.Generic;

// Соперник-компьютер: пока компонент включён, на ходу player2 бьёт той своей фишкой, что лучше стоит
// за шайбой, так чтобы шайба пошла в ворота player1 ("vorota1")
public class AI : MonoBehaviour
{
	public float thinkTime = 1f;
	public float power = 12f;	// как fishka.power

	float timeKick;
	bool wait;

	void Update()
	{
		main m = mt.mscript;
		if (!m.startgame || m.endgame || m.goal || mt.player != mt.eplayer.player2 || mt.kick || mt.findVel || mt.motion || m.teleportPositions.Count > 0)
		{
			wait = false;
			return;
		}
		if (!wait)
		{
			wait = true;
			timeKick = Time.time + thinkTime;
			return;
		}
		if (Time.time < timeKick)
			return;
		wait = false;
		Kick();
	}

	void Kick()
	{
		GameObject ball = mt.mscript.ball;
		Vector2 b = ball.transform.position;
		Vector2 goal = GameObject.FindWithTag("vorota1").transform.position;
		Vector2 aim = (goal - b).normalized;

		fishka best = null;
		Vector2 bestDir = Vector2.zero;
		float bestScore = float.MaxValue;
		foreach (fishka f in mt.mscript.fos)
		{
			if (f.player != mt.eplayer.player2)
				continue;
			// точка, из которой фишка толкает шайбу прямо в ворота
			float touch = f.GetComponent<CircleCollider2D>().radius + ball.GetComponent<CircleCollider2D>().radius;
			Vector2 dir = (b - aim * touch) - (Vector2)f.transform.position;
			float score = Vector2.Angle(dir, aim) + dir.magnitude * 5f;
			if (score < bestScore)
			{
				bestScore = score;
				best = f;
				bestDir = dir;
			}
		}

		Vector2 v = bestDir.normalized * power;
		Dictionary<string, SerializableVector3> kicks = new Dictionary<string, SerializableVector3>();
		kicks.Add(best.GetComponent<id_stream>().id, new Vector3(v.x, v.y, 0f));
		mt.AI = true;
		mt.mscript.Kick(kicks);
	}
}
