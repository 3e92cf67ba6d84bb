/*
 * Positions and turns a child object relative to its parent, in the editor as well as in play.
 * Awake records the starting local position and rotation. It needs a parent, as do the later
 * steps. Each frame the enabled flags apply in order, so a later flag overrides an earlier one's
 * rotation or position.
 */
using UnityEngine;

[ExecuteInEditMode]
public class posrot : MonoBehaviour
{
	
	public bool posFix;
	public bool rotFix;
	public bool rotNo;
	
	Vector3 pos;
	Vector3 ppos;
	Quaternion rot;

	public bool isProj;

	public bool isPP;
	bool instace;

	public bool isNoRotate;
	public float inet = 90f;

	void Awake ()
	{
		{
			
			pos = transform.localPosition;
			ppos = transform.parent.transform.position;
			rot = transform.rotation;
			
		} 
	}

	void Update ()
	{
		ppos = transform.parent.transform.position;

		if (posFix) {
			transform.position = ppos + pos;
		}
		if (rotFix) {
			transform.rotation = rot;
		}
		if (rotNo) {
			transform.rotation = Quaternion.identity;
		}
		if (isProj) {
			float phase = 0;
			// The distance from (0, y) is |x|, negated when x is positive. At x = 2 this gives a
			// tilt of -11 degrees.
			float rad = Vector2.Distance (transform.position, new Vector2 (0, transform.position.y));
			if (transform.position.x > 0) {
				rad *= -1;
			}
			phase = rad * 5.5f;
			transform.rotation = Quaternion.Euler (0, 0, phase);
		}
		if (isPP) {
			float phase = 0;
			// At (3, 4) the distance is 5, which becomes -5 because x is positive. Divided by 90,
			// that shifts the object -0.0556 along x from the parent.
			float rad = Vector2.Distance (transform.position, Vector2.zero);
			if (transform.position.x > 0) {
				rad *= -1;
			}
			phase = rad / inet;
			transform.position = transform.parent.transform.position + new Vector3 (phase, 0, 0);
		}
		if (isNoRotate) {
			transform.rotation = Quaternion.Euler (Vector3.zero);
		}
		
	}
}
