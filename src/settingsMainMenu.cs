/*
 * Runs the main menu settings: the sound toggle, the language switch, the login button and the
 * slot-machine button. Start applies the saved sound setting to the icon and the AudioListener,
 * resolves the language, and on first launch writes the starting preferences and money. Update
 * raycasts each press, when mt.cliclLock is false, against the button objects and acts on the one
 * that was hit. LoadLang is shared by Start and the language button: it picks the language from
 * the saved "lang" key or from the device language, then sets the flag sprite, the label text and
 * loc.default_language together.
 */
using UnityEngine;
using System.Text;
using Sfs2X.Util;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Entities;
using Sfs2X.Core;
using UnityEngine.UI;

public class settingsMainMenu : MonoBehaviour {

    public GameObject sound;
    public Sprite sound_on;
    public Sprite sound_off;

    public GameObject lang;
    public TextMesh tlang;

    /// <summary>
    /// Flag sprites, one for each supported language, chosen in LoadLang.
    /// </summary>
    public Sprite rus;
    public Sprite eng;
    public Sprite che;
    public Sprite germ;
    public Sprite ispan;
    public Sprite port;
    public Sprite slovak;
    public Sprite ukr;
    public Sprite french;

    /// <summary>
    /// login is the clickable object and tlogin is its label; both are hidden when mt.isFacebook is
    /// true.
    /// </summary>
    public GameObject login;
    public Color32 c_online;
    public Color32 c_offline;
    public TextMesh tlogin;

    /// <summary>
    /// When pressed, btnSlotMachine plays its "push" animation and opens animSlotWindow.
    /// </summary>
    public GameObject btnSlotMachine;
    public slotMachine animSlotWindow;


	void Start () {
        mt.LoadSoundSetting();
        // The two ifs cover both values, so the icon and the volume always match mt.sound. Volume
        // is either 1 or 0, which mutes the whole listener rather than single sources.
        if (mt.sound == true)
        {
            sound.GetComponent<SpriteRenderer>().sprite = sound_on;
            AudioListener.volume = 1f;
        }
        if (mt.sound == false)
        {
            sound.GetComponent<SpriteRenderer>().sprite = sound_off;
            AudioListener.volume = 0f;
        }

        LoadLang();

        // "firstgame" is set to 1 inside the block, so it runs only once per saved profile. It
        // picks the first easy skin and pattern as defaults and seeds prepare0 to prepare2 with 0,
        // 1 and 2.
        if (Prefs.GetInt("firstgame") == 0)
        {
            Prefs.SetInt("firstgame",1);
            //манибаксов на расскрузку скинов
            mt.AddMoney(1000);
			Prefs.SetString ("type_skin", manager_skin.etype.easy.ToString ());
			Prefs.SetInt ("num_skin",0);
            Prefs.SetInt("num_base", 0);
			Prefs.SetString ("active_pattern", "easy0");
			Prefs.SetBool ("freeHints", true);

            Prefs.SetInt("prepare0", 0);
            Prefs.SetInt("prepare1", 1);
            Prefs.SetInt("prepare2", 2);

            mt.sound = true;
            mt.music = true;
        }
        
        // A separate one-time grant: while "probnik" reads as empty, 20 hints are added and the
        // key is filled, so later starts skip this step. It is keyed apart from the first-launch
        // block.
        if (Prefs.GetString("probnik") == string.Empty) {
            mt.AddHints(20);
            Prefs.SetString("probnik","added");
        }

        // With mt.isFacebook set, the login button and its label are deactivated, so the raycast
        // can't hit them and the login branches in Update don't run.
        if (mt.isFacebook)
        {
            login.SetActive(false);
            tlogin.gameObject.SetActive(false);
        }
	}
    /// <summary>
    /// Handles a win dialog result: 200 money on ok, and nothing for any other result.
    /// </summary>
    void ConnectedYesNO(win.eresult res)
    {
        if (res == win.eresult.ok)
        {
            mt.AddMoney(200);
        }
    }

