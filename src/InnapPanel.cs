/*
 * Shows the player's coin, hint and gem balances as text, and opens the in-app store scene when
 * one of three buttons is tapped. Start draws all three once. After that, Update redraws a value
 * only when it differs from the copy cached on the last redraw. On a tap, a hit button plays its
 * push animation and stores a tab name in TabSystem.openTab, and only then is sceneInapp loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InnapPanel : MonoBehaviour 
{
	public TextMesh coins;
	public TextMesh hints;
	public TextMesh gems;

	/// <summary>
	/// The cached copies start at zero, so Update never redraws a zero balance; the first draw for
	/// that case comes from Start.
	/// </summary>
	int oldCoins;
	int oldHints;
	int oldGems;

	public GameObject btnCoins;
	public GameObject btnHints;
	public GameObject btnGems;

	public string storeMoneyID;
	public string storeHintsID;
	public string storeGemsID;
	public string sceneInapp;

	void Start ()
	{
		// The spaces in "# ### ##0" are printed even where no digit fills a # place, so 1234567
		// gives "1 234 567" and Trim strips the padding left on small values such as 5.
		coins.text = mt.money.ToString ("# ### ##0").Trim();
		hints.text = mt.numHints.ToString ("# ### ##0").Trim();
		gems.text = mt.gems.ToString ("# ### ##0").Trim();

		// Any count of 10000 or more is shown as the word "unlim" rather than a number.
		if (mt.numHints >= 10000)
			hints.text = "unlim";
	}

	void Update ()
	{
		if (oldCoins != mt.money)
		{
			coins.text = mt.money.ToString ("# ### ##0").Trim();
			oldCoins = mt.money;
		}

		if (oldHints != mt.numHints)
		{
			hints.text = mt.numHints.ToString ("# ### ##0").Trim();
			if (mt.numHints >= 10000)
				hints.text = "unlim";
			oldHints = mt.numHints;
		}

		if (oldGems != mt.gems)
		{
			gems.text = mt.gems.ToString ("# ### ##0").Trim();
			oldGems = mt.gems;
		}

		if (Input.GetMouseButtonDown (0) && !mt.cliclLock)
		{
			// Only the first collider hit is tested, so a button lying under another collider does
			// not respond.
			RaycastHit2D ray = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector3.forward);
			if (ray.collider != null)
			{
				if (ray.collider.gameObject == btnCoins)
				{
					btnCoins.GetComponent<Animator>().SetTrigger("push");
					TabSystem.openTab = "InApp.Coins";
					SceneManager.LoadScene(sceneInapp);
				}
				if (ray.collider.gameObject == btnHints)
				{
					btnHints.GetComponent<Animator>().SetTrigger("push");
					TabSystem.openTab = "InApp.Hints";
					SceneManager.LoadScene(sceneInapp);
				}
				if (ray.collider.gameObject == btnGems)
				{
					btnGems.GetComponent<Animator>().SetTrigger("push");
					TabSystem.openTab = "InApp.Cristals";
					SceneManager.LoadScene(sceneInapp);
				}
			}
		}
	}

	/// <summary>
	/// These three methods load the store scene without setting TabSystem.openTab, so the tab left
	/// over from the last stored value is used.
	/// </summary>
	void OpenMoneyStore()
	{
		SceneManager.LoadScene (sceneInapp);
	}

	void OpenHintsStore()
	{
		SceneManager.LoadScene(sceneInapp);
	}

	void OpenGemsStore()
	{
		SceneManager.LoadScene (sceneInapp);
	}
}
