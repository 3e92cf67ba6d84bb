/*
 * Lets the player cycle the game language by clicking a flag and restores that choice on start.
 * Start calls LoadLang, which reads the saved "lang" preference, or the device language when
 * nothing is saved, and sets the flag sprite, the label text and loc.default_language together.
 * Each click in Update looks at loc.default_language, writes the code of the next language in a
 * fixed ring to PlayerPrefs, then calls LoadLang again so the display and loc.default_language
 * follow the saved value. The choice thus survives restarts, while loc.default_language holds the
 * language in effect now.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeLanguage : MonoBehaviour {
    /// <summary>
    /// Clickable flag: its collider is the hit target in Update and its SpriteRenderer shows the
    /// current language's flag.
    /// </summary>
    public GameObject lang;
    /// <summary>
    /// Label beside the flag; LoadLang writes a short language code into it.
    /// </summary>
    public TextMesh tlang;
    /// <summary>
    /// One flag per supported language; LoadLang picks among them and falls back to eng for
    /// anything it does not know.
    /// </summary>
    public Sprite rus, eng, che, germ, ispan, port, slovak, ukr, french;
    static Dictionary<string, int> bc;
    // Use this for initialization
    void Start () {
        LoadLang();
    }

    // Update is called once per frame
    void Update () {

        // Reacts only on the frame the left button goes down, and not while mt.cliclLock is set.
        if (Input.GetMouseButtonDown(0)&&!mt.cliclLock)
        {
            // Converts the pointer to world space and casts from there to pick the 2D collider
            // under the pointer.
            RaycastHit2D s = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
            if (s.collider != null)
            {

                if (s.collider.gameObject == lang)
                {
                    // The ring is Russian, English, Czech, German, Spanish, Ukrainian, Portuguese,
                    // Slovak, French and back to Russian; for example, with English active "Cze"
                    // is saved, and LoadLang then shows the che sprite and sets Czech. If
                    // loc.default_language is none of these nine, nothing is written and LoadLang
                    // just reapplies the stored value.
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
                    else
                        if (loc.default_language == SystemLanguage.French)
                    {
                        PlayerPrefs.SetString("lang", "Rus");
                    }
                    // Must come after the write so the sprite, the label and loc.default_language
                    // reflect the new choice before the next click reads loc.default_language.
                    LoadLang();
                    print(loc.default_language);
                    
                }

            }
        }
    }
    void LoadLang()
    {
        var sc = lang.GetComponent<SpriteRenderer>();
        // PlayerPrefs.GetString returns an empty string for a missing key, so this branch runs
        // until the player has clicked the flag at least once.
        if (PlayerPrefs.GetString("lang") == string.Empty)
        {
            // Follows the device language; any language without its own case gets English.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Russian:
                    sc.sprite = rus;
                    tlang.text = "Rus";
                    loc.default_language = SystemLanguage.Russian;
                    break;
                case SystemLanguage.English:
                    sc.sprite = eng;
                    tlang.text = "Eng";
                    loc.default_language = SystemLanguage.English;
                    break;
                case SystemLanguage.Czech:
                    sc.sprite = che;
                    tlang.text = "Cze";
                    loc.default_language = SystemLanguage.Czech;
                    break;
                case SystemLanguage.German:
                    sc.sprite = germ;
                    tlang.text = "Ger";
                    loc.default_language = SystemLanguage.German;
                    break;
                case SystemLanguage.Spanish:
                    sc.sprite = ispan;
                    tlang.text = "Spa";
                    loc.default_language = SystemLanguage.Spanish;
                    break;
                case SystemLanguage.Ukrainian:
                    sc.sprite = ukr;
                    tlang.text = "Ukr";
                    loc.default_language = SystemLanguage.Ukrainian;
                    break;
                case SystemLanguage.Portuguese:
                    sc.sprite = port;
                    tlang.text = "Port";
                    loc.default_language = SystemLanguage.Portuguese;
                    break;
                case SystemLanguage.Slovak:
                    sc.sprite = slovak;
                    tlang.text = "Slovak";
                    loc.default_language = SystemLanguage.Slovak;
                    break;
                case SystemLanguage.French:
                    sc.sprite = french;
                    tlang.text = "French";
                    loc.default_language = SystemLanguage.French;
                    break;
                default:
                    sc.sprite = eng;
                    tlang.text = "Eng";
                    loc.default_language = SystemLanguage.English;
                    break;
            }
        }
        else
        {
            // The saved codes are the ones Update writes, and any other string also ends in
            // English. The label shown here is not always the saved code: "Port" shows "Prt",
            // "Slovak" shows "Slk" and "French" shows "Frn".
            switch (PlayerPrefs.GetString("lang"))
            {
                case "Rus":
                    sc.sprite = rus;
                    tlang.text = "Rus";
                    loc.default_language = SystemLanguage.Russian;
                    break;
                case "Eng":
                    sc.sprite = eng;
                    tlang.text = "Eng";
                    loc.default_language = SystemLanguage.English;
                    break;
                case "Cze":
                    sc.sprite = che;
                    tlang.text = "Cze";
                    loc.default_language = SystemLanguage.Czech;
                    break;
                case "Ger":
                    sc.sprite = germ;
                    tlang.text = "Ger";
                    loc.default_language = SystemLanguage.German;
                    break;
                case "Spa":
                    sc.sprite = ispan;
                    tlang.text = "Spa";
                    loc.default_language = SystemLanguage.Spanish;
                    break;
                case "Ukr":
                    sc.sprite = ukr;
                    tlang.text = "ukr";
                    loc.default_language = SystemLanguage.Ukrainian;
                    break;
                case "Port":
                    sc.sprite = port;
                    tlang.text = "Prt";
                    loc.default_language = SystemLanguage.Portuguese;
                    break;
                case "Slovak":
                    sc.sprite = slovak;
                    tlang.text = "Slk";
                    loc.default_language = SystemLanguage.Slovak;
                    break;
                case "French":
                    sc.sprite = french;
                    tlang.text = "Frn";
                    loc.default_language = SystemLanguage.French;
                    break;
                default:
                    sc.sprite = eng;
                    tlang.text = "Eng";
                    loc.default_language = SystemLanguage.English;
                    break;
            }
        }
    }
}
