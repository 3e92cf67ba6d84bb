/*
 * Runs a seven-day daily reward panel. Awake asks GetDay which day of the run today is, colors
 * each day cell as past, current or upcoming, stores that day's gem count and plays the "in"
 * animation. When the win dialog reports a result, OnResult grants the gems and opens the slot
 * machine. If today's reward was already handled, the object clears mt.cliclLock and destroys
 * itself.
 */
using System;
using System.Globalization;
using UnityEngine;

public class sevenDays : MonoBehaviour {
    public win win;
    public dayFromSevenDays[] days;
    public Color32 colorLastDayBox;
    public Color32 colorNowDayBox;
    public Color32 colortoBeDayBox;

    public Color32 colorLastDayGems;
    public Color32 colorNowDayGems;
    public Color32 colortoBeDayGems;

    public Color32 colorLastDayText;
    public Color32 colorNowDayText;
    public Color32 colortoBeDayText;

    /// <summary>
    /// Indexed by the day from GetDay, which runs from 0 to 6, so the array needs at least seven
    /// entries.
    /// </summary>
    public int[] countGemsFromDays;
    public int numDay = 0;

    public Animator anim;
    public slotMachine animSlotMachine;

    public int countGemsFrimAdd;

    /// <summary>
    /// Static, so once it is set it stays set for every later sevenDays in the same run of the app.
    /// </summary>
    public static bool isnoShow = false;

    /// <summary>
    /// Returns a day index from 0 to 6 for a new day, or -1 if the stored date is already today.
    /// Dates are stored as invariant MM/dd/yyyy text and parse back at midnight, so Days is 1
    /// exactly when now falls on the next calendar day. In that case an index of 6 becomes 7, wraps
    /// to 0, and a new run starts. A gap of two or more days, or a stored date in the future,
    /// resets the index to 0. An empty stored date counts as today.
    /// </summary>
    public static int GetDay() {
        int day = 0;
        int numDayFromSeven = Prefs.GetInt("numDayFromSevenDays");
        string timeLastDay = PlayerPrefs.GetString("daySevenDays");

        if (timeLastDay == string.Empty) timeLastDay = DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
        string timeNow = DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

        if ((DateTime.Now - DateTime.Parse(timeLastDay, CultureInfo.InvariantCulture)).Days == 1)
        {
            numDayFromSeven++;
            if (numDayFromSeven > 6) {
                numDayFromSeven = 0;
                Prefs.SetString("zeroDaySevenDays", timeNow);
            }

            day = numDayFromSeven;

            Prefs.SetInt("numDayFromSevenDays", numDayFromSeven);
            Prefs.SetString("daySevenDays", timeNow);
        }
        else
        {
            string lastDay = Prefs.GetString("daySevenDays");
            if (lastDay != timeNow)
            { 
                 numDayFromSeven = 0;
                day = numDayFromSeven;
                Prefs.SetInt("numDayFromSevenDays", numDayFromSeven);
                Prefs.SetString("daySevenDays", timeNow);
                Prefs.SetString("zeroDaySevenDays", timeNow);
            }
            else 
            {  
            day = -1;
            }
        }

        return day;
    }

    void Awake() {
        anim.SetTrigger("hidden");

        // On the very first run the panel is suppressed and the flag is stored, so the rewards
        // begin on a later launch.
        if (Prefs.GetInt("7DaysShowP")==0) 
        {
            isnoShow = true;
            Prefs.SetInt("7DaysShowP",1);
        }

        if (isnoShow) return;

        int day = GetDay();
        
        if (day > -1)
        {
            // Subscribed only when a reward is due, so OnResult can run only for a panel that is
            // shown.
            win.OnResult += OnResult;

            for (int n = 0; n < days.Length; n++) {
                if (n == day)
                {
                    dayFromSevenDays dd = days[n];
                    dd.boxDay.color = colorNowDayBox;
                    foreach (TextMesh tt in dd.texts) {
                        tt.color = colorNowDayText;
                    }
                    foreach (SpriteRenderer ss in dd.gems)
                    {
                        ss.color = colorNowDayGems;
                    }
                }
                if (n < day)
                {
                    dayFromSevenDays dd = days[n];
                    dd.boxDay.color = colorLastDayBox;
                    foreach (TextMesh tt in dd.texts) {
                        tt.color = colorLastDayText;
                    }
                    foreach (SpriteRenderer ss in dd.gems)
                    {
                        ss.color = colorLastDayGems;
                    }
                }
                if (n > day)
                {
                    dayFromSevenDays dd = days[n];
                    dd.boxDay.color = colortoBeDayBox;
                    foreach (TextMesh tt in dd.texts) {
                        tt.color = colortoBeDayText;
                    }
                    foreach (SpriteRenderer ss in dd.gems)
                    {
                        ss.color = colortoBeDayGems;
                    }
                }
            }

            // Read after the loop, so day must also be a valid index into countGemsFromDays.
            countGemsFrimAdd = countGemsFromDays[day];

            anim.SetTrigger("in");
        }
        else 
        {
          mt.cliclLock = false;
          Destroy(gameObject);
        }
    }

    /// <summary>
    /// Grants the gems for any result value, then activates the slot machine object if needed
    /// before calling Show.
    /// </summary>
    void OnResult(win.eresult obj)
    {
        mt.AddGems(countGemsFrimAdd);
        if (!animSlotMachine.gameObject.activeSelf)
        {
            animSlotMachine.gameObject.SetActive(true);
        }
        animSlotMachine.Show();
    }

	void Start () {
	}
	void Update () {
	}
}
