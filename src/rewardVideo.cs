/*
 * A reward-video button: its label shows "50" or "no video", and clicking plays the "push"
 * animation and calls ads.ShowRewardVideo.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class rewardVideo : MonoBehaviour
{
	public TextMesh descr;
	void Start ()
	{
		// The cache state is read once in Start, so the label is not refreshed if caching finishes
		// later.
		if (ads.isVideoCached) 
		{
			descr.text = "50";
		}
		if (!ads.isVideoCached) 
		{
			descr.text = "no video";
		}
	}
	void Update () 
	{
		if (Input.GetMouseButtonDown(0)&&!mt.cliclLock) 
		{
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition),Vector3.forward);
			if(hit.collider!=null) 
			{
				if(hit.collider.gameObject == gameObject)
				{
					GetComponent<Animator> ().SetTrigger ("push");
					ads.ShowRewardVideo ();
				}
			}
		}
	}
}
