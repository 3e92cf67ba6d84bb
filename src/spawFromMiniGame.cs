using UnityEngine;
using System.Collections.Generic;

// Single-player mini-game, run by the scene that holds it (no menu in the game opens it): circles with scores,
// holes and bonuses are put on the rink and kept there. Each shot takes a step; ball gives 3 steps and the
// circle's score when the puck stops in a circle, a step when it passes through one, 10 points when it stops
// in a goal, a hint for a bonus, and puts the puck on a free spot after a hole. No steps left: the game ends.
// The best score is kept as "miniGameScore".
public class spawFromMiniGame : MonoBehaviour
{
	public static spawFromMiniGame instance;

	public GameObject circle;	// prefabs: tag "miniGameCircle" (child "score" with a TextMesh), "miniGameHole", "miniGameBonus"
	public GameObject hole;
	public GameObject bonus;
	public int countCircles = 3;
	public int countHoles = 1;
	public int countBonuses = 1;
	public Vector2 min = new Vector2(-7f, -4.5f);
	public Vector2 max = new Vector2(7f, 3.5f);
	public float gap = 1.5f;

	public TextMesh textScore;
	public TextMesh textSteps;

	public GameObject isInCircle;
	public bool isGoldShaiba;
	public int steps = 10;
	public int score;
	public int hints;
	public bool isEnd;

	Dictionary<GameObject, int> circles = new Dictionary<GameObject, int>();
	List<GameObject> holes = new List<GameObject>();
	List<GameObject> bonuses = new List<GameObject>();
	bool isKick;
	float endTime;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	void Update()
	{
		foreach (GameObject c in new List<GameObject>(circles.Keys))
		{
			if (c == null) circles.Remove(c);
		}
		holes.RemoveAll(h => h == null);
		bonuses.RemoveAll(b => b == null);
		while (circles.Count < countCircles) circles.Add(Spawn(circle), Random.Range(1, 6));
		while (holes.Count < countHoles) holes.Add(Spawn(hole));
		while (bonuses.Count < countBonuses) bonuses.Add(Spawn(bonus));

		if (mt.kick && !isKick)
		{
			AddSteps(-1);
		}
		isKick = mt.kick;

		bool still = !mt.kick && !mt.motion && !mt.findVel;
		if (steps > 0 && still && mt.player != mt.eplayer.player1)
		{
			mt.player = mt.eplayer.player1;		// one player: the turn comes back
			mt.mscript.setAnimUserState(mt.player);
			mt.mscript.startgame = true;
		}
		if (steps > 0 || !still)
		{
			endTime = Time.time + 0.5f;		// ball may still give steps for where the puck stopped
		}
		else if (!isEnd && Time.time >= endTime)
		{
			isEnd = true;
			mt.mscript.startgame = false;
			mt.player = mt.eplayer.none;
			mt.mscript.setAnimUserState(mt.player);
		}

		textScore.text = score.ToString();
		textSteps.text = steps.ToString();
	}

	GameObject Spawn(GameObject prefab)
	{
		GameObject g = (GameObject)Instantiate(prefab, FreePos(), Quaternion.identity);
		g.SetActive(true);
		return g;
	}

	// a spot on the rink away from the pieces, the puck and what is on it
	Vector3 FreePos()
	{
		List<Vector3> taken = new List<Vector3>();
		foreach (Rigidbody2D r in FindObjectsOfType<Rigidbody2D>()) taken.Add(r.transform.position);
		foreach (GameObject g in circles.Keys) taken.Add(g.transform.position);
		foreach (GameObject g in holes) taken.Add(g.transform.position);
		foreach (GameObject g in bonuses) taken.Add(g.transform.position);

		Vector3 pos = Vector3.zero;
		for (int i = 0; i < 50; i++)
		{
			pos = new Vector3(Random.Range(min.x, max.x), Random.Range(min.y, max.y), 0f);
			if (taken.TrueForAll(t => Vector2.Distance(t, pos) >= gap))
				break;
		}
		return pos;
	}

	public void AddSteps(int count)
	{
		steps += count;
	}

	public void AddScore(int count)
	{
		score += count;
		if (score > Prefs.GetInt("miniGameScore"))
		{
			Prefs.SetInt("miniGameScore", score);
		}
	}

	public void SetInCircle(bool inside, GameObject circle)
	{
		isInCircle = inside ? circle : null;
		if (inside)
		{
			AddScore(GetScoreInCircle(circle));
		}
	}

	public int GetScoreInCircle(GameObject circle)
	{
		int sc;
		circles.TryGetValue(circle, out sc);
		return isGoldShaiba ? sc * 2 : sc;
	}

	// where the puck comes back on the rink (ball sets it as its localPosition)
	public Vector3 InHole()
	{
		Transform rink = mt.mscript.ball.transform.parent;
		return rink != null ? rink.InverseTransformPoint(FreePos()) : FreePos();
	}

	public void ActivateHint()
	{
		hints++;
		mt.isHint = true;	// the aim line for the next shot
	}
}
