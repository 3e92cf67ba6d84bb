/*
 * A timed bonus button. Each frame it reads the named timer and shows either the remaining time or
 * the claim label. A click on the button, when mt.cliclLock is clear, schedules the claim after
 * 0.3 seconds, or plays an error animation if the timer is still running. The claim grants the
 * bonus, restarts the timer for secondsToNew seconds, plays the reward animation and increments a
 * per-type claim count in PlayerPrefs.
 */
using System;
using UnityEngine;

public class bonus_card : MonoBehaviour {
    public string timerName;
    public GameObject button;
    public GameObject info;
    public TextMesh buttonText;
    public TextMesh discreption;
    public TextMesh time;
    public int secondsToNew;
    public string textToBonus;
    public Bonus TypeBonus;

    public Sprite icon;

    public Animator bonusAnim;
    public SpriteRenderer bonusSprite;
    public TextMesh bonusText;



	void Start () {
        discreption.text = textToBonus;
        CheckTimer();
    }

    /// <summary>
    /// Returns true only while a timer with this name exists and has not ended. An ended timer is
    /// removed here, so later frames take the no-timer branch.
    /// </summary>
    bool CheckTimer() {
        bool result=false;

        Timer.timer tmr = Timer.Instance.GetTimer(timerName);
        if (tmr != null)
        {
            if ((tmr.id == timerName) && (tmr.isEnded))
            {
                info.SetActive(false);
                discreption.text = textToBonus;
                buttonText.text = loc.get("getBonus");
                Timer.Instance.RemoveTimer(timerName);
            }
            else
                if ((tmr.id == timerName) && (!tmr.isEnded))
                {
                    result=true;
                    int s = tmr.GetSeconds();
                    buttonText.text = string.Empty;
                    // Under an hour the text is mm:ss, so 125 seconds shows "02:05". Otherwise it
                    // is hh:mm:ss, so 3725 seconds shows "01:02:05".
                    if (s < 3600)
                    {
                        time.text = TimeSpan.FromSeconds(s).Minutes.ToString("00") + ":" + TimeSpan.FromSeconds(s).Seconds.ToString("00");
                    }
                    else
                    {
                        time.text = TimeSpan.FromSeconds(s).Hours.ToString("00") + ":" + TimeSpan.FromSeconds(s).Minutes.ToString("00") + ":" + TimeSpan.FromSeconds(s).Seconds.ToString("00");
                    }
                    info.SetActive(true);
                }
            
        }
        else
        {
            info.SetActive(false);
            buttonText.text = loc.get("getBonus");
        }
        return result;
    }

	void Update () {
        CheckTimer();
        
        if (Input.GetMouseButtonDown(0)
            && !mt.cliclLock)
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
            // The IsInvoking check keeps a second click during the 0.3 second delay from
            // scheduling another claim.
            if (hit.collider != null && hit.collider.gameObject == button && !IsInvoking("GetBonus"))
            {
                if (CheckTimer() == false)
                {
                    Invoke("GetBonus",0.3f);
                    button.GetComponent<Animator>().SetTrigger("push");
                }
                else 
                {
                    button.GetComponent<Animator>().SetTrigger("error");
                }
            }
        }

	}
    void GetBonus() {
        TypeBonus.GetBonus();
        Timer.Instance.AddTimer(timerName,secondsToNew);
        bonusAnim.SetTrigger("on");
        bonusText.text = textToBonus;
        bonusSprite.sprite = icon;

            // The key is built from the enum name, such as "bonus_money". GetInt returns 0 for a
            // missing key, so the first claim stores 1.
            int GetBonus = PlayerPrefs.GetInt("bonus_"+ TypeBonus.bonus.ToString());

            GetBonus++;

            PlayerPrefs.SetInt("bonus_" + TypeBonus.bonus.ToString(),GetBonus); 
    }

    [Serializable]
    public class Bonus {
        public enum ebonus { 
        money,
        hints,
        score
        }

        public ebonus bonus;
        public int count;

        /// <summary>
        /// The enum value chooses which single grant call receives count.
        /// </summary>
        public void GetBonus() {
            if (bonus == ebonus.hints) mt.AddHints(count);
            if (bonus == ebonus.money) mt.AddMoney(count);
            if (bonus == ebonus.score) fox.SetScoreChamp(count, true, false);
        }

    }

}
