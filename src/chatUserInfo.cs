using UnityEngine;
using Sfs2X.Entities.Data;

// Popup with a user's profile, opened from the chat, the match and the championship lists: the caller sets the name and
// login, SetUserInfo asks the server for the rest of the profile and the photo; the close button hides it.
public class chatUserInfo : MonoBehaviour
{
	public static bool show;

	public TextMesh NameUser;
	public string login;
	public GameObject battleBidButton;
	public TextMesh level;
	public TextMesh likes;
	public TextMesh wins;
	public SpriteRenderer photo;
	public Sprite noPhoto;
	public GameObject close;

	public void SetUserInfo()
	{
		show = true;
		photo.sprite = noPhoto;
		level.text = likes.text = wins.text = string.Empty;
		if (mt.fox != null)
		{
			mt.fox.OnGetUserInfo -= OnGetUserInfo;
			mt.fox.OnGetUserInfo += OnGetUserInfo;
		}
		PhotoСache.OnLoadSprite -= OnLoadSprite;
		PhotoСache.OnLoadSprite += OnLoadSprite;
		SFSObject prm = new SFSObject();
		prm.PutUtfString("login", login);
		fox.Send("getUser", prm);
		PhotoСache.GetPhoto(login);
	}

	void OnGetUserInfo(SFSObject user)
	{
		if (user.GetUtfString("login") != login || user.GetUtfString("name") == null)
			return;
		NameUser.text = user.GetUtfString("name");
		level.text = mt.LevelOf(user.GetInt("exp"), out _).ToString();
		likes.text = user.GetInt("likes").ToString();
		wins.text = user.GetInt("wins") + " / " + user.GetInt("countgames");
	}

	void OnLoadSprite(PhotoСache.Photo p)
	{
		if (p.UserLogin != login)
			return;
		PhotoСache.OnLoadSprite -= OnLoadSprite;
		if (p.UserSp != null)
			photo.sprite = p.UserSp;
	}

	void Update()
	{
		if (show && Input.GetMouseButtonDown(0))
		{
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
			if (hit.collider != null && hit.collider.gameObject == close)
			{
				show = false;
				chatIn.activeButton = true; // the chat takes taps again
				GetComponent<Animator>().SetTrigger("close");
			}
		}
	}

	void OnDestroy()
	{
		show = false;
		PhotoСache.OnLoadSprite -= OnLoadSprite;
		if (mt.fox != null)
			mt.fox.OnGetUserInfo -= OnGetUserInfo;
	}
}
