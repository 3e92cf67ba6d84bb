/*
 * When clicked, it calls fox.SetScoreChamp with 100 if add is set and 50 if remove is set. Both
 * calls happen on one click when both flags are set.
 */
using UnityEngine;

public class scoreTest : MonoBehaviour
{
	public bool add;
	public bool  remove;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
		// This click check does not consult mt.cliclLock, unlike the other clickable objects.
		if (Input.GetMouseButtonDown(0)) 
		{
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition),Vector3.forward);
			if(hit.collider!=null) 
			{
				if(hit.collider.gameObject == gameObject)
				{
					if (add) 
					{
						fox.SetScoreChamp (100, true, false);
					}
					if (remove) 
					{
						fox.SetScoreChamp (50, false, true);
					}
				}
			}
		}
	}
}
