/*
 * Every frame, including in the editor, sizes the orthographic camera so targetWidth pixels span
 * the screen. For example, 640 at 1280x720 gives a height of 360 and a size of 1.8.
 */
using UnityEngine;

[ExecuteInEditMode]
public class camera_helper : MonoBehaviour {
	
	public int targetWidth = 640;
	public float pixelsToUnits = 100f;

	void Start () {
	
	}

	void Update () {
		int height = Mathf.RoundToInt((float)targetWidth / (float)Screen.width * (float)Screen.height);
		GetComponent<Camera>().orthographicSize = height / pixelsToUnits / 2;
	}
}
