/*
 * Share button: a raycast click plays the push animation when isAnimControl is set, then either
 * posts a feed share through SPFacebook or, when native is set, calls NativeSharing. Start
 * subscribes to the SPFacebook auth event and OnDestroy unsubscribes, so each successful
 * authentication also triggers SendPost.
 */
using UnityEngine;
using SA.Common.Pattern;

public class fbpost : MonoBehaviour {
	public bool native;
	public bool fb = true;//кнопка Fb
	public bool email, whatsapps;
	public bool isAnimControl = true;
	public Texture2D shareImage;

	// Use this for initialization
	void Start () {
		SPFacebook.OnAuthCompleteAction += OnAuthFB;
	}
	
	void OnDestroy () {
		SPFacebook.OnAuthCompleteAction -= OnAuthFB;
	}

	void Update () {
				
		if (Input.GetMouseButtonDown (0)) {
			RaycastHit2D ray = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition),
			                                     Vector3.forward);
			if(ray.collider != null){
				if(ray.collider.gameObject == this.gameObject){
					if(isAnimControl){
						gameObject.GetComponent<Animator>().SetTrigger("push");
					}
					
					if(!native){
						SendPost();
					} else {
						NativeSharing();
					}
				}
			}
		}
	}

	void NativeSharing(){
		string subject = "Mini Hockey Championship";
		string message = loc.get("AnexcitinggameinHockey")
			;
		string imagelink = string.Empty;
		string linkUrl = "http://valratia.com/promotion/share/miniHockey/";
	}
	void SendPost(){
		var parameters = new System.Collections.Generic.Dictionary<string, string[]>();
		parameters.Add (string.Empty, new string[]{string.Empty});
		// The caption joins localized strings with the match name and both scores held in mt, e.g.
		// scores 3 and 1 appear as 3:1.
		SPFacebook.Instance.FeedShare(string.Empty, "https://www.facebook.com/games/minihockey/", loc.get("iwinto")+mt.sName+loc.get("withascoreof") + mt.sP1 + ":" + mt.sP2, loc.get("AnexcitinggameinHockey"), "<b>"+loc.get("Trytobeatme")+"</b>", "http://www.valratia.com/promotion/hockey/FBBANNER.jpg" , string.Empty, string.Empty, string.Empty);
	}
	void OnAuthFB(FB_Result res){
		// An auth result carrying an error leaves the post unsent.
		if (res.Error == null) {
			SendPost();
		}
	}
}
