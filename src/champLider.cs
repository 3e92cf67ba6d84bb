/*
 * Drives one leaderboard row. The row grows in, slides between positions, shrinks out and then
 * removes itself through champLobby. It takes its photo from the shared PhotoСache event, picks
 * its rank badge and background colour when numPos changes, and opens chatUserInfo when the photo
 * area is tapped. Setting noadded turns off the animation and the automatic photo request.
 */
using UnityEngine;

public class champLider : MonoBehaviour {

	public TextMesh num;
	public SpriteRenderer photo;
	public TextMesh NamePlayer;
	public TextMesh level;
	public TextMesh score;
	public string login;
	public int numPos;
	public int scoreInt;
	public Color32 myPos;
	public Color32 myTextPos;
	public float width;
	public float maxwidth;
	public bool added;
	public bool removed;
	public champLobby chmpl;
	public float newTime;
	public Vector2 oldPos;
	public Vector2 newPos;
	public float TimeTrans = 0.2f;
	public GameObject farsh;
	public float minY;
	public float maxY;
	public float offsetY;
	private Vector2 lerp;
	public Renderer[] rendObjs;
	public string mainLayer;
	public string UpLayer;
	public string DownLayer;
	public pseuodo3D shadow;
	public bool top10;

	public bool noadded;
	public chatUserInfo userInfo;
	private float timeClick;
	public GameObject photoZone;
	public SpriteRenderer liderNumberSprite;
	public Sprite[] liderNumberSprites;
	private int oldnum;

	public Color32[] colorsnum;
	public SpriteRenderer countrySpr;


	// Use this for initialization
	void Start () {
		added = true;
		if(noadded){
			added = false;
		}
		maxwidth = width;
		// width keeps the inspector value as the full size, then drops to zero so the row scales
		// up from zero height.
		width = 0;
		lerp = transform.localPosition;
		if(!noadded){
			PhotoСache.OnLoadSprite += OnLoadSprite;
			PhotoСache.GetPhoto(login);
		}
	}

	public void LoadPhoto(){

		PhotoСache.OnLoadSprite += OnLoadSprite;
		PhotoСache.GetPhoto(login);	
	}

	void OnLoadSprite(PhotoСache.Photo photoUser){
		// Every subscribed row gets every photo, so each row matches on its own login and
		// unsubscribes once its photo arrives; a null sprite leaves the current one in place.
		if(photoUser.UserLogin == login){
			PhotoСache.OnLoadSprite -= OnLoadSprite;
			if(photoUser.UserSp != null){
				photo.sprite = photoUser.UserSp;
			}
		}
	}

	void OnDestroy(){
		PhotoСache.OnLoadSprite -= OnLoadSprite;
	}

	// Update is called once per frame
	void Update () {

		// oldnum caches the last rank, so badge and colour only change when numPos changes. Ranks
		// 1–3 use sprite and colour index numPos-1. Rank 11 or more uses colour 3, and other ranks
		// use colour 4. The current user's row keeps its own colour.
		if(oldnum != numPos){
			if(numPos > 0 && numPos < 4){
				liderNumberSprite.gameObject.SetActive(true);
				liderNumberSprite.sprite = liderNumberSprites[numPos-1];
				if(login != mt.user1.login){
					farsh.GetComponent<SpriteRenderer>().color = colorsnum[numPos-1];
				}

			}else{
				liderNumberSprite.gameObject.SetActive(false);
				if(login != mt.user1.login){
					if(numPos > 10){
						farsh.GetComponent<SpriteRenderer>().color = colorsnum[3];
					}else{
						farsh.GetComponent<SpriteRenderer>().color = colorsnum[4];
					}
				}
			}
			oldnum = numPos;
		}


		if(!noadded){
		
			if(transform.localPosition.y < minY && transform.localPosition.y > maxY){
				farsh.SetActive(true);
			}else{
				farsh.SetActive(false);
			}
			
			if(added){
				// Growth runs at 3 width units per second, so with maxwidth 1.5 the row reaches
				// full height in 0.5 s.
				width += 3 * Time.deltaTime;
				if(width >= maxwidth){
					width = maxwidth;
					added = false;
				}
				transform.localScale = new Vector2(transform.localScale.x,width / maxwidth);
			}
			if(removed){
				width -= 3 * Time.deltaTime;
				transform.localScale = new Vector2(transform.localScale.x,width / maxwidth);
				// At zero height the row is dropped from the top-ten or main lobby list before it
				// is destroyed.
				if(width <= 0){
					if(chmpl != null){
						if(!top10){
							chmpl.RemoveUser(this);
						}else{
							chmpl.RemoveUserTop(this);
						}
					}
					Destroy(gameObject);
				}
			}
			
			// t reaches 1 when Time.time equals newTime. Vector2.Lerp clamps t, so the row sits at
			// oldPos until TimeTrans seconds before newTime. For example, with TimeTrans 0.2 and
			// newTime 10.2, the row is halfway at time 10.1.
			float t = 1 - (newTime - Time.time) / TimeTrans;
			lerp = Vector2.Lerp(oldPos,newPos,t);
			transform.localPosition = new Vector2(lerp.x, lerp.y + offsetY);
		}
		
		if(Input.GetMouseButtonDown (0) && !mt.cliclLock){ 
			// A press opens a 0.15 s window, and only a release over photoZone inside that window
			// counts as a tap.
			timeClick = Time.time + 0.15f;
		}
		
		if(Input.GetMouseButtonUp (0) && !mt.cliclLock){ 
			Vector3 wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);        
			RaycastHit2D[] hits = Physics2D.RaycastAll(wp, Vector3.forward);
			// All hits along the ray are checked, so photoZone is found even under other
			// colliders.
			foreach(RaycastHit2D hit in hits){
				if(hit.collider != null){
					if(hit.collider.gameObject == photoZone){	
						if(timeClick > Time.time && userInfo != null){
							userInfo.NameUser.text = NamePlayer.text;
							userInfo.login = login;
							userInfo.GetComponent<Animator>().SetTrigger("chat");
							userInfo.SetUserInfo();
						}

					}
				}
			}
		}
	}
}
