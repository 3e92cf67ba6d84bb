/*
 * Entry screen for a paid championship. Start picks the cost by mt.typeGameFromStats, hides panel,
 * hooks score, start and location replies on mt.fox, and requests this champ's score and the
 * player's location; the location preselects a country. A score reply either moves straight to
 * nextMenu or shows the jackpot panel. Tapping the button with enough money asks the server to
 * start the champ in the selected country, and the start reply charges the cost and moves on. The
 * score and start handlers detach after their first reply, and OnDestroy detaches all three.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using System.Collections.Generic;

public class startChamp : MonoBehaviour {
    public GameObject panel;
    public GameObject nextMenu;
    public GameObject button;
    public TextMesh jackpot;
    public Animator reff;
    public TextMesh errorText;
    public bool addCount;
    public Color32 errorColor;
    public TextMesh btnMesh;
    public int day1Cost;
    public int day7Cost;
    public int cost;
    public GameObject lockSpr;
    public ChampSelectCountry country;
    // Use this for initialization
    void Start () {
        if(mt.typeGameFromStats== mt.eTypeGameFromStats.countchamp1day)
        {
            // The spaces in the pattern are literal group separators, so 1234567 prints as 1 234
            // 567.
            btnMesh.text = day1Cost.ToString("# ### ##0");
            cost = day1Cost;
        }
        if (mt.typeGameFromStats == mt.eTypeGameFromStats.countchamp7day)
        {
            btnMesh.text = day7Cost.ToString("# ### ##0");
            cost = day7Cost;
        }
        // When the game type is neither champ type, cost keeps its inspector value. Short money
        // here only tints the button and shows lockSpr; the tap in Update checks money again.
        if (mt.money<cost)
        {
            button.GetComponent<SpriteRenderer>().color = errorColor;
            lockSpr.SetActive(true);
        }
        panel.SetActive(false);
        if (mt.fox != null)
        {
            mt.fox.OnGetScore += OnGetScore;
            mt.fox.OnStartChamp += OnStartChamp;
            fox.GetScoreChamp(mt.champIDOpen);
            fox.GetLocation();
            mt.fox.OnLocation += OnLocation;
        }
        reff.SetTrigger("on");
    }

    void OnDestroy()
    {
        if (mt.fox != null)
        {
            mt.fox.OnStartChamp -= OnStartChamp;
            mt.fox.OnGetScore -= OnGetScore;
            mt.fox.OnLocation -= OnLocation;
        }
    }
    void OnStartChamp(SFSObject prm)
    {
        mt.fox.OnStartChamp -= OnStartChamp;
        // addCount limits the charge and the counter increment to one per component.
        if (!addCount)
        {
            addCount = true;
            if (mt.typeGameFromStats == mt.eTypeGameFromStats.countchamp1day)
            {
                mt.RemoveMoney(cost);
                mt.AddCountChamp1Day();
            }
            if (mt.typeGameFromStats == mt.eTypeGameFromStats.countchamp7day)
            {
                mt.RemoveMoney(cost);
                mt.AddCountChamp7Day();
            }
        }
        Next();
    }
    void OnGetScore(SFSObject res)
    {
        mt.fox.OnGetScore -= OnGetScore;
        // Membership in this champ skips straight to nextMenu. Otherwise the jackpot panel shows.
        // An id that is neither this champ nor 0 means another champ is running, so the button
        // gives way to an error saying the previous one must be finished. Membership there still
        // moves on.
        if (res.GetBool("isMember") && res.GetInt("id") == mt.champIDOpen)
        {
            Next();
        }
        else
        {
            panel.SetActive(true);
            jackpot.text = res.GetInt("jackpot").ToString("# ### ###").Trim();
            reff.SetTrigger("off");
            if (res.GetInt("id") != mt.champIDOpen && res.GetInt("id") != 0)
            {
                button.SetActive(false);
                errorText.gameObject.SetActive(true);
                errorText.text = "Чтобы начать новый чамп\n надо окончить прошлый";
            }
            if (res.GetBool("isMember")) 
            {
                Next();
            }
        }
    }
    void OnLocation(SFSObject location)
    {
        string iso = location.GetUtfString("iso");
        string countryName = location.GetUtfString("country");
        country.SetByISO(iso);

    }


    void Next()
    {
        nextMenu.SetActive(true);
        gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update () {
        if (Input.GetMouseButtonDown(0)&&!mt.cliclLock)
        {
            Vector3 mp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D s = Physics2D.Raycast(mp, Vector3.forward);
            if (s.collider != null)
            {
                if (s.collider.gameObject == button)
                {
                    if (mt.money >= cost)
                    {
                        fox.StartChamp(mt.champIDOpen, country.SelectedCountry.Name);
                        button.GetComponent<Animator>().SetTrigger("push");
                    }
                    else
                    {
                        button.GetComponent<Animator>().SetTrigger("error");
                        Invoke("innapOpen", 0.2f);
                    }
                }
                if(s.collider.gameObject == country.CountryIco.gameObject)
                {
                    country.Show();
                }
            }
        }
    }

    /// <summary>
    /// Pushes the current scene name onto mt.sreturn, creating the list on first use, then loads
    /// the store scene on its coins tab.
    /// </summary>
    void innapOpen()
    {
        if (mt.sreturn == null)
        {
            mt.sreturn = new List<string>();
        }
        mt.sreturn.Add(Application.loadedLevelName);
        TabSystem.openTab = "InApp.Coins";
        Application.LoadLevel("store_inapp");
    }

}
