/*
 * Lets the player replace their photo. A tap on PhotoBtn or GalaryBtn asks both the Android and
 * iOS camera plugins for an image, and a successful pick from either one reaches CreateSprite.
 * There the image is squared and shown on photoSpr, stored as mt.user1.ico and sent to
 * fox.ChangePhoto. It is then scaled to 130 pixels, blended and saved as "photo0". Start
 * subscribes to both pick events and OnDestroy removes them.
 */
using UnityEngine;
using SA.Common.Pattern;

public class ChangePhoto : MonoBehaviour {
    public SpriteRenderer photoSpr;
    public GameObject PhotoBtn;
    public GameObject GalaryBtn;
    // Use this for initialization
    void Start () {
        Singleton<AndroidCamera>.Instance.OnImagePicked+=OnImagePicked;
        IOSCamera.OnImagePicked += OnImagePickedIOS;        
    }

    void OnDestroy()
    {
        Singleton<AndroidCamera>.Instance.OnImagePicked -= OnImagePicked;
        IOSCamera.OnImagePicked -= OnImagePickedIOS;
    }
    void OnImagePickedIOS(IOSImagePickResult result)
    {
       
        if (result.IsSucceeded)
        {
            CreateSprite(result.Image);
        }
    }
    void OnImagePicked(AndroidImagePickResult result)
    {
        if (result.IsSucceeded)
        {
            CreateSprite(result.Image);
        }
    }
    void CreateSprite(Texture2D image)
    {
        Texture2D r = TextureToSquare(image.EncodeToPNG());
        Sprite ico = CreateSprite(r.EncodeToPNG(), 1f, "Photo");
        mt.user1.ico = ico;
        photoSpr.sprite = ico;
        fox.ChangePhoto(r);
        r = TextureToSquare(r.EncodeToPNG(),130);
        Texture2D r1 = BlendAlphaFromSprites.Instance.GetTexture(r);
        MSD.SaveSpritePhotoStatic("photo0", r1);
    }
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0) && !mt.cliclLock)
        {
            RaycastHit2D s = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
            if (s.collider != null)
            {
                if (s.collider.gameObject == PhotoBtn)
                {
                    Singleton<AndroidCamera>.Instance.GetImageFromCamera();
                    Singleton<IOSCamera>.Instance.PickImage(ISN_ImageSource.Camera);
                }
                if (s.collider.gameObject == GalaryBtn)
                {
                    Singleton<AndroidCamera>.Instance.GetImageFromGallery();
                    Singleton<IOSCamera>.Instance.PickImage(ISN_ImageSource.Album);
                }
            }
        }
	}
    public static Sprite CreateSprite(byte[] textureByte, float size, string name = "")
    {
        var texture = new Texture2D(1, 1);
        texture.LoadImage(textureByte);
        // Pixels per unit is width times size, so with size 1 a 128-pixel texture gets 128 pixels
        // per unit and the sprite is one world unit wide at any resolution, pivoted at its centre.
        var sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), texture.width * size);
        sp.name = name;

        // Input shorter than two bytes returns null instead of the sprite built from it.
        if (textureByte.Length < 2)
        {
            sp = null;
        }

        return sp;
    }
    public static Texture2D TextureToSquare(byte[] textureByte,int size = 128)
    {
        var texture = new Texture2D(1, 1);
        texture.LoadImage(textureByte);
        int temp = texture.width;
        if (texture.width > texture.height)
        {
            temp = texture.height;
        }
        // temp is the shorter side. A 640 by 480 image gives temp 480 and keeps the 480 by 480
        // block starting at pixel (0,0), which is Unity's bottom-left corner. Bilinear then
        // resizes it to size by size, 128 by default.
        Color[] pixels = texture.GetPixels(0, 0, temp, temp);
        Destroy(texture);
        // Create new texture:
        Texture2D destTex = new Texture2D(temp, temp, TextureFormat.ARGB32, false);
        destTex.SetPixels(pixels);
        destTex.Apply();
        TextureScale.Bilinear(destTex, size, size);
        return destTex;
    }
}
