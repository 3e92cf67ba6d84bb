/*
 * Shows VK-specific or general UI depending on the saved autologin choice, and for VK users asks
 * the VK API whether the current user belongs to each of two groups. Start fires both membership
 * checks, and their callbacks parse the JSON reply to set the per-group isCheck and isJoin flags
 * that Update reads. Clicking a join object before its check has succeeded only plays the push
 * animation. After a successful check, a non-member gets a yes/no dialog whose OK answer calls
 * groups.join, while a member is sent to an external page instead.
 */
using UnityEngine;
using com.playGenesis.VkUnityPlugin;
using System.Collections.Generic;
using Facebook.MiniJSON;
using JSONObject = Facebook.MiniJSON.Json;

public class vkJoinGroup : MonoBehaviour {

	public GameObject vkObj,allObj;
	public GameObject joinObj1,joinObj2;
	/// <summary>
	/// Set only in Start, when the saved autologin value is "vk", and both group checks run only
	/// when it is true.
	/// </summary>
	public bool isVk;

	public bool isCheck1;
	public bool isCheck2;
	public bool isJoin1;
	public bool isJoin2;

	// Use this for initialization
	void Start () {
		
		string a = PlayerPrefs.GetString ("autologin", string.Empty);
		if (a == "vk") {
			vkObj.SetActive(true);
			allObj.SetActive(false);
			isVk=true;
		}
		else{
			vkObj.SetActive(false);
			allObj.SetActive(true);
		};
		if (isVk) {
			CheckGroup1();
			CheckGroup2();
		};
	}
	public void CheckGroup1(){
		// Needs VkApi.currentToken to be set, and the reply is handled by isMember1.
		VkApi.VkApiInstance.Call ("groups.isMember?group_id=97335319&user_id="+VkApi.currentToken.user_id, isMember1, null);
	}
	public void JoinGroup1(){
		// Passing JoinGroup1 as the handler resolves to the private two-argument overload below,
		// which updates isJoin1 but not isCheck1.
		VkApi.VkApiInstance.Call ("groups.join?group_id=97335319", JoinGroup1, null);
	}
	public void CheckGroup2(){
		VkApi.VkApiInstance.Call ("groups.isMember?group_id=78616012&user_id="+VkApi.currentToken.user_id, isMember2, null);
	}
	public void JoinGroup2(){
		VkApi.VkApiInstance.Call ("groups.join?group_id=78616012", JoinGroup2, null);
	}
	private void JoinGroup1 (VkResponseRaw arg1, object[] arg2)
	{
		// If the reply carries an error (ei is set), nothing changes and the flags keep their
		// earlier values.
		if (arg1.ei == null) {
			print(arg1.text);
			var dictionary = Facebook.MiniJSON.Json.Deserialize(arg1.text) as Dictionary<string, object>;
			// Only a response of 1 counts as joined, and any other value, such as 0, sets the flag
			// to false.
			if(dictionary["response"].ToString()=="1"){
				isJoin1=true;
				
			}
			else{
				isJoin1=false;
				
			};
		};
		
	}
	private void JoinGroup2 (VkResponseRaw arg1, object[] arg2)
	{
		if (arg1.ei == null) {
			print(arg1.text);
			var dictionary = Facebook.MiniJSON.Json.Deserialize(arg1.text) as Dictionary<string, object>;
			if(dictionary["response"].ToString()=="1"){
				isJoin2=true;
				
			}
			else{
				isJoin2=false;
				
			};
		};
		
	}
	private void isMember1 (VkResponseRaw arg1, object[] arg2)
	{
		if (arg1.ei == null) {
			print(arg1.text);
			var dictionary = Facebook.MiniJSON.Json.Deserialize(arg1.text) as Dictionary<string, object>;
			if(dictionary["response"].ToString()=="1"){
				isJoin1=true;
				
			}
			else{
				isJoin1=false;
				
			};
			// Set only after a successful reply, so until then clicks on joinObj1 do nothing
			// beyond the animation.
			isCheck1=true;
			
		};
		
	}
	private void isMember2 (VkResponseRaw arg1, object[] arg2)
	{
		if (arg1.ei == null) {
			print(arg1.text);
			var dictionary = Facebook.MiniJSON.Json.Deserialize(arg1.text) as Dictionary<string, object>;
			if(dictionary["response"].ToString()=="1"){
				isJoin2=true;
				
			}
			else{
				isJoin2=false;
				
			};
			isCheck2=true;
		};
		
	}
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			// The ray is cast from the clicked world point, so only objects with a 2D collider can
			// be hit.
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
			
			if (hit.collider != null) {
				GameObject targetObject = hit.collider.gameObject;
				
				if(targetObject==joinObj1){
					
					targetObject.GetComponent<Animator>().SetTrigger("push");
					if(isCheck1){
						if(!isJoin1){
							GameObject win = Instantiate (Resources.Load ("yesno"), Vector3.zero, Quaternion.identity) as GameObject;
							win.GetComponent<win> ().SetWin ("Вступление в сообщество", "Вступить в сообщество\nMini Hockey?");
							// YesNO1 runs when the user answers this dialog.
							win.GetComponent<win> ().OnResult += new System.Action<win.eresult> (YesNO1);
						}
						else{
							Application.OpenURL("http://game-studio.example/vk.html");;
						};
						
					}
					
				};
				if(targetObject==joinObj2){
					
					targetObject.GetComponent<Animator>().SetTrigger("push");
					if(isCheck2){
						if(!isJoin2){
							GameObject win = Instantiate (Resources.Load ("yesno"), Vector3.zero, Quaternion.identity) as GameObject;
							win.GetComponent<win> ().SetWin ("Вступление в сообщество", "Вступить в сообщество\nИгры ВКонтакте?");
							win.GetComponent<win> ().OnResult += new System.Action<win.eresult> (YesNO2);
						}
						else{
							Application.OpenURL("https://vk.com/vkgames");
						};
						
					}
					
				};
				
				
				
			} 
			
		};
	}
	void YesNO1 (win.eresult obj)
	{
		// Any answer other than ok leaves the group unjoined.
		if (obj == win.eresult.ok) {
			JoinGroup1();
		}
	}
	void YesNO2 (win.eresult obj)
	{
		if (obj == win.eresult.ok) {
			JoinGroup2();
		}
	}
}
