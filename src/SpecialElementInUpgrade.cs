/*
 * Shows an upgrade element as unlocked or locked, depending on whether its Config counts it as
 * active. The component checks this once on start and then once a second. Each check tints the
 * icon and shows one of two object groups while hiding the other.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialElementInUpgrade : MonoBehaviour
{
	public SpriteRenderer icon;
	public Color32 normalColor;
	public Color32 lockColor;
	public List<GameObject> Inv1Objs;
	/// <summary>
	/// is active element
	/// </summary>
	public List<GameObject> Inv2Objs;
	
	public Config config;


	void Start ()
	{

		Refresh ();
		// Re-checks every second after a one-second delay, so a change in the SpecialForces state
		// shows up without reloading the scene.
		InvokeRepeating("Refresh", 1, 1);
	}
	void Refresh() {
		ActiveObjects(config.IsActive());
	}
	/// <summary>
	/// Inv2Objs are shown only while active and Inv1Objs only while locked, so the two groups are
	/// always in opposite states.
	/// </summary>
	void ActiveObjects(bool state) {
		if(!state) {
			icon.color = lockColor;
		} else {
			icon.color = normalColor;
		}
		foreach(GameObject o in Inv1Objs) {
			o.SetActive(!state);
		}
		foreach(GameObject o in Inv2Objs)
		{
			o.SetActive(state);
		}
	}
	void Update ()
	{

	}

	[System.Serializable]
	public class Config
	{
		public enum ShootType
		{
			Main,
			Back,
			Small,
			Super,
			Scissors
		}
		public ShootType type;

		public Config()
		{

		}

		public bool IsActive () {

			bool state = false;
			
			int ForceCard = Prefs.GetInt("ForceCard");
			int AccuracyCard = Prefs.GetInt("AccuracyCard");
			int TimeCard = Prefs.GetInt("TimeCard");
			
			if(type == ShootType.Back && SpecialForces.IsBack()) state = true;
			if(type == ShootType.Small && SpecialForces.IsSmall()) state = true;
			if(type == ShootType.Super && SpecialForces.IsSuper()) state = true;
			if(type == ShootType.Scissors && SpecialForces.IsScissors()) state = true;
			// Main is active whatever the other checks say; the other four types are active only
			// when their matching SpecialForces query returns true.
			if(type == ShootType.Main) state = true;
			
			return state;
		}
	}
}
