/*
 * Turns an embedded base64 image string into a sprite at Start; FromBase64 decodes the text to
 * bytes, loads them into a texture, then wraps it in a sprite.
 */
using UnityEngine;

using UnityEngine.UI;



public class base64 : MonoBehaviour {

    public Texture2D myTexture;

    public Sprite sp;



    // Start is called before the first frame update

    void Start()

    {

        string s = "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQAQMAAAAlPW0iAAAABlBMVEUAAAD///+l2Z/dAAAAM0lEQVR4nGP4/5/h/1+G/58ZDrAz3D/McH8yw83NDDeNGe4Ug9C9zwz3gVLMDA/A6P9/AFGGFyjOXZtQAAAAAElFTkSuQmCC";

        sp = FromBase64(s);

    }





    public Sprite FromBase64(string st)

    {





        var myBase64 = System.Convert.FromBase64String(st);

        // LoadImage resizes this texture to the decoded image's dimensions, so the starting 1x1
        // size does not matter.
        var texture = new Texture2D(1, 1);

        texture.LoadImage(myBase64);



        // A zero pivot anchors the sprite at its bottom-left corner.
        return Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), Vector2.zero);



    }



    // Update is called once per frame

    void Update()

    {



    }

}
