/*
 * Builds and drives a horizontal carousel of skin items. Start instantiates one spref copy per
 * sprite in the MSD array chosen by type, spaces the copies width apart and tags each through
 * id_zap with its type, index and coin price. Except for the main type, the items are left
 * inactive until SetEnabled. Update turns mouse drags that begin inside tapZone into a scroll
 * offset x, clamped to [-leng, 0]. It lays the items out at x + i*width and scales each one by its
 * distance from world x = 0. On release it chooses a target index from the nearest item, a tapped
 * item or the left/right arrows, then eases x to -selected*width over 0.2 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class bdsekect : MonoBehaviour {


	public manager_skin.etype type;
	public GameObject spref;
	public GameObject bpref;
	public MSD msd;
	/// <summary>
	/// Items in index order. Both the layout position and selected refer to this order.
	/// </summary>
	public List<GameObject> sp;
	public float width;
	public int len;
	
	public Vector3 mp;
	public Vector3 oldmp;
	
	
	/// <summary>
	/// World x of item 0; item i sits at x + i*width.
	/// </summary>
	public float x;
	/// <summary>
	/// Set to (len-1)*width, the leftmost x, which puts the last item at x = 0. For example, 5
	/// items of width 2 give leng 8. With no items it becomes -width.
	/// </summary>
	public float leng;
	public bool select;
	
	/// <summary>
	/// maxS is the scale of an item at x = 0, and minS is the floor for items farther away.
	/// </summary>
	public float maxS = 1.3f;
	public float minS = 1.0f;
	public float offsetY = 1.0025f;

	/// <summary>
	/// Set to the press time plus 0.2 s; a release before then counts as a tap.
	/// </summary>
	public float timeTap;
	public int selected;

	public GameObject left;
	public GameObject right;

	public Sprite baseSp;

	/// <summary>
	/// End time of the 0.2 s ease. start and end hold x at the beginning of the ease and its
	/// target.
	/// </summary>
	public float timeLerp;
	Vector2 start;
	Vector2 end;
	
	
	/// <summary>
	/// World-space rectangle in which a press starts a drag. With isDebug on, Update draws its
	/// edges and both diagonals.
	/// </summary>
	public Rect tapZone;

	public bool isDebug;



	// Use this for initialization

	void Start () {
		// Each branch below handles one etype. A type not listed leaves the list empty, so Update
		// does nothing.
		sp = new List<GameObject>();
		if (type == manager_skin.etype.easy) {
			len = msd.Easy.Length;
                // five is the running index into the sprite array and the item list.
                int five = 0;
			foreach (Sprite sprite in msd.Easy) {
				GameObject prefab = (GameObject)Instantiate(spref,Vector2.zero,new Quaternion());
				prefab.name = "easy-" + five;
				prefab.transform.parent = this.transform;
				prefab.transform.localPosition = new Vector2(five * width,offsetY);
				// The local placement sets y to offsetY under the parent. This line then overrides
				// world x with x + i*width and keeps that world y.
				prefab.transform.position = new Vector3(x + five * width,prefab.transform.position.y);
				prefab.GetComponent<SpriteRenderer>().sprite = msd.Easy[five];

				prefab.GetComponent<id_zap>().type = this.type;
				prefab.GetComponent<id_zap>().num_skin = five;
				// CoinsEasy is read with the same index as Easy, so it needs at least as many
				// entries. Each coin array below pairs the same way with its sprite array.
				prefab.GetComponent<id_zap>().coins = msd.CoinsEasy[five];
				prefab.SetActive(false);
				sp.Add(prefab);
				five++;
			}
			leng = (len -1) * width;
		}

		if (type == manager_skin.etype.flags) {
			len = msd.Flags.Length;
			int five = 0;
			foreach (Sprite sprite in msd.Flags) {
				GameObject prefab = (GameObject)Instantiate(spref,Vector2.zero,new Quaternion());
				prefab.name = "flags-" + five;
				prefab.transform.parent = this.transform;
				prefab.transform.localPosition = new Vector2(five * width,offsetY);
				prefab.transform.position = new Vector3(x + five * width,prefab.transform.position.y);
				prefab.GetComponent<SpriteRenderer>().sprite = msd.Flags[five];
				
				prefab.GetComponent<id_zap>().type = this.type;
				prefab.GetComponent<id_zap>().num_skin = five;
				prefab.GetComponent<id_zap>().coins = msd.CoinsFlags[five];
				prefab.SetActive(false);
				sp.Add(prefab);
				five++;
			}
			leng = (len -1) * width;
		}

		if (type == manager_skin.etype.premium) {
			len = msd.PremiumS1.Length;
			int five = 0;
			foreach (Sprite sprite in msd.PremiumS1) {
				GameObject prefab = (GameObject)Instantiate(spref,Vector2.zero,new Quaternion());
				prefab.name = "premium-" + five;
				prefab.transform.parent = this.transform;
				prefab.transform.localPosition = new Vector2(five * width,offsetY);
				prefab.transform.position = new Vector3(x + five * width,prefab.transform.position.y);
				prefab.GetComponent<SpriteRenderer>().sprite = msd.PremiumS1[five];
				// The child named "1" receives the second-layer sprite. For pseudo and d3D, its
				// pseuodo3D or posrot component is also enabled.
				foreach (Transform child in prefab.transform) {
					if(child.name == "1"){
						child.GetComponent<SpriteRenderer>().sprite = msd.PremiumS2[five];
					}
				}

				prefab.GetComponent<id_zap>().type = this.type;
				prefab.GetComponent<id_zap>().num_skin = five;
				prefab.GetComponent<id_zap>().coins = msd.CoinsPremium[five];
				prefab.SetActive(false);

				sp.Add(prefab);
				five++;
			}
			leng = (len -1) * width;
		}
		
		if (type == manager_skin.etype.pseudo) {
			len = msd.PseudoS1.Length;
			int five = 0;
			foreach (Sprite sprite in msd.PseudoS1) {
				GameObject prefab = (GameObject)Instantiate(spref,Vector2.zero,new Quaternion());
				prefab.name = "pseudo-" + five;
				prefab.transform.parent = this.transform;
				prefab.transform.localPosition = new Vector2(five * width,offsetY);
				prefab.transform.position = new Vector3(x + five * width,prefab.transform.position.y);
				prefab.GetComponent<SpriteRenderer>().sprite = msd.PseudoS1[five];
				foreach (Transform child in prefab.transform) {
					if(child.name == "1"){
						child.GetComponent<SpriteRenderer>().sprite = msd.PseudoS2[five];
						child.GetComponent<pseuodo3D>().enabled = true;
					}
				}

				prefab.GetComponent<id_zap>().type = this.type;
				prefab.GetComponent<id_zap>().num_skin = five;
				prefab.GetComponent<id_zap>().coins = msd.CoinsPseudo[five];
				prefab.SetActive(false);
				sp.Add(prefab);
				five++;
			}
			leng = (len -1) * width;
		}
		
		if (type == manager_skin.etype.d3D) {
			len = msd.S3dS1.Length;
			int five = 0;
			foreach (Sprite sprite in msd.S3dS1) {
				GameObject prefab = (GameObject)Instantiate(spref,Vector2.zero,new Quaternion());
				prefab.name = "d3d-" + five;
				prefab.transform.parent = this.transform;
				prefab.transform.localPosition = new Vector2(five * width,offsetY);
				prefab.transform.position = new Vector3(x + five * width,prefab.transform.position.y);
				prefab.GetComponent<SpriteRenderer>().sprite = msd.S3dS1[five];
				foreach (Transform child in prefab.transform) {
					if(child.name == "1"){
						child.GetComponent<SpriteRenderer>().sprite = msd.S3dS2[five];
						child.GetComponent<posrot>().enabled = true;
					}
				}

				prefab.GetComponent<id_zap>().type = this.type;
				prefab.GetComponent<id_zap>().num_skin = five;
				prefab.GetComponent<id_zap>().coins = msd.CoinsS3dS1[five];
				prefab.SetActive(false);
				sp.Add(prefab);
				five++;
			}
			leng = (len -1) * width;
		}
		
		
		// Main items differ from the other types. Their body sprite comes from mainSh, child "1"
		// gets mainSp, and child "back" gets baseSp with sortingOrder 1. They stay active and
		// start at minS, except item 0 at maxS, so the first view shows item 0 enlarged.
		if (type == manager_skin.etype.main) {
			len = msd.mainSp.Length;
			int five = 0;
			foreach (Sprite sprite in msd.mainSp) {
				GameObject prefab = (GameObject)Instantiate(spref,Vector2.zero,new Quaternion());
				prefab.name = "base-" + five;
				prefab.transform.parent = this.transform;
				prefab.transform.localPosition = new Vector2(five * width,offsetY);
				prefab.transform.position = new Vector3(x + five * width,prefab.transform.position.y);
				prefab.GetComponent<SpriteRenderer>().sprite = msd.mainSh[five];
				foreach (Transform child in prefab.transform) {
					if(child.name == "1"){
						child.GetComponent<SpriteRenderer>().sprite = msd.mainSp[five];
					}
				}
				foreach (Transform child in prefab.transform) {
					if(child.name == "back"){
						child.GetComponent<SpriteRenderer>().sortingOrder = 1;
						child.GetComponent<SpriteRenderer>().sprite = baseSp;
					}
				}

				prefab.GetComponent<id_zap>().type = this.type;
				prefab.GetComponent<id_zap>().num_skin = five;
				prefab.GetComponent<id_zap>().coins = msd.CoinsMainSp[five];

				float d = minS;
				prefab.transform.localScale = new Vector3(d,d,d);
				sp.Add(prefab);
				five++;
			}
			if(len>0)
				sp[0].transform.localScale = new Vector3(maxS,maxS,maxS);


			leng = (len -1) * width;
		}
		
	}

	/// <summary>
	/// Resets the scroll and selection, clears seleted on every id_zap and shows all items.
	/// </summary>
	public void SetEnabled(){
		x = 0;
		selected = 0;
		foreach (GameObject TROLO in sp) {
			TROLO.GetComponent<id_zap>().seleted = false;
			TROLO.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Resets the scroll and selection and hides every item; seleted flags are left alone.
	/// </summary>
	public void SetDisabled(){
		x = 0;
		selected = 0;
		foreach (GameObject TROLO in sp) {
			
			TROLO.gameObject.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update () {
		if (isDebug) {
			Debug.DrawLine(new Vector2(tapZone.x,tapZone.y),new Vector2(tapZone.xMax,tapZone.y));
			Debug.DrawLine(new Vector2(tapZone.x,tapZone.y),new Vector2(tapZone.x,tapZone.yMax));
			Debug.DrawLine(new Vector2(tapZone.xMax,tapZone.yMax),new Vector2(tapZone.xMax,tapZone.y));
			Debug.DrawLine(new Vector2(tapZone.xMax,tapZone.yMax),new Vector2(tapZone.x,tapZone.yMax));
			
			Debug.DrawLine(new Vector2(tapZone.xMax,tapZone.yMax),new Vector2(tapZone.x,tapZone.y));
			Debug.DrawLine(new Vector2(tapZone.x,tapZone.yMax),new Vector2(tapZone.xMax,tapZone.y));
		}

		if (sp.Count > 0) {
			mp = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			
			
			if (Input.GetMouseButtonDown(0)) {
				// Only a press strictly inside tapZone starts a drag. Presses elsewhere, such as
				// on the arrows, leave select false.
				if(mp.x > tapZone.x && mp.x < tapZone.xMax && mp.y > tapZone.y && mp.y < tapZone.yMax){
					oldmp = mp;
					select = true;
					timeTap = Time.time + 0.2f;
				}
			}
		
			if (select) {
				// oldmp is updated to mp at the end of every Update, so d is the mouse movement
				// since the last frame. Moving 0.3 units right adds 0.3 to x.
				float d = mp.x - oldmp.x;
				x += d;
				if(x < -leng)
					x = -leng;
				
				if(x>0)
					x = 0;
				
				int five = 0;
				foreach (GameObject TROLO in sp) {
					TROLO.transform.position = new Vector3(x + five * width,TROLO.transform.position.y);
					
					float m = Vector2.Distance(TROLO.transform.position,new Vector2(0,TROLO.transform.position.y));
					


					// Scale falls by m/5 and stops at minS. With maxS 1.3 and minS 1.0: m 0 gives
					// 1.3, m 1 gives 1.1, and m 1.5 or more gives 1.0.
					float h = maxS - m/5;
					if(h<minS)
						h = minS;
					TROLO.transform.localScale = new Vector3(h,h,h);
					
					float need = maxS;
					int er = 0;
					// On release, this picks as target any item within maxS of x = 0. It sits
					// inside the outer loop, so it repeats per item and the last match wins. If
					// nothing is that close, selected, start, end and timeLerp keep their old
					// values.
					if (Input.GetMouseButtonUp (0)) {
						foreach (GameObject go in sp) {
							if(Vector2.Distance(go.transform.position,new Vector2(0,go.transform.position.y)) < need){
								selected = er;
								end = new Vector2(-er * width,0);
								start = new Vector2(x,0);
								timeLerp = Time.time + 0.2f; 
							}
							er++;
						}
					}

					five++;
				}

				five = 0;
				// Lays the items out once more with the final x of the release frame.
				if (Input.GetMouseButtonUp (0)) {
					foreach (GameObject TROLO in sp) {
						TROLO.transform.position = new Vector3(x + five * width,TROLO.transform.position.y);
						
						float m = Vector2.Distance(TROLO.transform.position,new Vector2(0,TROLO.transform.position.y));
						

						
						float h = maxS - m/5;
						if(h<minS)
							h = minS;
						TROLO.transform.localScale = new Vector3(h,h,h);
						

						
						five++;
					}
				}
			}


			
			if (Input.GetMouseButtonUp (0)) {
				
				// Any release ends the drag. A release before timeTap is treated as a tap.
				select = false;
				if(Time.time < timeTap){
					RaycastHit2D hit = Physics2D.Raycast(
						Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
					
					
					
					
					if (hit.collider != null)
					{
						int fer = 0;
						// If the tapped collider is one of the items, that item's index becomes
						// the target. The clamp and relayout below sit inside the loop, so they
						// run once per item with the current x.
						foreach (GameObject TROLO in sp) {
							if(hit.collider.gameObject == TROLO){
								end = new Vector2(-fer * width,0);
								start = new Vector2(x,0);
								timeLerp = Time.time + 0.2f; 
								selected =fer;
							}
							
							if(x < -leng)
								x = -leng;
							
							if(x>0)
								x = 0;
							
							int fv = 0;
							foreach (GameObject item in sp) {
								item.transform.position = new Vector3(x + fv * width,item.transform.position.y);
								
								float m = Vector2.Distance(item.transform.position,new Vector2(0,item.transform.position.y));
								
								
								
								
								float h = maxS - m/5;
								if(h<minS)
									h = minS;
								item.transform.localScale = new Vector3(h,h,h);
								
								
								
								fv++;
							}
							
							fer++;
						}
						
					}
				}
                
                //////////////////////// стрелки
			}

			// Any release that hits a collider restarts the ease toward -selected*width. A hit on
			// left or right first steps selected, clamped to [0, len-1]. For example, pressing
			// left at 0 gives -1, which becomes 0.
			if (Input.GetMouseButtonUp(0)) {
				RaycastHit2D hit = Physics2D.Raycast(
					Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
				
				
				
				
				if (hit.collider != null) {
					if(hit.collider.gameObject == left){
						selected--;
					}

					if(hit.collider.gameObject == right){
						selected++;
					}
					
					if(selected < 0)
						selected = 0;
					if(selected > len-1)
						selected = len-1;
					
					end = new Vector2(-selected * width,0);
					start = new Vector2(x,0);
					timeLerp = Time.time + 0.2f; 
					
					
					
					
					
					
					int five = 0;
					foreach (GameObject TROLO in sp) {
						TROLO.transform.position = new Vector3(x + five * width,TROLO.transform.position.y);
						
						float m = Vector2.Distance(TROLO.transform.position,new Vector2(0,TROLO.transform.position.y));
						
						
						
						
						float h = maxS - m/5;
						if(h<minS)
							h = minS;
						TROLO.transform.localScale = new Vector3(h,h,h);
						
						
						
						five++;
					}
				}
			}

			if (!select) {
				float dist = timeLerp - Time.time;
				// dist/0.2 runs from 1 down to 0. Lerp(end, start, t) gives start at 1 and end at
				// 0, and Vector2.Lerp clamps t, so x then stays at end. For example, start -4, end
				// -6 and dist 0.1 give x = -5.
				x = Vector2.Lerp (end, start, dist / 0.2f).x;
				
				int five = 0;
				foreach (GameObject TROLO in sp) {
					TROLO.transform.position = new Vector3(x + five * width,TROLO.transform.position.y);
					
					float m = Vector2.Distance(TROLO.transform.position,new Vector2(0,TROLO.transform.position.y));
					
					
					
					
					float h = maxS - m/5;
					if(h<minS)
						h = minS;
					TROLO.transform.localScale = new Vector3(h,h,h);
					
					
					
					five++;
				}
			}
			
			// Stored so the next frame's drag delta measures only that frame's movement.
			oldmp = mp;
		}
	}
}