	void Update () {
        
        // Reacts on press, not on release, and does nothing while mt.cliclLock is set. One raycast
        // is compared against every button, so a press runs only the branch for the object that
        // was hit.
        if (Input.GetMouseButtonDown(0)
            && !mt.cliclLock)
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
            if (hit.collider != null)
            {
                // A login press while offline reloads the "logo" scene. When mt.old_version is
                // set, neither login branch runs.
                if (hit.collider.gameObject == login
                    && mt.online == false
                    && mt.old_version == false) Application.LoadLevel("logo");

                // A press while online logs out: it clears mt.online and fox.isLogin, empties the
                // saved autologin value, then reloads "logo". The offline branch above was checked
                // while mt.online was still true, so it cannot also run on this press.
                if (hit.collider.gameObject == login
                    && mt.online == true
                    && mt.old_version == false)
                {
                    mt.online = false;
                    fox.isLogin = false;
                    string autologin = PlayerPrefs.GetString("autologin", string.Empty);
                    if (autologin == "gplus") { }
                    if (autologin == "vk") { }
                    PlayerPrefs.SetString("autologin", string.Empty);
                    Application.LoadLevel("logo");
                }

                // Inverts both sound and music. Only mt.sound then drives the icon and the volume,
                // and SaveSoundSetting stores the result.
                if (hit.collider.gameObject == sound)
                {
                    if (mt.sound) mt.sound = false;
                    else mt.sound = true;

                    if (mt.music) mt.music = false;
                    else mt.music = true;

                    if (mt.sound == true)
                    {
                        sound.GetComponent<SpriteRenderer>().sprite = sound_on;
                        AudioListener.volume = 1f;
                    }
                    if (mt.sound == false)
                    {
                        sound.GetComponent<SpriteRenderer>().sprite = sound_off;
                        AudioListener.volume = 0f;
                    }
                    mt.SaveSoundSetting();
                }

                if (hit.collider.gameObject == lang)
                {
                
                    // Steps to the next language in a fixed cycle: Russian, English, Czech,
                    // German, Spanish, Ukrainian, Portuguese, Slovak, French, then back to
                    // Russian. Only the saved key changes here; LoadLang below reads it and
                    // updates loc.default_language. For example, from English this writes "Cze",
                    // and LoadLang then shows the Czech flag and "Cze". LoadLang always leaves one
                    // of these nine languages set, so every press advances the cycle.
                    if (loc.default_language == SystemLanguage.Russian)
                    {
                        PlayerPrefs.SetString("lang", "Eng");
                    }
                    else
                    if (loc.default_language == SystemLanguage.English)
                    {
                        PlayerPrefs.SetString("lang", "Cze");
                    }
                    else
                    if (loc.default_language == SystemLanguage.Czech)
                    {
                        PlayerPrefs.SetString("lang", "Ger");
                    }
                    else
                    if (loc.default_language == SystemLanguage.German)
                    {
                        PlayerPrefs.SetString("lang", "Spa");
                    }
                    else
                    if (loc.default_language == SystemLanguage.Spanish)
                    {
                        PlayerPrefs.SetString("lang", "Ukr");
                    }
                    else
                    if (loc.default_language == SystemLanguage.Ukrainian)
                    {
                        PlayerPrefs.SetString("lang", "Port");
                    }
                    else
                    if (loc.default_language == SystemLanguage.Portuguese)
                    {
                        PlayerPrefs.SetString("lang", "Slovak");
                    }
                    else
                    if (loc.default_language == SystemLanguage.Slovak)
                    {
                        PlayerPrefs.SetString("lang", "French");
                    }
                    else if (loc.default_language == SystemLanguage.French)
                    {
                        PlayerPrefs.SetString("lang", "Rus");
                    }

                    LoadLang();
                    print(loc.default_language);
                }

                // The window is activated before Show so that the call lands on an active object.
                // If the window is already active, only the animation trigger and Show run.
                if (hit.collider.gameObject == btnSlotMachine)
                {
                    if (!animSlotWindow.gameObject.activeSelf)
                    {
                        animSlotWindow.gameObject.SetActive(true);
                    }
                    btnSlotMachine.GetComponent<Animator>().SetTrigger("push");
                    animSlotWindow.Show();
                }
            }
        }
	}

    /// <summary>
    /// A saved key takes priority over the device language. The device branch never writes "lang",
    /// so until the language button is pressed the choice follows Application.systemLanguage on
    /// every call. Any unlisted device language or unknown saved value falls back to English.
    /// </summary>
    void LoadLang() {
        SpriteRenderer langFlag = lang.GetComponent<SpriteRenderer>();
        if (PlayerPrefs.GetString("lang") == string.Empty)
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Russian:
                    langFlag.sprite = rus;
                    tlang.text = "Rus";
                    loc.default_language = SystemLanguage.Russian;
                    break;
                case SystemLanguage.English:
                    langFlag.sprite = eng;
                    tlang.text = "Eng";
                    loc.default_language = SystemLanguage.English;
                    break;
                case SystemLanguage.Czech:
                    langFlag.sprite = che;
                    tlang.text = "Cze";
                    loc.default_language = SystemLanguage.Czech;
                    break;
                case SystemLanguage.German:
                    langFlag.sprite = germ;
                    tlang.text = "Ger";
                    loc.default_language = SystemLanguage.German;
                    break;
                case SystemLanguage.Spanish:
                    langFlag.sprite = ispan;
                    tlang.text = "Spa";
                    loc.default_language = SystemLanguage.Spanish;
                    break;
                case SystemLanguage.Ukrainian:
                    langFlag.sprite = ukr;
                    tlang.text = "Ukr";
                    loc.default_language = SystemLanguage.Ukrainian;
                    break;
                case SystemLanguage.Portuguese:
                    langFlag.sprite = port;
                    tlang.text = "Port";
                    loc.default_language = SystemLanguage.Portuguese;
                    break;
                case SystemLanguage.Slovak:
                    langFlag.sprite = slovak;
                    tlang.text = "Slovak";
                    loc.default_language = SystemLanguage.Slovak;
                    break;
                case SystemLanguage.French:
                    langFlag.sprite = french;
                    tlang.text = "French";
                    loc.default_language = SystemLanguage.French;
                    break;
                default:
                    langFlag.sprite = eng;
                    tlang.text = "Eng";
                    loc.default_language = SystemLanguage.English;
                    break;
            }
        }
        else
        {
            switch (PlayerPrefs.GetString("lang"))
            {
                case "Rus":
                    langFlag.sprite = rus;
                    tlang.text = "Rus";
                    loc.default_language = SystemLanguage.Russian;
                    break;
                case "Eng":
                    langFlag.sprite = eng;
                    tlang.text = "Eng";
                    loc.default_language = SystemLanguage.English;
                    break;
                case "Cze":
                    langFlag.sprite = che;
                    tlang.text = "Cze";
                    loc.default_language = SystemLanguage.Czech;
                    break;
                case "Ger":
                    langFlag.sprite = germ;
                    tlang.text = "Ger";
                    loc.default_language = SystemLanguage.German;
                    break;
                case "Spa":
                    langFlag.sprite = ispan;
                    tlang.text = "Spa";
                    loc.default_language = SystemLanguage.Spanish;
                    break;
                case "Ukr":
                    langFlag.sprite = ukr;
                    tlang.text = "ukr";
                    loc.default_language = SystemLanguage.Ukrainian;
                    break;
                case "Port":
                    langFlag.sprite = port;
                    tlang.text = "Prt";
                    loc.default_language = SystemLanguage.Portuguese;
                    break;
                case "Slovak":
                    langFlag.sprite = slovak;
                    tlang.text = "Slk";
                    loc.default_language = SystemLanguage.Slovak;
                    break;
                case "French":
                    langFlag.sprite = french;
                    tlang.text = "Frn";
                    loc.default_language = SystemLanguage.French;
                    break;
                default:
                    langFlag.sprite = eng;
                    tlang.text = "Eng";
                    loc.default_language = SystemLanguage.English;
                    break;
                    
            }
        }
    }
}
