/*
 * Lays out the child objects of this transform as a horizontal strip spaced width apart and
 * scrolls it by mouse drag, held arrow buttons, inertia and short animated snaps. Every card sits
 * at x + i*width, so all movement changes the single offset x and re-places the cards. Start and
 * OnEnable collect and place the children. Update sorts them once when dirtSort is set, then
 * handles presses inside tapZone, drags, taps on a card and the glide after release. Cards beyond
 * invisleft or invisright are deactivated unless isDisabShow is set.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class scroll : MonoBehaviour {
	public List<GameObject> gbs;
	public float x;
	public float width = 1F;
	public float len;
	
	public Vector3 mp;
	public Vector3 oldmp;
	public bool select;
	public float minS;
	public float maxS;
	public bool isLerp;
	public Vector2 start;
	public Vector2 end;
	public float tLerp;
	public float timeTap;
	public bool isCenter;
	public Rect tapZone;
	public bool isDebug;
	public float leftPos;
	public float rightPos;
	public float invisleft;
	public float invisright;
	public float inert;
	public Vector3 oldmpiner;
	public int isIner;
	public bool isShow;
	public bool Init;
	public bool sordByID;
	public bool sordByCoins;
	public bool sordByFriend;
	public bool isStore;
	public bool isDisabShow;
	public bool dirtSort;
	public GameObject left_but;
	public GameObject right_but;
	public bool isClickLock;
	// Use this for initialization
	void Start () {
		gbs = new List<GameObject> ();
		int index = 0;
		foreach(Transform child in transform) {
			gbs.Add(child.gameObject);
			gbs[index].transform.position = new Vector2(index * width, gbs[index].transform.position.y);
			index++;
		}
		if(sordByID) {
			gbs.Sort(CompareID);
		}
		if(sordByCoins)
		{
			gbs.Sort(CompareCoins);
		}
		if(sordByFriend) {
			gbs.Sort(CompareFriends);
		}
		// len is the offset from the first to the last card: five cards of width 1 give 4.
		len = gbs.Count * width - width;
		// leftPos puts the first card's centre half a width inside the left screen edge; invisleft
		// and invisright lie one width beyond each edge and are only updated here and in OnEnable.
		leftPos = Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).x + width / 2.0f;
		invisleft = Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).x - width;
		invisright = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)).x + width;
		// With len 4 and leftPos -4.5, rightPos is -(4 - 4.5) = 0.5.
		rightPos = (len + leftPos) * -1;
		x = leftPos;
		index = 0;
		// The list is sorted again before the final layout; when several sort flags are set, the
		// last one applied decides the order.
		if(sordByID) {
			gbs.Sort(CompareID);
		}
		if(sordByCoins) {
			gbs.Sort(CompareCoins);
		}
		if(sordByFriend) {
			gbs.Sort(CompareFriends);
		}
		foreach (GameObject k in gbs)
		{
			gbs[index].transform.position = new Vector2(x + index * width, gbs[index].transform.position.y);
			index++;
		}
		if(Init) {
			show();
		}
	}

	/// <summary>
	/// Unity calls this before Start and on each re-enable; children are taken in hierarchy order
	/// and sorting is deferred to the next Update through dirtSort.
	/// </summary>
	public void OnEnable() {
		gbs.Clear();
		gbs = new List<GameObject> ();
		foreach(Transform child in transform) {
			gbs.Add(child.gameObject);
		}
		len = gbs.Count * width - width;
		leftPos = Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).x + width / 2.0f;
		invisleft = Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).x - width;
		invisright = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)).x + width;
		rightPos = (len + leftPos) * -1;
		x = leftPos;
		for (int i = 0; i < gbs.Count; i++)
		{
			gbs[i].transform.position = new Vector2(x + i * width, gbs[i].transform.position.y);
		}

		if(mt.provider == "fb" || mt.provider == "guest" ) {
			if(sordByFriend) {
				// With fewer than four cards the strip is centred instead of scrolled, through the
				// isCenter step in Update.
				if(gbs.Count < 4) isCenter = true;
				if(gbs.Count > 3) isCenter = false;
			}
		}
		dirtSort = true;
		FirstShow();
	}
	/// <summary>
	/// The comparers subtract integer keys, so they give ascending order and need the pattern or
	/// friend_card component on every child.
	/// </summary>
	int CompareID(GameObject p1, GameObject p2) {
		pattern e1, e2;
		e1 = p1.gameObject.GetComponent<pattern>();
		e2 = p2.gameObject.GetComponent<pattern>();
		return e1.sortID - e2.sortID;
	}
	int CompareCoins(GameObject p1, GameObject p2) {
		pattern e1, e2;
		e1 = p1.gameObject.GetComponent<pattern>();
		e2 = p2.gameObject.GetComponent<pattern>();
		return e1.coinsID - e2.coinsID;
	}
	int CompareFriends(GameObject p1, GameObject p2) {
		friend_card e1, e2;
		e1 = p1.gameObject.GetComponent<friend_card>();
		e2 = p2.gameObject.GetComponent<friend_card>();
		return e1.compareID - e2.compareID;
	}
	void show() {
		foreach (GameObject k in gbs)
		{
			if(!k.activeSelf) {
				k.SetActive(true);
			}
		}
		isShow = true;
		isLerp = true;
		// Snaps x from its current value to leftPos over 0.2 s through the lerp branch in Update.
		end = new Vector2(x,0);
		start = new Vector2(leftPos,0);
		tLerp = Time.time + 0.2F;
		if(sordByCoins) {
			gbs.Sort(CompareCoins);
		}
		if(sordByFriend) {
			gbs.Sort(CompareFriends);
		}
	}
	void hide() {
		foreach (GameObject k in gbs)
		{
			if(k.activeSelf) {
				k.SetActive(false);
			}
		}
		// With isShow false, Update no longer moves the cards.
		isShow = false;
		if(sordByCoins) {
			gbs.Sort(CompareCoins);
		}
		if(sordByFriend) {
			gbs.Sort(CompareFriends);
		}
	}
	
	public void Clear() {
		foreach(Transform child in transform) {
			// Destroy takes effect at the end of the frame, so the children still exist until
			// then.
			Destroy(child.gameObject);
		}
		gbs.Clear();
	}
	public void Remove() {
		gbs.Clear();
		// Rebuilds the list from whatever children remain and lays them out again.
		OnEnable();
	}
	
	public void FirstShow() {
		// Places the strip at the left edge at once and cancels any running snap.
		x = Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).x + width / 2.0f;

		for (int i = 0; i < gbs.Count; i++)
		{
			gbs[i].transform.position = new Vector2(x + i * width, gbs[i].transform.position.y);
		}
		isLerp = false;
	}
	private void Update() {
		if(dirtSort) {
			if(sordByID) {
				gbs.Sort(CompareID);
			}
			if(sordByCoins) {
				gbs.Sort(CompareCoins);			
			}
			if(sordByFriend) {
				gbs.Sort(CompareFriends);
			}		
			dirtSort = false;
		}
	
		// Recomputed every frame so the bounds follow camera movement.
		leftPos = Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).x + width / 2.0f;
		rightPos = (len + leftPos) * -1;
		
		mp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		
		if(isDebug) {
			Debug.DrawLine(new Vector2(tapZone.x,tapZone.y),new Vector2(tapZone.xMax,tapZone.y));
			Debug.DrawLine(new Vector2(tapZone.x,tapZone.y),new Vector2(tapZone.x,tapZone.yMax));
			Debug.DrawLine(new Vector2(tapZone.xMax,tapZone.yMax),new Vector2(tapZone.xMax,tapZone.y));
			Debug.DrawLine(new Vector2(tapZone.xMax,tapZone.yMax),new Vector2(tapZone.x,tapZone.yMax));
			Debug.DrawLine(new Vector2(tapZone.xMax,tapZone.yMax),new Vector2(tapZone.x,tapZone.y));
			Debug.DrawLine(new Vector2(tapZone.x,tapZone.yMax),new Vector2(tapZone.xMax,tapZone.y));
		}
		if(Input.GetMouseButtonDown(0)) {
			// A press starts a drag only when mt.cliclLock is false or equals isClickLock, and
			// only inside tapZone, a rectangle in world coordinates.
			if(mt.cliclLock == false || isClickLock == mt.cliclLock) {
				if(mp.x > tapZone.x && mp.x < tapZone.xMax && mp.y > tapZone.y && mp.y < tapZone.yMax) {
					select = true;
					oldmp = mp;
					// A release before timeTap, 0.15 s after the press, counts as a tap.
					timeTap = Time.time + 0.15F;
					isLerp = false;
					oldmpiner =  mp;
					inert = 0;
				}
			}
		}

		if(Input.GetMouseButton(0)) {
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint((Vector2)Input.mousePosition), Vector3.forward);
			if(hit.collider != null) {
				// Holding either button scrolls at 10 world units per second and resets the drag
				// state as a press would.
				if(hit.collider.gameObject == left_but) {
					select = true;
					oldmp = mp;
					timeTap = Time.time + 0.15F;
					isLerp = false;
					oldmpiner =  mp;
					inert = 0;
					x += 10*Time.deltaTime;
				}
				if(hit.collider.gameObject == right_but) {
					select = true;
					oldmp = mp;
					timeTap = Time.time + 0.15F;
					isLerp = false;
					oldmpiner =  mp;
					inert = 0;
					x -= 10*Time.deltaTime;
				}
			}
		}


		if(Input.GetMouseButtonUp(0)) {
			select = false;
		}
		if(select == true && isShow) {
			// oldmp is set to mp at the end of every frame, so this adds the mouse movement since
			// the previous frame.
			x += (mp.x - oldmp.x);
			for (int i = 0; i < gbs.Count; i++) {
				gbs[i].transform.position = new Vector2(x + i * width, gbs[i].transform.position.y);
				if(!isDisabShow) {
					if(gbs[i].transform.position.x < invisleft || gbs[i].transform.position.x > invisright) {
						if(gbs[i].activeSelf) {
							gbs[i].SetActive(false);
						}
					}
					if(gbs[i].transform.position.x > invisleft) {
						if(gbs[i].transform.position.x < invisright && !gbs[i].activeSelf) {
							gbs[i].SetActive(true);
						}
					}
				}
			}
			// oldmpiner is refreshed only every fourth frame, so inert is the drag distance over
			// up to four frames and becomes the glide speed after release.
			inert = mp.x - oldmpiner.x;
		}
		if(Input.GetMouseButtonUp(0) && Time.time < timeTap) {
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint((Vector2)Input.mousePosition), Vector3.forward);
			if(hit.collider != null) {
				int index = 0;
				foreach(GameObject k in gbs) {
					if(hit.collider.gameObject == k) {
						isLerp = true;
						// Tapping the card at index 2 with width 1 targets x = -2, which puts that
						// card at world x 0.
						start = new Vector2(-index * width, 0);
						end = new Vector2(x,0);
						tLerp = Time.time + 0.2F;
					}
					index++;
				}
			}
		}
		//inert
		if(select == false && isShow == true) {
			x+= inert;
			// Each frame the glide shrinks by a factor of 1.035, e.g. 0.35 becomes about 0.338.
			inert/=1.035f;
			for (int i = 0; i < gbs.Count; i++) {
				gbs[i].transform.position = new Vector2(x + i * width, gbs[i].transform.position.y);
				if(!isDisabShow) {
					if(gbs[i].transform.position.x < invisleft || gbs[i].transform.position.x > invisright) {
						if(gbs[i].activeSelf) {
							gbs[i].SetActive(false);
						}
					}
					if(gbs[i].transform.position.x > invisleft) {
						if(gbs[i].transform.position.x < invisright && !gbs[i].activeSelf) {
							gbs[i].SetActive(true);
						}
					}
				}
			}
			if(!isLerp) {
				for (int i = 0; i < gbs.Count; i++) {
					gbs[i].transform.position = new Vector2(x + i * width, gbs[i].transform.position.y);
				}
			}
			// Past either bound, a snap starts from the current x back to that bound.
			if(x >= leftPos && !isLerp) {
				isLerp = true;
				end = new Vector2(x,0);
				start = new Vector2(leftPos,0);
				tLerp = Time.time + 0.2F;
			}
			if(x <= rightPos && !isLerp) {
				isLerp = true;
				end = new Vector2(x,0);
				start = new Vector2(rightPos,0);
				tLerp = Time.time + 0.2F;
			}
			if(isLerp) {
				// t runs from 0.2 down to 0, so the lerp factor goes from 1 to 0 and x moves from
				// end to start; Vector2.Lerp clamps the factor, so x then stays at start until a
				// press clears isLerp.
				float t = tLerp - Time.time ;
				x = Vector2.Lerp(start, end, (t/0.2F)).x;
				for (int i = 0; i < gbs.Count; i++) {
					gbs[i].transform.position = new Vector2(x + i * width, gbs[i].transform.position.y);
				}
			}
		}
		if(isCenter) {
			// Overrides every snap target with -len/2, which puts the middle of the strip at world
			// x 0; with len 4, x goes to -2.
			start = new Vector2(-len/2.0f,0);
			end = start;
		}
		
		oldmp = mp;
		// The counter resets once it reaches 4, giving the four-frame period used for inert.
		if(isIner > 3) {
			oldmpiner = mp;
			isIner =0;
		}
		isIner++;
	}
}
