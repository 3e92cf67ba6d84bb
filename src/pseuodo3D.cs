/*
 * Each frame, in the editor and in play, it pins the object offsetY above its parent and reports
 * that offset to zp. When isY is set, it instead places the object at the parent plus
 * mt.Angle2Vector(180 + x*m, 0) divided by d, and clears its rotation.
 */
using UnityEngine;
[ExecuteInEditMode]
public class pseuodo3D : MonoBehaviour 
{
	public bool isY;
	public ZorederSprite zp;
	public float radius;
	public float offsetY = 0.016f;
	public float d = 4;
	public float m = 8;
		// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	
		
		transform.position = transform.parent.transform.position+new Vector3(0,offsetY);
		if (zp!=null) 
		{
			zp.OffsetY = transform.position.y - transform.parent.position.y;
		}
		if (isY) 
		{
			float phase = 0;
			// This x already equals the parent's x after the first positioning. With x = 1 and m =
			// 8, the angle is 188 and the vector is then divided by d = 4.
			float rad = transform.position.x*m;
			phase = rad;
			radius = phase;
			Vector2 dist = mt.Angle2Vector(180+radius, 0)/d;
			transform.position = transform.parent.transform.position+new Vector3(dist.x,dist.y);
			transform.rotation = Quaternion.identity;
		}
	}
}
