/*
 * Shows a championship reward screen and credits the reward, or skips straight to the next menu. A
 * caller first runs SetPrize with isConfig true, which only stores the values and sets isPrizes.
 * When the object starts, Start either hands over to NextMenu or replays SetPrize with isConfig
 * false to fill in the texts, add the currency and unlock the skin. Both prize panels are hidden
 * first and revealed later by timed Invoke calls, and a click on the button leaves the screen.
 */
using UnityEngine;

public class champBonus : MonoBehaviour {
    public GameObject NextMenu;
    public GameObject button;
    public bool isPrizes;
    public GameObject prize1;
    public GameObject prize2;
    public TextMesh placeText;
    public TextMesh countCoinsCristalText;
    public SpriteRenderer coinsCristalIcon;
    public Sprite coinsIcon;
    public Sprite cristalIcon;
    public SpriteRenderer skinIcon;
    public Sprite[] skins;
    int numPosition;
    int coins;
    int cristal;
    int skinNum;
    bool isWin;
    public void SetPrize(int numPosition,int coins,int cristal,int skinNum,bool isWin,bool isConfig){
        prize1.SetActive(false);
        prize2.SetActive(false);
        // Config mode must run before Start for the stored values to be used; it changes no
        // display and grants nothing.
        if (isConfig)
        {
            this.numPosition = numPosition;
            this.coins = coins;
            this.cristal = cristal;
            this.skinNum = skinNum;
            this.isWin = isWin;
            isPrizes = isWin;
        }
        else if(isWin)
        {
            placeText.text = numPosition + " place";
            // Coins take priority: crystals are shown and added only when coins is 0, so crystals
            // passed along with non-zero coins are not granted.
            if (coins == 0)
            {
                coinsCristalIcon.sprite = cristalIcon;
                // The custom format groups digits with literal spaces and Trim drops the unused
                // leading ones, e.g. 1500 gives "1 500".
                countCoinsCristalText.text = cristal.ToString("# ### ##0").Trim();
                mt.AddGems(cristal);
            }
            else
            {
                coinsCristalIcon.sprite = coinsIcon;
                countCoinsCristalText.text = coins.ToString("# ### ##0").Trim();
                mt.AddMoney(coins);
            }
            Invoke("PrizeEnab1",0.5f);
            // A negative skinNum means no skin prize; otherwise it indexes skins and marks that
            // prize skin as owned under "isBuy-prize" plus the number.
            if (skinNum >= 0)
            {
                skinIcon.sprite = skins[skinNum];
                Prefs.SetInt("isBuy-prize" + skinNum ,1);
                Invoke("PrizeEnab2",1f);
            }
            isPrizes = isWin;
        }
    }
    void PrizeEnab1(){
        prize1.SetActive(true);
    }
    void PrizeEnab2(){
        prize2.SetActive(true);
    }
    void Start()
    {
        if (!isPrizes)
        {
            Next();
        }
        else
        {
            SetPrize(numPosition,coins,cristal,skinNum, isWin, false);
        }
    }

    void Next()
    {
        NextMenu.SetActive(true);
        gameObject.SetActive(false);
    }
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 mp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D s = Physics2D.Raycast(mp, Vector3.forward);
            if (s.collider != null)
            {
                if (s.collider.gameObject == button)
                {
                    button.GetComponent<Animator>().SetTrigger("push");
                    Next();
                }
            }
        }
	}
}
