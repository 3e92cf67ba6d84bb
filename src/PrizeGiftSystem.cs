/*
 * Runs a clickable gift whose cooldown is a named Timer. Each frame it treats the gift as
 * available when that timer is absent or ended, removing an ended timer. Clicking the object opens
 * a "Gift" window. "ok" grants a random prize and restarts the timer, while "no" shows an ad and
 * grants a prize once the ad finishes. "cancel" closes the window, and after a win it hides the
 * gift and shows rateMe. While the window is open, its yes button shows the countdown or the bonus
 * text.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.Advertisements;

[System.Serializable]
public class PrizeGiftItem
{
	public enum EType
	{
		Coins=0,
		Cristal=1,
		XP=2,
	}
	public string name;
	public EType type;
	public int count;
	[Range(0,100)]
	public int chance;
	public Sprite ico;

	/// <summary>
	/// The chance field keeps its default of 0 here, so an item built this way can be drawn on any
	/// roll.
	/// </summary>
	public PrizeGiftItem(EType type,int count)
	{
		this.type = type;
		this.count = count;
		name = type.ToString();
	}

	/// <summary>
	/// Sends count to the mt method for the item's type: money, gems or experience.
	/// </summary>
	public void GetPrize()
	{
		if (type == EType.Coins) 
		{
			mt.AddMoney (count);
		}
		if (type == EType.Cristal) 
		{
			mt.AddGems (count);
		}
		if (type == EType.XP) 
		{
			mt.AddExp (count);
		}
	}

}
public class PrizeGiftSystem : MonoBehaviour 
{
	public List<PrizeGiftItem> prizes;

	public string timerName;
	public int secondTimer;
	public bool isPrizeAviable = false;
	public SpriteRenderer icon;
	public TextMesh countText;
	public TextMesh title;
	public GameObject bonusObj;
	public GameObject rateMe;

	win win;

	public GameObject notifi;
	bool isWinPrize = false;
	// Use this for initialization
	void Start () 
	{
		
		Timer.timer timer = Timer.Instance.GetTimer (timerName);
		if (timer != null) 
		{

			if (timer.id == timerName&&!timer.isEnded) 
			{
				isPrizeAviable = false;
			} 
			else 
			if(timer.id == timerName&&timer.isEnded)
			{
				Timer.Instance.RemoveTimer (timerName);
				isPrizeAviable = true;
			}
		}
		else 
		{
			isPrizeAviable = true;
		}

	    bonusObj.SetActive (true);
		rateMe.SetActive (false);
	}

	void GetRandomPrize()
	{
		bool isFound = false;
		if (prizes.Count > 0) 
		{
			do{
				// Range with int bounds excludes the maximum, so the roll is 20 to 100. Items
				// whose chance is at or below the roll are eligible, and one is picked uniformly.
				// With chances 10, 50 and 90, a roll of 60 makes the first two eligible at 1/2
				// each. The loop rerolls until at least one item qualifies.
				int chance = UnityEngine.Random.Range (20,101);
				var match = prizes.FindAll (item => item.chance <= chance);
				if (match != null) 
				{
					if (match.Count > 0) 
					{
						isFound = true;
						var prize = match [UnityEngine.Random.Range (0, match.Count)];
						icon.sprite = prize.ico;
						countText.text = prize.count.ToString ();
						prize.GetPrize ();
						bonusObj.GetComponent<Animator> ().SetTrigger ("on");
						isWinPrize = true;
						break;
					} 
					else 
					{
						isFound = false;
					}
				}
			}
			while(!isFound);
		}
	}
	// Update is called once per frame
	void Update () 
	{
		// Same availability check as in Start, repeated each frame so an ended timer is noticed
		// while the scene runs.
		Timer.timer timer = Timer.Instance.GetTimer(timerName);
		if (timer != null) 
		{
			if (timer.id == timerName&&!timer.isEnded) 
			{
				isPrizeAviable = false;
			} 
			else 
			if(timer.id == timerName&&timer.isEnded)
			{
				Timer.Instance.RemoveTimer (timerName);
				isPrizeAviable = true;
			}
		}
		else 
		{
			isPrizeAviable = true;
		}

		if (win != null) {
			win.isDisableYes = !isPrizeAviable;
		}
		if (timer != null && win != null) {
			// Under one hour the countdown is shown as minutes:seconds, so 754 shows "12:34". From
			// one hour up it is hours:minutes:seconds, so 3725 shows "01:02:05".
			int sec = timer.GetSeconds ();
			if (sec < 3600) {
				win.tYes.text = TimeSpan.FromSeconds (sec).Minutes.ToString ("00") + ":" + TimeSpan.FromSeconds (sec).Seconds.ToString ("00");
			}
			else {
				win.tYes.text = TimeSpan.FromSeconds (sec).Hours.ToString ("00")+ ":" + TimeSpan.FromSeconds (sec).Minutes.ToString ("00")+ ":" + TimeSpan.FromSeconds (sec).Seconds.ToString ("00");
			}
		}

		// When the prize is available, the bonus label replaces any countdown written above.
		if ( isPrizeAviable && win!=null ) {
			
			win.tYes.text = loc.get ("getBonus");

		}
		if (Input.GetMouseButtonDown (0) && !mt.cliclLock) {
			// RaycastAll checks every collider under the pointer, so overlapping colliders in
			// front do not block the click.
			RaycastHit2D[] hits = Physics2D.RaycastAll (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector3.forward);
			foreach (RaycastHit2D hit in hits) {
				if (hit.collider != null) {
					if (hit.collider.gameObject == gameObject) {

						GameObject winobj = Instantiate (Resources.Load ("Gift") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
						win = winobj.GetComponent<win> ();
						win.SetWin (string.Empty, string.Empty, string.Empty, loc.get ("watch"));
						win.OnResult += YesNo;
						isWinPrize = false;
					}
				}
			}
		}
		if (isPrizeAviable) {
			if (notifi && !notifi.activeSelf) {
				notifi.SetActive (true);
			}
		}
		else {
			if (notifi && notifi.activeSelf) {
				notifi.SetActive (false);
			}
		}
	}
	void YesNo(win.eresult res)
	{
		if (res == win.eresult.ok) 
		{
			//try to get prize
			Timer.timer timer = Timer.Instance.GetTimer(timerName);
			// The existing timer is removed before AddTimer so the cooldown restarts from the full
			// secondTimer.
			if ( isPrizeAviable ) 
			{
				GetRandomPrize ();
				if(timer!=null)
				{
					Timer.Instance.RemoveTimer (timerName);
				}
				Timer.Instance.AddTimer (timerName, secondTimer);
			} 
		}
		if (res == win.eresult.no) 
		{
			// When no ad is ready, "no" does nothing.
			if (Advertisement.IsReady ()) 
			{
				ShowOptions so = new ShowOptions ();
				so.resultCallback = CallbackAdver;
				Advertisement.Show (so);
			}
		}
		if (res == win.eresult.cancel) 
		{
			// Dropping the reference stops Update from writing to that window.
			this.win = null;
			if (isWinPrize) 
			{
				rateMe.SetActive (true);
				gameObject.SetActive (false);
			}
			isWinPrize = false;
		}
	}
	void  CallbackAdver(ShowResult result)
	{
		if (result == ShowResult.Finished) 
		{
			// A prize is granted only for a Finished ad. This path does not check isPrizeAviable.
			GetRandomPrize ();
			Timer.Instance.RemoveTimer (timerName);
			Timer.Instance.AddTimer (timerName, secondTimer);
		}
	}
}
