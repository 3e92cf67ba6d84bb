using UnityEngine;
using UnityEngine.UI;

public class canvasUpdate : MonoBehaviour {

	public CanvasScaler can;

	// Use this for initialization
	void Start () {
		can = GetComponent<CanvasScaler>();
		can.referenceResolution = new Vector2(800,600);
		Invoke ("EN", 0.01f);
	}

	void EN(){
		can.referenceResolution = new Vector2(1024,768);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
