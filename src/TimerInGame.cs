/*
 * Turn countdown: SetTimer fixes the end time, and while on, Update shows the whole seconds left.
 */
using UnityEngine;

// Обратный отсчёт хода игрока
public class TimerInGame : MonoBehaviour
{
	public TextMesh text;
	public bool isOn;
	float timeEnd;

	public void EnabTimer(bool on)
	{
		isOn = on;
		if (text != null)
			text.gameObject.SetActive(on);
	}

	public void SetTimer(float seconds)
	{
		timeEnd = Time.time + seconds;
	}

	void Update()
	{
		if (isOn && text != null)
		{
			// Rounded up and never negative: 2.3 s left shows 3, and past the end shows 0.
			text.text = Mathf.CeilToInt(Mathf.Max(0f, timeEnd - Time.time)).ToString();
		}
	}
}
