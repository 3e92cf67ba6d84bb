/*
 * Switches between two kick modes, normal and from the back, shown as two sprites whose colors
 * mark the chosen one. Each frame Update shows or hides the buttons based on the shared mt state.
 * On a click, it raycasts under the pointer to pick a mode and show a two-second localized notice.
 */
using UnityEngine;

public class KickButtons : MonoBehaviour 
{
	public static KickButtons Instance;

	public SpriteRenderer normal;
	public SpriteRenderer back;
	public bool isBack;

	public Color32 normalColor;
    public Color32 disabColor;

	public GameObject content;

	public GameInfoPanel gameInfo;

    public bool isTutorial = false;

	void Awake ()
	{
		Instance = this;
	}

	void Start ()
	{
		SetSprite ();
	}

	void Show()
	{
        if (!content.activeSelf)
        {    
            content.SetActive(true);
        }
    }

	void Hide()
	{
        if (content.activeSelf)
        {
            content.SetActive(false);
        }
    }

	void SetSprite ()
	{
		if (isBack)
		{
			normal.color = disabColor;
			back.color = normalColor;
		}
		if (!isBack)
		{
            normal.color = normalColor;
            back.color = disabColor;
		}
	}

	/// <summary>
	/// Changes the mode without a notice; SetStateHand adds the notice for clicks.
	/// </summary>
	public void SetState (bool state)
	{
		isBack = state;
		SetSprite ();
	}

	void SetStateHand (bool state)
	{
		SetState (state);
		if (isBack)
			gameInfo.Show (loc.get ("id_alt"), 2f);
		else 
			gameInfo.Show (loc.get ("id_standart"), 2f);
	}

	void Update ()
	{
		if (mt.kick || mt.findVel || (mt.player == mt.eplayer.player2) || mt.user1.accuracy < SpecialForces.minAccuracyFromBack)
		{
            Hide();
        }
		else if (!mt.kick && !mt.findVel && (mt.player == mt.eplayer.player1) && mt.user1.accuracy >= SpecialForces.minAccuracyFromBack)
		{
            Show();
        }
        
        // This runs after the checks above, so the tutorial overrides a Hide made in the same
        // frame.
        if(isTutorial)
        {
            Show();
        }

		if (Input.GetMouseButtonDown(0) && !mt.cliclLock)
		{
			// If both buttons are hit, each calls SetStateHand, so the later hit in the array
			// decides the mode.
			RaycastHit2D[] rayhits =  Physics2D.RaycastAll (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector3.forward);

			foreach (RaycastHit2D ray in rayhits)
			{
				if (ray.collider != null)
				{
					if (ray.collider.gameObject == normal.gameObject)
						SetStateHand (false);

					if (ray.collider.gameObject == back.gameObject)
						SetStateHand (true);
				}
			}
		}
	}
}
