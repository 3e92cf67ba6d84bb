/*
 * On Start opens the yesno dialog with the exit texts and loads the store_inapp scene only on an
 * ok answer while mt.innapEnable is true.
 */
using UnityEngine;

public class shopExitInMenu : MonoBehaviour 
{
	
	// Use this for initialization
	void Start () 
	{
		GameObject go = Instantiate(UnityEngine.Resources.Load("yesno"), Vector2.zero, Quaternion.identity) as GameObject;
		win win_info = go.GetComponent<win>();
		win_info.SetWin(loc.get("exit"), loc.get("exitfull"));
		win_info.OnResult += shopRes;
	}
	
	void shopRes(win.eresult res)
	{
		if(res == win.eresult.ok && mt.innapEnable)
		{
			Application.LoadLevel("store_inapp");
		}
	}
	// Update is called once per frame
	void Update () 
	{
	
	}
}
