/*
 * Represents one chat entry: its text meshes, avatar, language flag and a vertical size stored in
 * width, which chatIn uses to stack entries. CalcWidth wraps the message text, derives width from
 * the line count, moves the separator under the text and highlights the local user. LoadPhoto asks
 * PhotoСache for the avatar and waits for the load event carrying this entry's login.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class chatMessage : MonoBehaviour
{

    public TextMesh userName;
    public TextMesh message;
    public TextMesh time;
    public SpriteRenderer userIco;
    public TextMesh level;
    public TextMesh likes;

    public float lineWidth;
    public GameObject split;

    /// <summary>
    /// Vertical extent in world units; it stays 0 until CalcWidth runs.
    /// </summary>
    public float width;
    public string login;
    public int wrapInt = 50;
    public float NormalWidth = 1f;
    public Color32 meColor;

    public SpriteRenderer flag;
    public bool isBid;

    /// <summary>
    /// chatIn calls CalcWidth right after Instantiate, before Start runs, so this check keeps the
    /// text from being wrapped twice.
    /// </summary>
    void Start()
    {
        if(width == 0f)
        {
            CalcWidth();
        }
    }
    public void CalcWidth()
    {
        message.text = wrap(message.text, wrapInt);
        // Example: 3 wrapped lines with lineWidth 0.3 and NormalWidth 1 give 1.9; the separator
        // goes to y = -2.0, and the final width becomes 2.9.
        width = message.text.Split('\n').Length * lineWidth + NormalWidth;

        split.transform.localPosition = new Vector3(split.transform.localPosition.x, -width - 0.1f);
        width += NormalWidth;

        // The color tags are added after wrapping and measuring, so they do not affect the line
        // count.
        if (mt.user1.name != null)
        {
            message.text = message.text.Replace(mt.user1.name, "<color=blue>" + mt.user1.name + "</color>");
            if (login == mt.user1.login && userName)
            {
                    userName.color = meColor;
            }
        }


    }

    public void LoadPhoto()
    {
        // Removing before adding keeps a repeated LoadPhoto call from registering the handler
        // twice.
        PhotoСache.OnLoadSprite -= OnLoadSprite;
        PhotoСache.OnLoadSprite += OnLoadSprite;
        PhotoСache.GetPhoto(login);
    }
    /// <summary>
    /// The event is shared by all entries, so each entry reacts only to its own login and then
    /// unsubscribes.
    /// </summary>
    void OnLoadSprite(PhotoСache.Photo photoUser)
    {
        if (photoUser.UserLogin == login)
        {
            PhotoСache.OnLoadSprite -= OnLoadSprite;
            if (photoUser.UserSp != null)
            {
                userIco.sprite = photoUser.UserSp;
            }
        }
    }

    void OnDestroy()
    {
        PhotoСache.OnLoadSprite -= OnLoadSprite;
    }

    /// <summary>
    /// Wraps at len characters, where count tracks the characters on the current line, trailing
    /// spaces included. Words longer than len are broken character by character. Example with len
    /// 10: "hello big world" becomes "hello big " and then "world" on a new line, because adding
    /// "world" raises count to 15.
    /// </summary>
    public string wrap(string text, int len)
    {
        string ret = string.Empty;
        // Turns literal backslash-n sequences into real line breaks before splitting into
        // paragraphs.
        text = text.Replace("\\n", "\n");
        text = text.Trim();
        string[] lines = text.Split('\n');
        foreach (string s in lines)
        {
            string[] words = s.Split(' ');
            int count = 0;
            foreach (string w in words)
            {
                if (w.Length <= len)
                {
                    count += w.Length;    
                    if (count > len)
                    {
                        ret += "\n" + w + " ";
                        count = w.Length + 1;
                    }
                    else
                    {
                        ret += w + " ";
                        count++;
                    }
                }
                else
                {
                    
                    for(int i = 0; i < w.Length; i++)
                    {
                        if (count > len)  
                        {
                            ret += "\n" + w[i];
                            count = 1;
                        }
                        else
                        {
                            ret+= (w[i]);
                        }
                        count++;

                    }

                }
            }
            ret +="\n";
        }
        return ret.Trim();
    }

    void Update()
    {
       
    }
}
