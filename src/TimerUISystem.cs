/*
 * Each frame, reads the countdown named by timerName from the shared Timer instance and sets the
 * button and countdown text to match it. A button press starts that countdown, so control goes
 * from the press to Timer, then back through the polling in Update.
 */
using UnityEngine;
using System;

public class TimerUISystem : MonoBehaviour {

	public string timerName;
	public int timerLenght;
	public BtnSystem btn;
	public TextMesh text;
	public bool noInitBtn;

	// Use this for initialization
	void Start () {
		// The handler is subscribed only when noInitBtn is false, so OnDestroy checks the same
		// flag before unsubscribing.
		if(!noInitBtn)
			btn.OnPress += OnPress;
	}

	void OnDestroy(){
		if(!noInitBtn)
			btn.OnPress -= OnPress;
	}

	public bool CheckTimer(){
		bool dis = false;
		Timer.timer t = Timer.Instance.GetTimer(timerName);
		if(t != null){
			// An ended timer is removed after the button is re-enabled, so later frames take the
			// null branch.
			if(t.id == timerName && t.isEnded){
				btn.SetActiveBtn();
				text.gameObject.SetActive(false);
				Timer.Instance.RemoveTimer (timerName);
			}else if(t.id == timerName && !t.isEnded){
				dis = true;
				int s = t.GetSeconds();
				btn.SetDisableBtn();
				text.gameObject.SetActive(true);
				// Under an hour the text is mm:ss, so 125 s shows "02:05"; at 3600 s or more it is
				// hh:mm:ss, so 3725 s shows "01:02:05".
				if(s < 60 * 60)
					text.text = TimeSpan.FromSeconds(s).Minutes.ToString("00") + ":" + TimeSpan.FromSeconds(s).Seconds.ToString("00");
				else
					text.text = TimeSpan.FromSeconds(s).Hours.ToString("00") + ":" + TimeSpan.FromSeconds(s).Minutes.ToString("00") + ":" + TimeSpan.FromSeconds(s).Seconds.ToString("00");
			}
		}else{
			btn.SetActiveBtn();
			text.gameObject.SetActive(false);
		}

		// True only while the named timer is still running.
		return dis;
	}
	
	public void OnPress(){
		Timer.Instance.AddTimer(timerName,timerLenght);
	}

	// Update is called once per frame
	void Update () {
		CheckTimer();
	}
}
