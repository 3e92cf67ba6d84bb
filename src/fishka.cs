using UnityEngine;

// Игровая фишка: выбор, стрелка прицела, удар (логика удара будет позже)
public class fishka : MonoBehaviour
{
	public mt.eplayer player;

	public GameObject arrow;
	public GameObject circle;
	public Sprite hintCircle;
	public Sprite noramlCircle;
	public Gradient gcs;

	public bool inIsAnim;
	public bool isAnimCheck;
	public bool isMotion;
	public bool selected;
	public Vector3 newPos;

	public void SetActive()
	{
		selected = true;
	}

	public void DisableSelect()
	{
		selected = false;
		if (arrow != null)
			arrow.SetActive(false);
	}

	public void UpdateControl()
	{
	}

	public void SetArrow(float dist, float angle)
	{
	}

	public void UpdateSelected(float dist, float angle)
	{
	}

	public bool SetKick(float dist, float angle)
	{
		return false;
	}
}
