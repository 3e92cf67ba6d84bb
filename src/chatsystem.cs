/*
 * Provides the in-match quick chat. Clicking the widget's own collider opens or closes a menu of
 * preset phrases; picking one shows it locally in Mes1 and sends "chat:<index>:" through
 * streaming.AddActionMacro. Typed text goes through SendChatMessage, which shows a short preview
 * and sends the text UTF-8 encoded, CLZF2-compressed and converted by streaming inside a
 * "chatIn:...:" macro. The ShowMessage overloads display either free text or a preset phrase in
 * Mes2. Within this class, the on/off button changes the icon, label and placeholder colors.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using System.Net.Sockets;
using System.Text;
using UnityEngine.UI;

public class chatsystem : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened instance.
    /// </summary>
    public static chatsystem Instance;
    public Animator Mes1;
    public Animator Mes2;
    public TextMesh MesT1;
    public TextMesh MesT2;
    public Animator chat;
  
    /// <summary>
    /// Localization keys for the preset phrases. bchat and bchattext are indexed in parallel with
    /// mess, so they need at least as many elements.
    /// </summary>
    public string[] mess;
    public GameObject[] bchat;
    public TextMesh[] bchattext;

    public bool isShow;

    public InputField input;

    public bool isOn;

    public GameObject btnOnOff;
    public TextMesh btnOnOffText;

    public SpriteRenderer btnIcon;
    public Sprite OnChatIco;
    public Sprite OffChatIco;

    public Text placeholder;
    public TextMesh placeholder2;

    public Color32 colorTextEnab;
    public Color32 colorTextDisab;

	public TextMesh[] debgListText;

    public GameObject[] listToDisab;
    public GameInfoPanel infoPanel;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        for (int i = 0; i < mess.Length; i++)
        {
            bchattext[i].text = loc.get( mess[i] );
        }

        // The widget deactivates itself in ai and twoplayers modes.
        if (mt.mode == gameModes.emodes.ai || mt.mode == gameModes.emodes.twoplayers)
        {
            this.gameObject.SetActive(false);
        }



        // After 0.3 s, FixBlink moves the input caret's pivot.
        Invoke("FixBlink", 0.3f);

        isOn = true;
        btnIcon.sprite = isOn ? OnChatIco : OffChatIco;
        btnOnOffText.text = isOn ? loc.get( "chatOFF" ) : loc.get("chatON");

        placeholder.color = isOn ? colorTextEnab : colorTextDisab;
        placeholder2.color = isOn ? colorTextEnab : colorTextDisab;
    }

    void FixBlink()
    {
        if (input != null)
        {
            foreach (RectTransform t in input.GetComponentInChildren<RectTransform>())
            {
                if (t.name == "InputField Input Caret")
                {
                    t.pivot = new Vector2(0.5f, 1.7f);
                }
            }
        }


    }

    void Update()
    {

        // RaycastAll lets every collider under the cursor be handled in one click; clicks are
        // ignored while mt.cliclLock is set.
        if (Input.GetMouseButtonDown(0) && !mt.cliclLock)
        {
            Vector3 mp = Camera.main.ScreenToWorldPoint(Input.mousePosition);


            RaycastHit2D[] hits = Physics2D.RaycastAll(mp, Vector3.forward);
            foreach (RaycastHit2D hit in hits)
            {

                if (hit.collider != null)
                {
                    // Opening the menu disables the input, and FixVisible enables it again 0.1 s
                    // later.
                    if (hit.collider.gameObject == this.gameObject && !isShow)
                    {
                        chat.SetTrigger("show");
                        isShow = true;
                        input.enabled = false;
                        Invoke("FixVisible", 0.1f);
                    }
                    else if (hit.collider.gameObject == this.gameObject && isShow)
                    {

                        isShow = false;
                        chat.SetTrigger("push");
                    }

                    // Preset buttons respond only while the menu is open. isShow may already have
                    // changed for an earlier hit in this same loop.
                    if (isShow)
                    {
                        for (int i = 0; i < mess.Length; i++)
                        {
                            if (hit.collider.gameObject == bchat[i])
                            {
                                isShow = false;
                                chat.SetTrigger("push");
                                MesT1.text = loc.get(mess[i]);
                                Mes1.SetTrigger("show");

                                streaming.AddActionMacro("chat:" + i + ":");


                            }
                        }
                    }
                    // Flipping isOn also closes the menu and, when an info panel is assigned,
                    // shows the new state for 3 seconds.
                    if (hit.collider.gameObject == btnOnOff)
                    {
                        isOn = !isOn;
                        btnIcon.sprite = isOn ? OnChatIco : OffChatIco;
                        btnOnOffText.text = isOn ? loc.get("chatOFF") : loc.get("chatON");

                        placeholder.color = isOn ? colorTextEnab : colorTextDisab;
                        placeholder2.color = isOn ? colorTextEnab : colorTextDisab;

                        isShow = false;
                        chat.SetTrigger("push");

                        if(infoPanel)
                        {
                            string text = isOn ? loc.get("id_chat_on") : loc.get("id_chat_off");
                            infoPanel.Show(text, 3f);
                        }
                    }
                }
            }
        }

        // Objects in listToDisab are kept hidden while the menu is open and shown otherwise.
        // SetActive is called only when their state differs.
        if (listToDisab != null)
        {
            foreach (GameObject go in listToDisab)
            {
                if (isShow)
                {
                    if (go.activeSelf)
                    {
                        go.SetActive(false);
                    }
                }
                else
                {
                    if (!go.activeSelf)
                    {
                        go.SetActive(true);
                    }
                }
            }
        }

    }
    public void FixVisible()
    {
        input.enabled = true;
    }

    /// <summary>
    /// The exact text "dbg" enables RemoteLogger and sends "debug:1:". "debug", matched in any
    /// letter case, reveals the debug text meshes. Any other text is previewed in Mes1 and sent
    /// compressed.
    /// </summary>
    public void SendChatMessage()
    {
        if (input.text.Trim().Length > 0)
        {
            string strTemp = input.text.Trim();

            if (strTemp == "dbg")
            {
                RemoteLogger.Enable();
                isShow = false;
                chat.SetTrigger("push");

                UTF8Encoding ecoder = new UTF8Encoding();
               
                strTemp = streaming.ConvertByteDataToString(CLZF2.Compress( ecoder.GetBytes( strTemp.ToString() ) ) );

                streaming.AddActionMacro("debug:1:");
                input.text = string.Empty;

                return;
            }
			else if(strTemp.ToLower() == "debug")
			{
				foreach (TextMesh dt in debgListText)
				{
					dt.GetComponent<MeshRenderer>().enabled = true;
				}
				isShow = false;
				chat.SetTrigger("push");
				
			}
            else
            {
                isShow = false;
                chat.SetTrigger("push");

                Mes1.SetTrigger("show");
                // Previews longer than 19 characters are cut. Example: a 25-character message
                // shows its first 20 characters followed by "...".
                if (strTemp.Length < 20)
                {
                    MesT1.text = strTemp;
                }
                else
                {
                    MesT1.text = strTemp.Substring(0, 20) + "...";
                }

                UTF8Encoding ecoder = new UTF8Encoding();

                strTemp = streaming.ConvertByteDataToString(CLZF2.Compress(ecoder.GetBytes(strTemp.ToString())));

                streaming.AddActionMacro("chatIn:" + strTemp + ":");
            }
        }
        input.text = string.Empty;
    }

    /// <summary>
    /// Trims and shortens incoming text with the same 20-character rule before showing it in Mes2.
    /// </summary>
    public void ShowMessage(string message)
    {
        message = message.Trim();

        if (message.Length < 20)
        {
            MesT2.text = message;
        }
        else
        {
            MesT2.text = message.Substring(0, 20) + "...";
        }

        Mes2.SetTrigger("show");
    }
    /// <summary>
    /// id must be a valid index into mess, because it is looked up and localized as a preset
    /// phrase.
    /// </summary>
    public void ShowMessage(int id )
    {
        MesT2.text = loc.get( mess[id] );
        Mes2.SetTrigger("show");
    }
}
