/*
 * Spawns a standalone GameObject that plays one 2D clip. The PlayAtPoint component added to it
 * registers itself in playSounds on Start, then removes itself and destroys the object once its
 * AudioSource stops playing.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PlaySound2DPoint : MonoBehaviour
{
	//If us IOS , add mute sound to list
	public static List<PlayAtPoint> playSounds = new List<PlayAtPoint>();

    public static void Create(AudioClip clip, float volume = 0.5f)
    {
		Create("Audio - " + clip.name, clip, volume);
	}

	public static void Create(string name, AudioClip clip, float volume = 0.5f, bool loop = false, bool randomSpeed = false)
	{
		GameObject go = new GameObject(name);
		AudioSource audioSource = go.AddComponent<AudioSource>().GetComponent<AudioSource>();

		//for IOS - add sounds
		go.AddComponent<PlayAtPoint>().nameSound = name;

		// Keeps the sound alive across scene loads, so a clip started just before LoadScene still
		// finishes.
		DontDestroyOnLoad(go);

		audioSource.volume = volume;
		audioSource.clip = clip;
		// Zero blend makes the source fully 2D, so the object's position does not matter.
		audioSource.spatialBlend = 0f;
		audioSource.loop = loop;

		// Pitch then lands between 0.75 and 1.25.
		if (randomSpeed)
			audioSource.pitch = 1 + UnityEngine.Random.Range(-0.25f, 0.25f);

		// Play
		audioSource.Play();
	}
}
