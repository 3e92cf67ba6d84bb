/*
 * Shows either `rateme` or `prize` depending on a named countdown from the shared Timer, and
 * re-runs the same test every frame after the first check at start.
 */
using UnityEngine;

public class PrizeAndRateme : MonoBehaviour
{
	public string timerPrizeName;
	public int timeToPrizeShow;
	public GameObject prize;
	public GameObject rateme;

	void Start ()
	{
		bool isPrize = true;
		Timer.timer timer = Timer.Instance.GetTimer (timerPrizeName);
		if(timer!=null)
		{
			// This equals "ended, or fewer than timeToPrizeShow seconds left". For example, with
			// timeToPrizeShow 60, 90 seconds left keeps isPrize true and shows rateme, while 30
			// left shows prize.
			if(!timer.isEnded&&timer.GetSeconds()<timeToPrizeShow||timer.isEnded)
			{
				isPrize = false;
			}
		}
		else
		{
			// With no timer under timerPrizeName, the prize object is shown.
			isPrize = false;
		}
		if (isPrize) 
		{
			prize.SetActive (false);
			rateme.SetActive (true);
		}
		else 
		{
			prize.SetActive (true);
			rateme.SetActive (false);
		}
	}
	void Update ()
	{
		bool isPrize = true;
		Timer.timer timer = Timer.Instance.GetTimer (timerPrizeName);
		if(timer!=null)
		{
			if(!timer.isEnded&&timer.GetSeconds()<timeToPrizeShow||timer.isEnded)
			{
				isPrize = false;
			}
		}
		else
		{
			isPrize = false;
		}
		if (isPrize) 
		{
			prize.SetActive (false);
			rateme.SetActive (true);
		}
		else 
		{
			prize.SetActive (true);
			rateme.SetActive (false);
		}
	}
}
