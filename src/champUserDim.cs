/*
 * Places a user icon each time the server reports a championship button push whose button number
 * matches this object's id. Start subscribes to the OnPushButtonChamp event and OnDestroy removes
 * the handler again, so the event does not call into a destroyed object.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class champUserDim : MonoBehaviour {
    public int id;
	public float width;
	public int max;
	int current;
	public GameObject Iuser;
	// Use this for initialization
	void Start () {
        if(mt.fox!=null)
        mt.fox.OnPushButtonChamp += OnPushButtonChamp;
	}

    private void OnPushButtonChamp(SFSObject obj)
    {
        int button = obj.GetInt("button");
        if(button==id)
        {
            // Icons go in a row from this object's position, width apart; current wraps at max, so
            // with width 1.5 and max 3 the x offsets run 0, 1.5, 3, then 0 again, and new icons
            // land on earlier ones.
            Vector2 pos = new Vector2(transform.position.x + (current * width),transform.position.y);
            champUser tempUser = Instantiate(Iuser, pos, Quaternion.identity).GetComponent<champUser>();

            if(obj.GetByteArray("photo").Length>0)
            {
                Texture2D r = new Texture2D(1,1,TextureFormat.ARGB32 ,false);
                // LoadImage resizes the 1x1 texture to the decoded image; if decoding fails the
                // icon keeps its prefab sprite.
                if(r.LoadImage(obj.GetByteArray("photo").Bytes))
                {
                    tempUser.userIco.sprite = mt.CreateSpriteFromTexture(r);
                }
            }
            current++;
            if (current >= max)
            {
                current = 0;
            }
        }
    }

    void OnDestroy()
    {
        if(mt.fox!=null)
        mt.fox.OnPushButtonChamp -= OnPushButtonChamp;
    }
	// Update is called once per frame
	void Update () {	
	}
}
