using UnityEngine;

// Single-player mini-game: scoring circles, holes and bonuses; counts steps and score.
public class spawFromMiniGame : MonoBehaviour
{
	public static spawFromMiniGame instance;

	public GameObject isInCircle;
	public bool isGoldShaiba;
	public int steps;
	public int score;
	public int hints;
	public int circleScore = 1;
	public Vector3 startPos;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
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
	}

	public int GetScoreInCircle(GameObject circle)
	{
		return circleScore;
	}

	public Vector3 InHole()
	{
		return startPos;
	}

	public void ActivateHint()
	{
		hints++;
	}
}
