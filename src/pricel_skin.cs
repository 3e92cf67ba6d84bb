using UnityEngine;

public class pricel_skin : MonoBehaviour 
{
	public SpriteRenderer sp;
	public Sprite off;
	public Sprite on;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (mt.isHint) 
		{
			if (sp.sprite == off) 
			{
				sp.sprite = on;
				sp.color = new Color32 (255, 255, 255, 255);
			}
		} else 
		{
			if (sp.sprite == on) 
			{
				sp.sprite = off;
				sp.color = new Color32(255,177,79,255);
			}
		}
	}
}
