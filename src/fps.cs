/*
 * Shows frames per second on the attached TextMesh, refreshing once a second from a frame counter.
 */
using UnityEngine;

public class fps : MonoBehaviour
{
	TextMesh text;
	float old_time;
	int fps_counter;

	void Start ()
	{
		text = GetComponent<TextMesh> ();
	}

	void Update ()
	{
		if (Time.time > old_time) {
			text.text = "FPS: " + (fps_counter - 1);
			old_time = Time.time + 1.0f;
			fps_counter = 0;
		}
		fps_counter++;
	}
}
