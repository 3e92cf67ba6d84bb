/*
 * Drives one position card on a selection screen: buying it, selecting it, and opening the
 * strategy editor for it. Start loads the bought flag and the saved player-object layout from
 * Prefs, and sets the lock. It also completes a pending choose-position request when the scene
 * reloads after the editor. Update raycasts clicks onto the button, then resyncs selection from
 * the shared "pos_active" pref, so only the card whose id matches stays selected. The static
 * fields are shared by every card and last across scene loads. They carry the pending request that
 * stores the chosen position under idToPrepare.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class poshop : MonoBehaviour {
	public static bool selectToPrepare;
	public static string idToPrepare;
	public static bool isReloadManual;
	public static int numPosManual;

	public int coins;
	public bool isFree;
	public bool isManual;
	public GameObject[] plobjs;
	public string id;
	public int pos_num;
	public TextMesh text_coins;
	public TextMesh text_button;
	public GameObject button;
	public bool select;
	public bool isBuy;
	public bool isGameCard;
	public GameObject selected;
	public Color32 c_buy;
	public Color32 c_select;
	public Color32 c_text;
	public manager_position[] mpos;
	public posgamebtn pgbtn;
	public bool isLock;
	public GameObject lockobj;
	public List<Vector3> posPlObjs;
	public bool isAutoLoad;
	public but_return btnReturn;

	private float timeToUnlockMouse;

	// Use this for initialization
	void Start () {

		// Ignores clicks for the first 0.1 s, so the click that opened the scene does not also
		// press a card.
		timeToUnlockMouse = Time.time + 0.1f;
		
		id = "pos_" + pos_num;
		text_button.color = c_text;
		if(Prefs.GetInt("isBuy" + "-" + id) == 1) {
			isBuy = true;
		}

		if(isFree) {
			isBuy = true;
		}

		if(isManual && Prefs.GetBool("isSavePos" + "_" + pos_num) == true) {
			for(int i = 1; i < 5; i++) {
				float xp = Prefs.GetFloat("pos" + "_" + pos_num + "_" + "X" + "_" + i);
				float yp = Prefs.GetFloat("pos" + "_" + pos_num + "_" + "Y" + "_" + i);
				// Stored X becomes the vertical offset and negated Y the horizontal one. For
				// example, X=1 and Y=2 give (-0.46, -0.08).
				plobjs[i-1].transform.localPosition = new Vector2(-yp * 0.23f, xp * 0.32f - 0.4f);
			}
		}

		if(isAutoLoad) {
			for(int i = 0; i < 4; i++) {
				float xp = posPlObjs[i].x;
				float yp = posPlObjs[i].y;
				plobjs[i].transform.localPosition = new Vector2(-yp * 0.23f, xp * 0.32f - 0.4f);
			}

		}

		// Only an unbought, unselected manual game card is locked; a locked card ignores clicks in
		// Update.
		if(!isBuy && isManual && isGameCard && !select) {
			isLock = true;
		}

		if(isLock) {
			if(lockobj) lockobj.SetActive(true);
		} else {
			if(lockobj) lockobj.SetActive(false);
		}

		name = id;

		// запрос на перезагрузку позиции из стратегии
		// сохранение позиции 
		if(isReloadManual && pos_num == numPosManual) {
			isReloadManual = false;
			Prefs.SetInt(idToPrepare, numPosManual);
			Prefs.SetBool(idToPrepare + "Manual", isManual);
			idToPrepare = string.Empty;
			selectToPrepare = false;
			if(btnReturn) btnReturn.open();
		}
	}

	private void OnDestroy () {
		// запрос позиции из кнопки выход
		if(!isReloadManual) {
			idToPrepare = string.Empty;
			selectToPrepare = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		id = "pos_" + pos_num;
		if(Input.GetMouseButtonDown(0) && !isLock && Time.time > timeToUnlockMouse) {
			
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint((Vector2)Input.mousePosition), Vector3.forward);
			if (hit.collider != null) {
				if(hit.collider.gameObject == button) {
					// A second click on the selected manual card stores the position as scp and
					// flags the reload, then opens the editor; return skips the buying and saving
					// steps.
					if(select == true && isManual && isGameCard == false) {
						manager_position.scp = pos_num;
						isReloadManual = true;
						numPosManual = pos_num;
						Application.LoadLevel("strategy_editor");
						return;
					}
					if(isBuy == true && select == false) {
						select = true;
						Prefs.SetString("pos_active", id);
						Prefs.SetInt("pos_selected", pos_num);
						button.GetComponent<Animator>().SetTrigger("push");
						if(isGameCard) {
							foreach (manager_position mpo in mpos) {
								mpo.LoadManualPos(pos_num);
							}
							// Передаём новую позицию всем игроком
							streaming.SetNewPos(false);
							pgbtn.Hide(true);
						}
					}
					// This else-if has no isGameCard check, so an unbought game card that costs
					// more than the player's money also opens the coin store.
					if(isBuy == false && mt.money >= coins && !isGameCard) {
						mt.RemoveMoney(coins);
						select = true;
						isBuy = true;
						Prefs.SetInt("isBuy" + "-" + id, 1);
						Prefs.SetInt("pos_selected", pos_num);
						Prefs.SetString("pos_active", id);
						button.GetComponent<Animator>().SetTrigger("push");
					} else if(isBuy == false && mt.money < coins) {
						button.GetComponent<Animator>().SetTrigger("error");
						TabSystem.openTab = "InApp.Coins";
						SceneManager.LoadScene("store_inapp");
					} 
					// если выбор стратегии то сохраняем и выходим 
					if(selectToPrepare == true && isBuy == true) {
						Prefs.SetInt(idToPrepare, pos_num);
						Prefs.SetBool(idToPrepare + "Manual", isManual);
						idToPrepare = string.Empty;
						selectToPrepare = false;
						if(btnReturn) btnReturn.open();
					}
				}
			}
		}
		if(select) {
			if(!selected.activeSelf) {
				button.GetComponent<SpriteRenderer>().color = c_select;
			}
		}else{
			transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
		}
		// Every frame, the "pos_active" pref overrides the local select flag. The other cards
		// become deselected and hide their selected marker.
		if(Prefs.GetString("pos_active") == id) {
				select = true;
				button.GetComponent<SpriteRenderer>().color = c_select;
		} else if (Prefs.GetString("pos_active") != id) {
				select = false;
				selected.SetActive(false);
				button.GetComponent<SpriteRenderer>().color = c_buy;
		}
		if(isBuy == false) {
			// Empty placeholders leave leading spaces that Trim removes; for example, 1500 shows
			// as "1 500".
			text_button.text = coins.ToString("# ### ###").Trim();
			if(isLock) {
				text_button.text = "-";
			}
		}
		if(isBuy == true && !select) {
			text_button.text = loc.get("select");
		}
		if(isBuy == true && select == true && isManual == true && !isGameCard) {
			// A selected, bought manual card shows the edit label, because clicking it again opens
			// the strategy editor.
			text_button.text = "Редактировать";
		}
	}
}
