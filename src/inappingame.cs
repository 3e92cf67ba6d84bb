/*
 * Runs an in-game panel, shown through the win dialog winINN, that offers three free hints on a
 * one-hour cooldown or a way into the shop. The "freeHints" Prefs flag means hints are ready.
 * Otherwise a "freeHints" timer of 3600 s counts down, and whenever it is found ended the flag is
 * set and the timer removed. OnEnable and Update both refresh the label from this state. Both
 * buttons close the dialog 0.6 s after being tapped.
 */
using UnityEngine;

public class inappingame : MonoBehaviour 
{
	public win winINN;
	public TextMesh text;

	public GameObject freeHints;
	public GameObject shop;

	void Start () 
	{
		if (winINN != null)
		{
			winINN.SetWin ("У вас кончились Хинты", string.Empty, true);
			// The dialog result handler is subscribed here, but its body does nothing for any
			// result.
			winINN.OnResult += buttonOK;
		}
	}

	void buttonOK(win.eresult obj)
	{
		if (obj == win.eresult.ok)
		{
		}
	}

	void OnEnable ()
	{
		if (Prefs.GetBool ("freeHints"))
		{
			text.text = "3 " + loc.get("hits") + "\n" + loc.get("free");
		}
		else
		{
			Timer.timer timerS = Timer.Instance.GetTimer ("freeHints");
			if (timerS != null)
			{
				if (timerS.isEnded)
				{
					Prefs.SetBool("freeHints", true);
					text.text = "3 " + loc.get("hits") + "\n" + loc.get("free");

					Timer.Instance.RemoveTimer("freeHints");
				}
				else
				{
					int time = timerS.GetSeconds ();
					// This shows unpadded parts: 3725 s gives "1:2:5", while Update redraws with
					// two digits each.
					text.text = string.Empty + System.TimeSpan.FromSeconds(time).Hours + ":" + 
						System.TimeSpan.FromSeconds(time).Minutes + ":" + 
						System.TimeSpan.FromSeconds(time).Seconds;
				}
			}
			else
			{
				// With no flag and no timer, the hour-long wait starts the first time the panel is
				// enabled.
				timerS = Timer.Instance.AddTimer ("freeHints", 3600);

				if (timerS != null)
				{
					if (timerS.isEnded)
					{
						Prefs.SetBool("freeHints", true);
						text.text = "3 " + loc.get("hits") + "\n" + loc.get("free");

						Timer.Instance.RemoveTimer("freeHints");
					}
					else
					{
						int time = timerS.GetSeconds ();
						text.text = string.Empty + System.TimeSpan.FromSeconds(time).Hours + ":" + 
							System.TimeSpan.FromSeconds(time).Minutes + ":" + 
							System.TimeSpan.FromSeconds(time).Seconds;
					}
				}
			}
		}
	}

	void Update () 
	{
		// The timer is polled every frame; once it ends and is removed, this block is skipped
		// until a new timer exists.
		Timer.timer timerS = Timer.Instance.GetTimer ("freeHints");
		if (timerS != null)
		{
			if (!timerS.isEnded)
			{
				int time = timerS.GetSeconds ();
				text.text = "3 " + loc.get("hits") + "\n";
				// Each part is padded to two digits: 3725 s shows "01:02:05".
				text.text += System.TimeSpan.FromSeconds(time).Hours.ToString ("00") + ":" 
					+ System.TimeSpan.FromSeconds(time).Minutes.ToString ("00") + ":" 
					+ System.TimeSpan.FromSeconds(time).Seconds.ToString ("00");
			}
			else
			{
				Prefs.SetBool("freeHints", true);
				text.text = "3 " + loc.get("hits") + "\n" + loc.get("free");

				Timer.Instance.RemoveTimer("freeHints");
			}
		}

		if (Input.GetMouseButtonDown (0))
		{
			// Every collider under the tap is checked, so an overlapping object does not block
			// either button.
			RaycastHit2D[] rayhits = Physics2D.RaycastAll (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector3.forward);
			foreach (RaycastHit2D ray in rayhits)
			{
				if (ray.collider != null)
				{
					if (ray.collider.gameObject == freeHints)
					{
						if (Prefs.GetBool ("freeHints"))
						{
							freeHints.GetComponent<Animator> ().SetTrigger ("push");
							mt.AddHints (3);
							// After a claim the old timer has normally been removed already, so
							// the branch below starts a new 3600 s wait.
							Prefs.SetBool ("freeHints", false);
							text.text = "0 " + loc.get ("hits") + "\n" + loc.get ("free");
							Invoke ("onFreeHints", 0.6f);

							timerS = Timer.Instance.GetTimer ("freeHints");
							if (timerS != null)
							{
								if (timerS.isEnded)
								{
									Prefs.SetBool ("freeHints", true);
									text.text = "3 " + loc.get ("hits") + "\n" + loc.get ("free");

									Timer.Instance.RemoveTimer ("freeHints");
								}
								else
								{
									int time = timerS.GetSeconds ();
									text.text = string.Empty + System.TimeSpan.FromSeconds (time).Hours + ":"
									+ System.TimeSpan.FromSeconds (time).Minutes + ":"
									+ System.TimeSpan.FromSeconds (time).Seconds;
								}
							}
							else
							{
								timerS = Timer.Instance.AddTimer ("freeHints", 3600);

								if (timerS != null)
								{
									if (timerS.isEnded)
									{
										Prefs.SetBool ("freeHints", true);
										text.text = "3 " + loc.get ("hits") + "\n" + loc.get ("free");

										Timer.Instance.RemoveTimer ("freeHints");
									}
									else
									{
										int time = timerS.GetSeconds ();
										text.text = string.Empty + System.TimeSpan.FromSeconds (time).Hours + ":"
										+ System.TimeSpan.FromSeconds (time).Minutes + ":"
										+ System.TimeSpan.FromSeconds (time).Seconds;
									}
								}
							}
						}
						else
							freeHints.GetComponent<Animator> ().SetTrigger ("error");
					}

					if (ray.collider.gameObject == shop)
					{
						shop.GetComponent<Animator> ().SetTrigger ("push");
						Invoke ("onShop", 0.6f);
					}
				}
			}
		}
	}

	void onShop ()
	{
		GameObject go = new GameObject ("shopExit");
		// A shopExit object with shopExitInMenu is created before the dialog is closed with ok.
		go.AddComponent<shopExitInMenu> ();
		winINN.res (win.eresult.ok);
	}

	void onFreeHints ()
	{
		winINN.res (win.eresult.ok);
	}
}
