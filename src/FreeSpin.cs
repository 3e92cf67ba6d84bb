/*
 * Lets a button give a spin: Start subscribes OnPress to the button, which spins the slot machine,
 * reports a Spin / Free Button event through gstat_manager and schedules a local notification.
 */
using UnityEngine;
using SA.Common.Pattern;
using SA.Common.Util;

public class FreeSpin : MonoBehaviour 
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
		
		slot.Spin();
		gstat_manager.SetEventFirstLaunch("Spin", "Free Button");
		
		// The notification gets a fresh id from IdFactory and 43200 as its third argument, while
		// the ad-reward path in SlotAds passes 30.
		AndroidNotificationBuilder build = new AndroidNotificationBuilder(IdFactory.NextId, "Мини Хоккей - Чемпионат", "Ежедневный бесплатный шанс!", 43200);
		Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification(build);
	}
	// Update is called once per frame
	void Update () 
	{
	
	}
}
