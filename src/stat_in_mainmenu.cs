/*
 * Fills the main menu header with level, avatar and name, and submits experience, likes and
 * mini-game score to Google Play leaderboards when the googlePlay pref is 1. It logs the
 * first-launch event at most once per app run, saves a processed copy of the avatar as photo0, and
 * loads GameModes after a tap on play.
 */
using UnityEngine;

public class stat_in_mainmenu : MonoBehaviour
{
	public SpriteRenderer ico;
	public TextMesh level;
	public TextMesh Name;

	public GameObject play;

	/// <summary>
	/// Static, so reloading the menu in the same run does not resend the first-launch event.
	/// </summary>
	static bool isFirstLaunch = false;
	
	void Start ()
	{
		level.text = mt.user1.level.ToString();
		if(mt.user1.ico!=null){
			ico.sprite=mt.user1.ico;
		}

		if(mt.user1.name!=string.Empty && mt.user1.name!=null){
			Name.text=mt.user1.name;
		}

		if (PlayerPrefs.GetInt ("googlePlay") == 1) {
			SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.SubmitScoreById("LEADERBOARD_ID_EXPERIENCE",mt.total_exp);
		}
		if (PlayerPrefs.GetInt ("googlePlay") == 1) {
			SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.SubmitScoreById("LEADERBOARD_ID_LIKES",mt.like);
		}
        if (PlayerPrefs.GetInt("googlePlay") == 1)
        {
            SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.SubmitScoreById("LEADERBOARD_ID_MINIGAME", Prefs.GetInt("miniGameScore"));
        }

		//Событие первого запуска
		if (mt.isFirstLaunch && !isFirstLaunch) {
			gstat_manager.SetEventFirstLaunch ("FirstLaunch", "Main Menu");
			isFirstLaunch = true;
		}

		//Сохранить аватар в для картинки
		if (mt.user1.ico != null) {
            // The avatar is squared to 128, then re-encoded and squared to 130, before alpha
            // blending and saving.
            Texture2D com = ChangePhoto.TextureToSquare(mt.user1.ico.texture.EncodeToPNG(), 128);
            com = ChangePhoto.TextureToSquare(com.EncodeToPNG(), 130);
            Texture2D com2 = BlendAlphaFromSprites.Instance.GetTexture(com);

			MSD.SaveSpritePhotoStatic("photo0", com2);
		}
	}
	
	void endAnim(){
		GetComponent<Animator>().enabled=false;
	}

	void Update(){
		if (Input.GetMouseButtonDown (0) && !mt.cliclLock) {
			RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector3.forward);
			
			if (hit.collider != null) {
				if (hit.collider.gameObject == play) {
					// The 0.35 s delay lets the push animation play before the scene changes.
					Invoke("PlayBtn",0.35f);
					play.GetComponent<Animator> ().SetTrigger ("push");
				}
			}
		}
	}

	void PlayBtn(){
		Application.LoadLevel ("GameModes");
		}
}
