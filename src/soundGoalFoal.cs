/*
 * Hands its clip and volume to PlaySound2DPoint.Create as "Goal"; does nothing without a clip.
 */
using UnityEngine;

public class soundGoalFoal : MonoBehaviour
{
	
	public AudioClip sound;
	public float volume = 0.3f;

	public void PlaySound () {
		if (sound != null) {
			PlaySound2DPoint.Create ("Goal", sound, volume);
		}
	}
	
	void Start (){
	}
	
	void Update(){
	}
}
