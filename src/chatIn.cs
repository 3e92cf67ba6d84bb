/*
 * Shows one chat channel as a vertical stack of message objects that can be scrolled by dragging
 * and filtered by language. Start subscribes to Chat.OnReciveMessage and builds entries from
 * Chat.GetMessages whose id equals idChat; later messages pass the same id and filter test in
 * OnReciveMessages. CreateMessage adds each entry and starts a short tween of position toward the
 * total stack height, which FixedUpdate plays. Each frame, Update lays the stack out again from
 * position. It also handles the send, global and flag buttons, drag scrolling, snapping back on
 * release, and taps on a message's name or photo, and it deactivates entries outside a fixed
 * vertical band.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class chatIn : MonoBehaviour
{

    /// <summary>
    /// Only messages whose id equals this value are ever turned into entries.
    /// </summary>
    public string idChat;
    /// <summary>
    /// An empty string means every language is shown; otherwise it holds a language name compared
    /// with each message's lang, set from loc.default_language.ToString() by the flag button.
    /// </summary>
    public string filter;
    
    public GameObject messagePrefab;
    public InputField input;
    public GameObject button;
    public SpriteRenderer button_sprite;
    /// <summary>
    /// Cursor position in world units this frame; oldmp holds the position from the previous drag
    /// step so the vertical delta can be applied to position.
    /// </summary>
    Vector3 mp;
    Vector3 oldmp;

    /// <summary>
    /// Entries in display order. Update places messages[0] from position and each later entry below
    /// the one before it, and GetMaxW sums their width values.
    /// </summary>
    public List<chatMessage> messages;

    /// <summary>
    /// Scroll offset in world units, moved either directly by dragging or by the tween in
    /// FixedUpdate.
    /// </summary>
    public float position;
    public float normalPos;
    /// <summary>
    /// Tween endpoints, of which only y is used. newTime is the moment the tween ends, and
    /// FixedUpdate derives progress from the time left before it.
    /// </summary>
    Vector2 oldPos;
    Vector2 newPos;
    float newTime;
    /// <summary>
    /// Total stack height above which dragging and end clamping apply; while the stack is shorter,
    /// every new message retweens position.
    /// </summary>
    public float maxY=4f;
    /// <summary>
    /// Lowest value position may rest at after a drag is released.
    /// </summary>
    public float upY = 3f;
    public float offsetXPos;

    /// <summary>
    /// Set when a press starts inside the scroll rectangle and cleared on release; dragging only
    /// scrolls while it is true.
    /// </summary>
    public bool isScrollable;

    public GameObject flagButton;
    public GameObject globalButton;

    public SpriteRenderer globalButtonSPR;

    public chatUserInfo info;

    public SpriteRenderer flag;
    public Sprite rus;
    public Sprite eng;
    public Sprite che;
    public Sprite germ;
    public Sprite ispan;
    public Sprite ukr;
    public Sprite port;
    public Sprite slovak;
    public Sprite french;

    /// <summary>
    /// Subscribes before replaying the stored history, so messages that arrive afterward are added
    /// by OnReciveMessages. The history replay applies no language filter.
    /// </summary>
    void Start()
    {
        button_sprite = button.GetComponent<SpriteRenderer>();

        Chat.OnReciveMessage += OnReciveMessages;

        foreach(Chat.Message msg in Chat.GetMessages())
        {
            lock (messages)
            {
                if (msg.id == idChat)
                {
                    CreateMessage(msg.text, msg.login, msg.name, msg.time, msg.lang, msg.level,msg.likes, msg.isBid);
                }
            }
        }
        SetFlag();

        // Static flag that keeps the input and message taps enabled; it is cleared when a user's
        // photo is tapped.
        activeButton = true;
    }
    /// <summary>
    /// Removes the handler added in Start, so the event no longer calls into this destroyed
    /// component.
    /// </summary>
    void OnDestroy()
    {
        Chat.OnReciveMessage -= OnReciveMessages;
    }
    /// <summary>
    /// Accepts a message when its id matches and either filter is empty or equals its lang. For
    /// example, with filter "German", an "English" message for this chat is dropped.
    /// </summary>
    void OnReciveMessages(Chat.Message message)
    {
        lock (messages)
        {
            if (message.id == idChat && filter == string.Empty)
            {
                CreateMessage(message.text, message.login, message.name,message.time, message.lang, message.level, message.likes, message.isBid);
            }
            else if(message.id == idChat && filter == message.lang)
            {
                CreateMessage(message.text, message.login, message.name, message.time, message.lang, message.level, message.likes, message.isBid);
            }
        }
    }
    void FixBlink()
    {
        foreach (RectTransform t in input.GetComponentInChildren<RectTransform>())
        {
            if (t.name == "InputField Input Caret")
            {
                t.pivot = new Vector2(0.5f, 1.7f);
            }
        }
    }
    /// <summary>
    /// Builds one entry and starts a scroll tween toward the new total height. The spawn position
    /// is only initial, because Update recomputes every entry's position on the next frame.
    /// </summary>
    public void CreateMessage(string text, string login, string name, string time, string lang, int level,int likes,bool isBid)
    {
       
        Vector3 pos = Vector3.zero;
        lock (messages)
        {
            if (messages.Count > 0 && messages[messages.Count - 1] != null)
            {
                pos = new Vector3(offsetXPos, messages[messages.Count - 1].transform.position.y + messages[messages.Count - 1].width);
            }
        }
        chatMessage a = Instantiate(messagePrefab, pos, Quaternion.identity).GetComponent<chatMessage>();
        a.message.text = text;
        a.userName.text = name;
        a.time.text = time;
        a.login = login;
        // CalcWidth must run after the text is set, because it wraps that text and derives width
        // from the line count. The entry must also be measured before GetMaxW below includes it.
        a.CalcWidth();
        messages.Add(a);
        a.LoadPhoto();
        a.flag.sprite = GetLangIcon(lang);
        a.level.text = level.ToString();
        a.likes.text = likes.ToString();
        a.isBid = isBid;
        // Once the stack is taller than maxY, the view only follows new messages while autoscorll
        // is true. Example: with widths 1.5, 2 and 1, GetMaxW is 4.5, which is above the default
        // maxY of 4, so position tweens to 4.5 only if autoscorll is set.
        if (GetMaxW() > maxY)
        {
            if (autoscorll)
            {
                // Setting the end time 0.1 s ahead makes FixedUpdate start at t = 0.5, so the
                // tween jumps halfway at once and finishes within 0.1 s.
                newTime = Time.time + 0.1f;
                oldPos = new Vector2(offsetXPos, position);

                newPos = new Vector2(offsetXPos, GetMaxW());
            }
        }
        else
        {
            newTime = Time.time + 0.1f;
            oldPos = new Vector2(offsetXPos, position);

            newPos = new Vector2(offsetXPos, GetMaxW());
        }
    }

    /// <summary>
    /// Whitespace-only input counts as empty and plays the button's "error" trigger. Otherwise the
    /// trimmed text is sent with idChat, the field is cleared and the "push" trigger plays.
    /// </summary>
    public void SendMessageToChat()
    {
        if (input.text.Trim().Length > 0)
        {
            fox.SendToChat(input.text.Trim(), idChat);
            input.text = string.Empty;
            button.GetComponent<Animator>().SetTrigger("push");
        }
        else
        {
            button.GetComponent<Animator>().SetTrigger("error");
        }
    }


    /// <summary>
    /// The tween lasts 0.2 s and ends at newTime. For example, 0.05 s before newTime, t = 1 -
    /// 0.05/0.2 = 0.75. Once t passes 1, position is no longer written, which leaves dragging free
    /// to change it.
    /// </summary>
    void FixedUpdate()
    {
        float _time = newTime - Time.time;
        float t = 1f - _time / 0.2f;
        if (t <= 1f)
            position = Vector2.Lerp(oldPos, newPos, t).y;
    }

    /// <summary>
    /// Total height of all entries; it returns 0 for an empty list.
    /// </summary>
    public float GetMaxW()
    {
       
        float sumW = 0;
        for (int i = 0; i < messages.Count; i++)
        {
            sumW += messages[i].width;
        }
        return sumW;
    }

    /// <summary>
    /// Destroys and clears every entry, then rebuilds the list from the full history by id only; it
    /// is called after filter has been emptied.
    /// </summary>
    public void SetAllMessages()
    {
        lock (messages)
        {
            foreach (chatMessage cm in messages)
            {
                Destroy(cm.gameObject);
            }
            messages.Clear();
        }


        foreach (Chat.Message msg in Chat.GetMessages())
        {
            lock (messages)
            {
                if (msg.id == idChat)
                {
                    CreateMessage(msg.text, msg.login, msg.name, msg.time, msg.lang, msg.level,msg.likes,msg.isBid);
                }
            }
        }
    }

    /// <summary>
    /// Same rebuild as SetAllMessages, but it keeps only history entries whose lang equals the
    /// current filter.
    /// </summary>
    public void SetLangMessages()
    {
        lock (messages)
        {
            foreach (chatMessage cm in messages)
            {
                Destroy(cm.gameObject);
            }
            messages.Clear();
        }


        foreach (Chat.Message msg in Chat.GetMessages())
        {
            lock (messages)
            {
                if (msg.id == idChat && filter == msg.lang)
                {
                    CreateMessage(msg.text, msg.login, msg.name, msg.time, msg.lang, msg.level, msg.likes,msg.isBid);
                }
            }
        }
    }
    /// <summary>
    /// When true, new messages scroll the view to the end. Dragging clears it, and releasing past
    /// the bottom end sets it again.
    /// </summary>
    public bool autoscorll = true;
    public static bool activeButton;

    void Update()
    {
        // While mt.cliclLock is set, input is not interactable; otherwise its interactable state
        // follows activeButton.
        input.interactable = !mt.cliclLock;

        if (!mt.cliclLock)
        {
            input.interactable = activeButton;
        }


        // The send button is drawn at partial opacity (alpha 150) while the trimmed input is
        // empty.
        if (input.text.Trim().Length > 0)
        {
            button_sprite.color = new Color32(255, 255, 255, 255);
        }
        else
        {
            button_sprite.color = new Color32(255, 255, 255, 150);
        }

        // Whichever filter mode is active is drawn opaque, and the other control is faded to alpha
        // 30.
        if(filter == string.Empty)
        {
            globalButtonSPR.color = new Color32(45, 45, 45, 255);
            flag.color = new Color32(255,255, 255, 30);
        }
        else
        {
            globalButtonSPR.color = new Color32(45, 45, 45, 30);
            flag.color = new Color32(255, 255, 255, 255);

        }


        // Stacking: the first entry sits at position + normalPos, and each later entry sits at the
        // previous y minus the previous width. Example: position 5, normalPos 0.5 and widths 2 and
        // 1.5 give y values of 5.5, 3.5 and 2.
        int i = 0;
        float top = 0;
        foreach (chatMessage cm in messages)
        {
            if (i == 0)
            {
                cm.transform.position = new Vector2(offsetXPos, position + normalPos + top);
            }
            else
            {
                cm.transform.position = new Vector2(offsetXPos, top);
            }
            top = cm.transform.position.y - cm.width;
            i++;
        }

        mp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // On press, a forward raycast picks the button that was hit. The global and flag buttons
        // only rebuild when the filter would actually change.
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(mp, Vector3.forward);
            if (hit.collider != null)
            {
                if (hit.collider.gameObject == button)
                {
                    SendMessageToChat();
                }
                if(hit.collider.gameObject == globalButton && filter != string.Empty)
                {
                    filter = string.Empty;
                    SetAllMessages();
                }
                if(hit.collider.gameObject == flagButton && filter != loc.default_language.ToString())
                {
                    filter = loc.default_language.ToString();
                    SetLangMessages();
                }
            }

            // Drag scrolling is armed only when the press starts inside this world-space
            // rectangle.
            if (mp.x > -3.8f && mp.x < 4.5f && mp.y < 2.2f && mp.y > -1.24f)
            {
                isScrollable = true;
            }
            
            oldmp = mp;

            // The press is treated as a possible tap until the cursor moves more than 0.1 units
            // from clickPos.
            clickTry = true;
            clickPos = mp;

        }
        // Scrolling only happens while the stack is taller than maxY. Any nonzero vertical
        // movement adds to position and stops auto-following.
        if (Input.GetMouseButton(0)&& isScrollable && GetMaxW() > maxY)
        {
            float dif = (mp.y - oldmp.y);

            if (dif != 0)
            {
                autoscorll = false;
                position += dif;
            }

            oldmp = mp;
        }

        if (Vector2.Distance(mp, clickPos) > 0.1f)
        {
            clickTry = false;
        }

        if (Input.GetMouseButtonUp(0))
        {
            isScrollable = false;


            // Snap-back on release runs two independent checks, and each one overwrites the tween.
            // If position is below upY, it tweens up to upY over 0.2 s. If position minus
            // normalPos exceeds the total height, it tweens to that height and auto-following
            // resumes.
            if (GetMaxW() > maxY)
            {
                if (position < upY)
                {
                    newTime = Time.time + 0.2f;
                    oldPos = new Vector2(offsetXPos, position);

                    newPos = new Vector2(offsetXPos, upY);
                }
                if (position - normalPos > GetMaxW())
                {
                    newTime = Time.time + 0.2f;
                    oldPos = new Vector2(offsetXPos, position);

                    newPos = new Vector2(offsetXPos, GetMaxW());
                    autoscorll = true;
                }
            }

            // A tap is handled only if the cursor stayed put and activeButton is set. It must hit
            // a collider whose parent carries a chatMessage.
            if (clickTry)
            {

                RaycastHit2D hit = Physics2D.Raycast(mp, Vector3.forward);
                if (hit.collider != null && activeButton)
                {

                    if (hit.collider.gameObject.transform.parent.GetComponent<chatMessage>() != null)
                    {
                        chatMessage msg = hit.collider.gameObject.transform.parent.GetComponent<chatMessage>();

                        if (hit.collider.tag == "nameZone")
                        {
                            // Tapping the name area appends the name and a comma to the input,
                            // addressing that user.
                            input.text += msg.userName.text + ", ";
                        }
                        if(hit.collider.tag == "photoZone")
                        {
                            // Tapping the photo area disables chat input and taps by clearing
                            // activeButton. It then fills the info panel with this user's name and
                            // login and shows the bid button only for isBid messages.
                            activeButton = false;
                            info.GetComponent<Animator>().SetTrigger("chat");
                            info.NameUser.text = msg.userName.text;
                            info.login = msg.login;
                            info.battleBidButton.SetActive(msg.isBid);
                            info.SetUserInfo();
                        }
                    }

                }
            }
        }

        // Visibility culling: an entry is hidden if its top is below -4 or its bottom (y - width)
        // is above 4, and it is shown when both edges overlap the band. At an exact boundary
        // value, such as y == -4, its state is left unchanged.
        foreach (chatMessage cm in messages)
        {
            if(cm.transform.position.y < -4f || cm.transform.position.y - cm.width > 4f)
            {
                cm.gameObject.SetActive(false);
            }
            if (cm.transform.position.y > -4f)
            {
                if (cm.transform.position.y - cm.width < 4f)
                {
                    cm.gameObject.SetActive(true);
                }
            }
        }


    }
    bool clickTry;
    Vector3 clickPos;

    /// <summary>
    /// Maps a SystemLanguage enum name, such as "Russian", to its flag sprite. It returns null for
    /// any other string.
    /// </summary>
    Sprite GetLangIcon(string lang)
    {
        Sprite ret = null;
        string ru = SystemLanguage.Russian.ToString();
        string en = SystemLanguage.English.ToString();
        string cs = SystemLanguage.Czech.ToString();
        string de = SystemLanguage.German.ToString();
        string es = SystemLanguage.Spanish.ToString();
        string uk = SystemLanguage.Ukrainian.ToString();
        string pt = SystemLanguage.Portuguese.ToString();
        string sk = SystemLanguage.Slovak.ToString();
        string fr = SystemLanguage.French.ToString();

        if(lang == ru)
        {
            ret= rus;
        }
        if (lang== en)
        {
            ret= eng;
        }
        if (lang == cs)
        {
            ret= che;
        }
        if (lang == de)
        {
            ret= germ;
        }
        if (lang == es)
        {
            ret= ispan;
        }
        if (lang == uk)
        {
            ret= ukr;
        }
        if (lang == pt)
        {
            ret= port;
        }
        if (lang == sk)
        {
            ret= slovak;
        }
        if (lang == fr)
        {
            ret= french;
        }
        return ret;
    }
    /// <summary>
    /// Shows the flag for the default language, falling back to the English sprite for languages
    /// without a sprite.
    /// </summary>
    void SetFlag()
    {
        switch (loc.default_language)
        {
            case SystemLanguage.Russian:
                flag.sprite = rus;
                break;
            case SystemLanguage.English:
                flag.sprite = eng;
                break;
            case SystemLanguage.Czech:
                flag.sprite = che;
                break;
            case SystemLanguage.German:
                flag.sprite = germ;
                break;
            case SystemLanguage.Spanish:
                flag.sprite = ispan;
                break;
            case SystemLanguage.Ukrainian:
                flag.sprite = ukr;
                break;
            case SystemLanguage.Portuguese:
                flag.sprite = port;
                break;
            case SystemLanguage.Slovak:
                flag.sprite = slovak;
                break;
            case SystemLanguage.French:
                flag.sprite = french;
                break;

            default:
                flag.sprite = eng;
                break;
        }
    }
}
