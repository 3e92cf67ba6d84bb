using UnityEngine;

public class iosNativeSharing : MonoBehaviour 
{
	public Animator anim;
	public bool isOpen;

	public eType type;

	public enum eType 
	{
		Android,
		IOS
	}

	void Awake ()
	{
#if UNITY_ANDROID
		type = eType.Android;
#endif
#if UNITY_IOS
		type = eType.IOS;
#endif
	}

	void Update ()
	{
		if (Input.GetMouseButtonDown (0) && !mt.cliclLock && isOpen)
		{
			anim.SetTrigger ("close");
			isOpen = false;
		} 
		else if (Input.GetMouseButtonDown (0) && !mt.cliclLock && !isOpen)
		{
			RaycastHit2D ray = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector3.forward);
			if (ray.collider != null && ray.collider.gameObject == gameObject)
			{
				anim.SetTrigger ("open");
				isOpen = true;
			}
		}
	}
}
