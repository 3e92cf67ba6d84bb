/*
 * Decides once at Start whether this object stays active. Any enabled test shows it when its Timer
 * entry is missing or ended, and isRateMe then reworks the result using the rateme key.
 */
using UnityEngine;

public class shopAlarm : MonoBehaviour 
{
	public bool isScoreTest;
	public bool isMoneyTest;
	public bool isHintTest;
	public bool isRateMe;
	// Use this for initialization
	void Start () 
	{
		
		bool show = false;
		if(isScoreTest)
		{
			Timer.timer t = Timer.Instance.GetTimer("chipsFree");
			if(t == null)
			{
				show = true;
			}else if(t.isEnded)
			{
				show = true;
			}
		}
		if(isMoneyTest)
		{
			Timer.timer t = Timer.Instance.GetTimer("moneyFree");
			if(t == null)
			{
				show = true;
			}else if(t.isEnded)
			{
				show = true;
			}
		}
		if(isHintTest)
		{
			Timer.timer t = Timer.Instance.GetTimer("freeHints");
			if(t == null)
			{
				show = true;
			}else if(t.isEnded)
			{
				show = true;
			}
		}
		
		// With isRateMe set, rateme 0 inverts the timer result and rateme 1 always hides; any
		// other rateme value keeps the timer result.
		if(show && isRateMe &&  PlayerPrefs.GetInt("rateme") == 0)
		{
			show = false;
		}else if(!show && isRateMe && PlayerPrefs.GetInt("rateme") == 0)
		{
			show = true;
		}else if(show && isRateMe && PlayerPrefs.GetInt("rateme") == 1)
		{
			show = false;
		}
		
		gameObject.SetActive(show);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
