/*
 * Creates a plus button for PlusUrl and keeps it across scene loads. Its position is the pos
 * screen point converted to world coordinates and truncated to ints. A click shows an Android
 * message.
 */
using UnityEngine;

public class buttonglpus : MonoBehaviour {

	public string PlusUrl;
	public Vector2 pos;

	void Start () {
		DontDestroyOnLoad(gameObject);
		AN_PlusButton b = new AN_PlusButton (PlusUrl, AN_PlusBtnSize.SIZE_STANDARD, AN_PlusBtnAnnotation.ANNOTATION_BUBBLE);
		b.SetPosition ((int)Camera.main.ScreenToWorldPoint(pos).x, (int)Camera.main.ScreenToWorldPoint(pos).y);
		b.ButtonClicked += ButtonClicked;
	}

	private void ButtonClicked(){
		AndroidMessage.Create ("Click Detected", "Plus Button Click Detected");
	}
	
	// Update is called once per frame
	void Update () {
	}
}
