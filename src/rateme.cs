/*
 * A clickable rate button. Until "reatemeyes" is set, clicking opens a yes/no/cancel dialog.
 * Choosing ok sets the flag and opens urlinit, and cancel only sets the flag. Once the flag is
 * set, clicks open urlinit directly.
 */
using UnityEngine;

public class rateme : MonoBehaviour
{
	public string url;
	public string appstore;
	public string urlinit;


	void Start()
	{
		
	}
	void Update () 
	{
		if (Input.GetMouseButtonDown(0)&&!mt.cliclLock)
		{
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition),Vector3.forward);
			if(hit.collider!=null) 
			{
				if(hit.collider.gameObject == gameObject)
				{
					if (!Prefs.GetBool ("reatemeyes")) 
					{
						GameObject win = Instantiate (Resources.Load ("yesnocancel") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;

						win.GetComponent<win> ().SetWin (loc.get ("rateit"), loc.get ("ratemedialog"), loc.get ("rateit"), loc.get ("ratelater"),"Уже оценил");
						win.GetComponent<win> ().OnResult += YesNOCancel;
					}
					else 
					{
						// This is a non-local SetBool, so each click queues another record for the
						// server.
						Prefs.SetBool ("reatemeyes", true);
						Application.OpenURL(urlinit);
					}
				}
			}
		}
	}
	void YesNOCancel(win.eresult res)
	{
		if (res == win.eresult.ok) 
		{
			Prefs.SetBool ("reatemeyes", true);
			Application.OpenURL(urlinit);
		}
		// Any result other than ok or cancel leaves the flag unset, so the dialog appears again on
		// the next click.
		if (res == win.eresult.cancel) 
		{
			Prefs.SetBool ("reatemeyes", true);
		}
	}
}
