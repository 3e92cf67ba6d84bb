/*
 * Gives a slot spin as a reward for a watched ad. Pressing the button shows an ad, and the spin,
 * the Spin / ADS Button event and the local notification happen only in the result callback, once
 * the ad is reported as finished.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using SA.Common.Pattern;
using SA.Common.Util;

public class SlotAds : MonoBehaviour 
{
	public BtnSystem btn;
	public slotMachine slot;
	// Use this for initialization
	void Start () 
	{
		btn.OnPress += OnPress;
	}
	
	void OnPress()
	{
		ShowOptions options = new ShowOptions();
		options.resultCallback += Result; 
		// A null placement id shows the default placement. The outcome arrives later through
		// Result, so nothing is rewarded here.
		Advertisement.Show (null, options);
	}
	
	void Result(ShowResult obj)
	{
		// Skipped or Failed results give no spin and schedule no notification.
		if(obj == ShowResult.Finished)
		{
			slot.Spin();
			
			gstat_manager.SetEventFirstLaunch("Spin", "ADS Button");
			AndroidNotificationBuilder build = new AndroidNotificationBuilder(IdFactory.NextId, "Мини Хоккей - Чемпионат", "Ежедневный бесплатный шанс!", 30);
			Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification(build);
		}
	}
	// Update is called once per frame
	void Update () 
	{
	
	}
}
