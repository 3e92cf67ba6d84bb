using UnityEngine;

// Popup with a user's profile, opened from the chat, the match and the championship lists.
public class chatUserInfo : MonoBehaviour
{
	public static bool show;

	public TextMesh NameUser;
	public string login;
	public GameObject battleBidButton;

	public void SetUserInfo()
	{
		// the profile of `login` is asked from the server (no connection yet)
		show = true;
	}

	void OnDestroy()
	{
		show = false;
	}
}
