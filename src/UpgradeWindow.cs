/*
 * Shows and hides an upgrade panel for the pattern whose UID is stored under "active_pattern" in
 * PlayerPrefs. Show first paints the window sprites from the saved skin settings. It then copies
 * saved min, max and cur values onto the matching parameter types of element.info before calling
 * Init, and sets mt.cliclLock while the panel is open. Hide clears that flag again. The close
 * button toggles between the two through OnShowHide, which is subscribed in Start and removed in
 * OnDestroy. Hide refuses to act while element.info reports an open dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeWindow : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so code reaching the window through this field gets whichever UpgradeWindow
    /// awoke last.
    /// </summary>
    public static UpgradeWindow Instance;
    public GameObject content;

    public PatternUpgradeElement element;
    public SpriteRenderer mainSPR;
    public SpriteRenderer backSPR;
    public SpriteRenderer forwardSPR;

    public bool isShow;
    public BtnSystem closeBtn;
    public PatternUpgradeElement cardElement;

    /// <summary>
    /// Decides whether Awake opens or closes the panel, so its state is settled before Start
    /// subscribes the close button.
    /// </summary>
    public bool isAwakeShow;

    /// <summary>
    /// When true, Show also calls UpdateState on element.info after Init has run.
    /// </summary>
    public bool setToGameParam;

    public but_return returnBtn;

    void Awake()
    {
        Instance = this;
        if (isAwakeShow)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    // Use this for initialization
    void Start()
    {
        closeBtn.OnPress += OnShowHide;
    }

    void OnDestroy()
    {
        closeBtn.OnPress -= OnShowHide;
        // Clears the flag so that destroying the window while it is open does not leave
        // mt.cliclLock set; shop_tab ignores taps while it is set.
        mt.cliclLock = false;
    }

    public void Show(PatternUpgradeElement card = null)
    {
        SetSkin();
        

        string activePattern = PlayerPrefs.GetString("active_pattern");
        
        var sav = SaveToJsonUpgrade.GetElementByUID(activePattern);

        // For each saved parameter, every entry of element.info.paramsUpgrade with the same type
        // takes its min, max and cur. Entries with no saved match keep their values, and an empty
        // saved list changes nothing. This runs before Init, so Init sees the restored values.
        foreach (var savParam in sav)
        {
            foreach (var param in element.info.paramsUpgrade)
            {
                
                if (savParam.type == param.type)
                {
                   
                    param.min = savParam.min;
                    
                        param.max = savParam.max;
                    param.cur = savParam.cur;
                }
            }
        }
        
        element.info.Init(activePattern);
        content.SetActive(true);
        mt.cliclLock = true;
        isShow = true;
        if (setToGameParam)
        {
            element.info.UpdateState();
        }
        // Remembered so that Hide can refresh the card. A Show coming from the close button passes
        // null, which drops any earlier card.
        cardElement = card;
    }

    public void Hide()
    {
        // While element.info has a dialog open, Hide does nothing at all, so the content, the lock
        // and isShow all stay as they were.
        if (!element.info.isOpenDialog)
        {
            content.SetActive(false);
            mt.cliclLock = false;
            isShow = false;
            
            
            
            // Unity's object test skips a null or destroyed card.
            if (cardElement)
            {
                cardElement.info.Update();
            }
            
            if (returnBtn)
            {
                returnBtn.open();
            }
        }
    }

    void OnShowHide()
    {
        // Show reached through this toggle receives no card.
        if (isShow)
        {
            Hide();
        }
        else
        {
            Show();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Picks the window sprites from the saved skin type, skin index and base index, reading
    /// MSD.Instance arrays with those indices.
    /// </summary>
    void SetSkin()
    {
        string type_skin = PlayerPrefs.GetString("type_skin");
        // A stored string that matches none of the names checked below leaves the easy skin.
        manager_skin.etype type_skin_to_paper = manager_skin.etype.easy;
        if (type_skin == manager_skin.etype.easy.ToString())
            type_skin_to_paper = manager_skin.etype.easy;
        if (type_skin == manager_skin.etype.flags.ToString())
            type_skin_to_paper = manager_skin.etype.flags;
        if (type_skin == manager_skin.etype.premium.ToString())
            type_skin_to_paper = manager_skin.etype.premium;
        if (type_skin == manager_skin.etype.pseudo.ToString())
            type_skin_to_paper = manager_skin.etype.pseudo;
        if (type_skin == manager_skin.etype.d3D.ToString())
            type_skin_to_paper = manager_skin.etype.d3D;
        if (type_skin == manager_skin.etype.prize.ToString())
            type_skin_to_paper = manager_skin.etype.prize;
        if (type_skin == manager_skin.etype.photo.ToString())
            type_skin_to_paper = manager_skin.etype.photo;

        int active_skin = PlayerPrefs.GetInt("num_skin");
        int active_main = PlayerPrefs.GetInt("num_base");
        string uid = PlayerPrefs.GetString("active_pattern");
        
        // An out-of-range base index leaves mainSPR showing whatever sprite it already had.
        if(active_main>=0 && active_main < MSD.Instance.mainSp.Length)
            mainSPR.sprite = MSD.Instance.mainSp[active_main];
        
        
        if (type_skin_to_paper == manager_skin.etype.easy)
        {
            // Easy and flags skins use only the back layer, so the forward renderer is switched
            // off.
            backSPR.enabled = true;
            forwardSPR.enabled = false;
            if (active_skin >= 0 && active_skin < MSD.Instance.Easy.Length)
                backSPR.sprite = MSD.Instance.Easy[active_skin];
        }

        if (type_skin_to_paper == manager_skin.etype.flags)
        {
            backSPR.enabled = true;
            forwardSPR.enabled = false;
            if (active_skin >= 0 && active_skin < MSD.Instance.Flags.Length)
                backSPR.sprite = MSD.Instance.Flags[active_skin];
        }

        if (type_skin_to_paper == manager_skin.etype.premium)
        {
            backSPR.enabled = true;
            forwardSPR.enabled = true;
            // Only PremiumS1's length is checked, and PremiumS2 is read with the same index, so
            // the two arrays are expected to line up one-to-one. The same holds for the pseudo, 3D
            // and prize pairs below.
            if (active_skin >= 0 && active_skin < MSD.Instance.PremiumS1.Length)
            {
                backSPR.sprite = MSD.Instance.PremiumS1[active_skin];
                forwardSPR.sprite = MSD.Instance.PremiumS2[active_skin];
            }
        }

        if (type_skin_to_paper == manager_skin.etype.pseudo)
        {
            backSPR.enabled = true;
            forwardSPR.enabled = true;
            if (active_skin >= 0 && active_skin < MSD.Instance.PseudoS1.Length)
            {
                backSPR.sprite = MSD.Instance.PseudoS1[active_skin];
                forwardSPR.sprite = MSD.Instance.PseudoS2[active_skin];
            }
        }

        if (type_skin_to_paper == manager_skin.etype.d3D)
        {
            backSPR.enabled = true;
            forwardSPR.enabled = true;
            if (active_skin >= 0 && active_skin < MSD.Instance.S3dS1.Length)
            {
                backSPR.sprite = MSD.Instance.S3dS1[active_skin];
                forwardSPR.sprite = MSD.Instance.S3dS2[active_skin];
            }
        }

        if (type_skin_to_paper == manager_skin.etype.prize)
        {
            backSPR.enabled = true;
            forwardSPR.enabled = true;
            if (active_skin >= 0 && active_skin < MSD.Instance.PrizeDown.Length)
            {
                backSPR.sprite = MSD.Instance.PrizeDown[active_skin];
                forwardSPR.sprite = MSD.Instance.PrizeHeader[active_skin];
            }
        }

        if (type_skin_to_paper == manager_skin.etype.photo)
        {
            backSPR.enabled = true;
            forwardSPR.enabled = false;
            // The photo skin ignores num_skin and takes its sprite by the active pattern UID
            // instead.
            backSPR.sprite = MSD.Instance.GetSpritePhoto(uid);
        }
    }
}
