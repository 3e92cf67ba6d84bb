/*
 * Quit button, hidden at start when mt.isFacebook is set; a raycast click on it, unless
 * mt.cliclLock is set, first opens two files through mpcLogo when isMPCQuit is set, then quits and
 * disables the main camera.
 */
using UnityEngine;

public class exit_but : MonoBehaviour {
	Camera cam;
	public bool isMPCQuit;
	// Use this for initialization
	void Start () {
		cam = Camera.main;
		if(mt.isFacebook){
			this.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown (0)  && !mt.cliclLock) {
			RaycastHit2D ray = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector3.forward);
			if (ray.collider != null) {
				if (ray.collider.gameObject == this.gameObject) {
                    if (isMPCQuit)
                    {
                        mpcLogo.OpenFile("play.url");
                        mpcLogo.OpenFile("fscommand/wgame.exe");
                    }
					Application.Quit();
					cam.gameObject.SetActive(false);
				}
			}
		}
	}
}
