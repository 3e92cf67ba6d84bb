/*
 * Runs the bonus slot reel. Update scrolls every cell vertically by ySpeed, wraps cells that pass
 * a threshold to the other end, and shrinks them with distance from center. Spin picks a target
 * cell by weighted chance and sets getDistance. Update then drives speed from curve using
 * distance/getDistance, and afterwards nudges the reel until the chosen cell sits at y=0, when
 * GetBonus awards it. Show and Hide toggle the window and mt.cliclLock, which other menus check
 * before handling clicks.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class slotMachine : MonoBehaviour
{
	public static bool isShowAction = false;

	public float widthCell;
	public int countWidth;

	public int numCell;
	public int selectedNumCell;

	public Transform center;

	public List<slotCell> cells;

	private int avarageCell;

	public float ySpeed = 30;

	public bool stoped;
	public bool lerpCell;

	public slotCell.echance chance;

	private int oldNum;

	private bool start;

	public Animator spinBall;

	public float distance;
	public float getDistance;

	public AnimationCurve curve;

	public Animator animIconPresent;
	public slotCell iconPresent;

	public GameObject btnClose;
	public GameObject btnAddGems;

	public TextMesh countGems;

	public Animator animWindow;

	public bool isHide;

	public AudioSource loopAudio;
	public AudioClip spinAudio;
	public AudioClip stopAudio;
	public AudioClip winAudio;
	
	public Animator hand;
	public bool isShowHand;
	
	void Start ()
	{
		// Int overload, so the result is 0..Count-1. Cell i is laid out at (i+numCell)*widthCell;
		// e.g. 5 cells, widthCell 1, numCell 2 put them at y=2..6.
		numCell=(int)UnityEngine.Random.Range(0,cells.Count);
		// Half the cell count sets the wrap threshold at ±countWidth*widthCell.
		avarageCell=cells.Count/2;
		countWidth=avarageCell;
		for(int i=0;i<cells.Count;i++){
			cells[i].transform.localPosition=new Vector2(0,i*widthCell+numCell*widthCell);
			cells[i].num=i;
		}
		if(numCell>0){
			// Same formula as in Spin; e.g. 6 cells, numCell 2, widthCell 1 gives 3.
			distance=(cells.Count-numCell-1)*widthCell;
		}
		else{
			distance=0;
		}
		
		isShowHand=true;
		
		//Прокрутка раз в день
		if (!mt.isFirstLaunch) {
			// Stores the day as slotDate, so the window opens on its own at most once per calendar
			// day, and never on first launch.
			var date = DateTime.Now.ToString ("MM/dd/yyyy");
			if (Prefs.GetString ("slotDate") != date) {
				Prefs.SetString ("slotDate", date);
				Show ();
			}
		}

		// A static request from elsewhere to show the window on the next Start; it is cleared
		// first so it fires only once.
		if (isShowAction) {
			isShowAction=false;
			Show();
		}
	}

	void Update (){
		for(int i=0;i<cells.Count;i++){
			if(ySpeed>=0){
				// A cell past the top jumps down by the reel height Count*widthCell; e.g. 6 cells,
				// width 1: a cell at 3.1 moves to about -2.9.
				if(cells[i].transform.localPosition.y>=countWidth*widthCell){
					cells[i].transform.localPosition=new Vector2(0,-widthCell*cells.Count+cells[i].transform.localPosition.y+ySpeed*Time.deltaTime);
				}
				else{
					cells[i].transform.localPosition=new Vector2(0,cells[i].transform.localPosition.y+ySpeed*Time.deltaTime);
				}
			}
			else{
				if(cells[i].transform.localPosition.y<-countWidth*widthCell){
					cells[i].transform.localPosition=new Vector2(0,widthCell*cells.Count+cells[i].transform.localPosition.y+ySpeed*Time.deltaTime);
				}
				else{
					cells[i].transform.localPosition=new Vector2(0,cells[i].transform.localPosition.y+ySpeed*Time.deltaTime);
				}
			}

			// Height is 1 within one world unit of center and falls to 0 at two units; the clamps
			// below keep it within 0..1.
			cells[i].transform.localScale=new Vector2(1,Mathf.Lerp (1,0,Vector2.Distance(center.position,cells[i].transform.position)-1));
			if(cells[i].transform.localScale.y<0){
				cells[i].transform.localScale=new Vector2(1,0);
			}
			if(cells[i].transform.localScale.y>1){
				cells[i].transform.localScale=new Vector2(1,1);
			}
		}
		for(int i=0;i<cells.Count;i++){
			// numCell follows the cell closest to center among those nearer than one cell width.
			if(Vector2.Distance(center.position,cells[i].transform.position)<widthCell 
			   && Vector2.Distance(center.position,cells[i].transform.position)<Vector2.Distance(center.position,cells[numCell].transform.position)){
				numCell=i;
				if(oldNum!=numCell){
					oldNum=numCell;
				}
			}
		}
		// Accumulated scroll, which makes up the progress measure distance/getDistance.
		distance+=ySpeed*Time.deltaTime;

		if (start) {
			// The loop sound drops in pitch as the spin nears its end.
			loopAudio.pitch = 1 - (distance / getDistance);

			if (!stoped) {
				float t = distance / getDistance;
				// Speed is 12 times the curve at progress t; once t reaches 1, the reel halts and
				// the settling phase begins.
				ySpeed = 12 * curve.Evaluate (t);
				if (t >= 1) {
					stoped = true;
					ySpeed = 0;
					lerpCell = true;
				}
			}
		
			if (lerpCell) {
				// Settling accelerates by 0.2 per second toward bringing the selected cell to y=0;
				// within ±0.01 it stops, and clearing start means GetBonus runs once.
				if(cells[selectedNumCell].transform.localPosition.y<0){
					ySpeed+=0.2f*Time.deltaTime;
				}
				if(cells[selectedNumCell].transform.localPosition.y>0){
					ySpeed-=0.2f*Time.deltaTime;
				}
				if(cells[selectedNumCell].transform.localPosition.y<=0.01f){
				if(cells[selectedNumCell].transform.localPosition.y>=-0.01f){
						ySpeed=0;
						if(start){
							if(mt.sound){
								loopAudio.Stop ();
							}
							GetBonus(selectedNumCell);
						}
						start=false;
					}
				}
			}

		}

		// RaycastAll checks every collider under the pointer, not just the first.
		if (Input.GetMouseButtonDown (0)) {
			RaycastHit2D[] hit_all = Physics2D.RaycastAll (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector3.forward);
			
			foreach (RaycastHit2D hit in hit_all) {
				if (hit.collider != null) {
					if (hit.collider.gameObject == spinBall.gameObject) { //крутануть
						if (!start && !isHide) {
							// A spin costs one gem; with none, error animations play and the store
							// opens after one second.
							if (mt.gems > 0) {
								Spin();

								mt.RemoveGems(1);
							} else {
								spinBall.SetTrigger("nogems");

								countGems.GetComponent<Animator>().SetTrigger("error");

								Invoke("OpenStore", 1f);
							}

							//Скрыть руку
							if(isShowHand){
								hand.SetTrigger("off");
								isShowHand=false;
							}
						} 
						else if(start){
							spinBall.SetTrigger("nogems");
						}
					}

					if (hit.collider.gameObject == btnClose) { //закрыть
						btnClose.GetComponent<Animator> ().SetTrigger ("push");

						Hide();
					}
					if (hit.collider.gameObject == btnAddGems) { //Пополнить кристаллы
						btnAddGems.GetComponent<Animator> ().SetTrigger ("push");

						mt.cliclLock = false;

						Invoke("OpenStore", 0.2f);
					}
				}
			}
		}

		// Spaces in the custom format are literal, so small numbers gain leading spaces that Trim
		// removes.
		countGems.text = mt.gems.ToString("# ### ##0").Trim();
	}

	//открыть магазин кристаллов
	public void OpenStore(){
		TabSystem.openTab = "InApp.Cristals";
		SceneManager.LoadScene("store_inapp");
	}
		
	public void Spin(){
		spinBall.SetTrigger ("spin");

		countGems.GetComponent<Animator>().SetTrigger("push");

		//play sound
		if (mt.sound) {
			PlaySound2DPoint.Create (spinAudio, 0.7f);
		}

		//play loop sound
		if (mt.sound) {
			loopAudio.Play ();
		}

		animIconPresent.SetTrigger ("hide");

		start = true;
		
		// Progress restarts from the cell currently at center.
		if(numCell>0){
			distance=(cells.Count-numCell-1)*widthCell;
		}
		else{
			distance=0;
		}
		
		ySpeed = 30;
		// Values up to 45 give hi, above 45 up to 85 mid, above 85 low.
		float r = UnityEngine.Random.Range (0f, 100f);
		if (r >= 0) {
			chance = slotCell.echance.hi;
		}
		if (r > 45) {
			chance = slotCell.echance.mid;
		}
		if (r > 85) {
			chance = slotCell.echance.low;
		}
		
		List<slotCell> candidates = new List<slotCell> ();
		foreach (slotCell cell in cells) {
			if (cell.chance == chance) {
				candidates.Add (cell);
			}
		}
		// Uses cell.num, which Start set equal to the list index, so it indexes cells directly.
		selectedNumCell = (candidates [UnityEngine.Random.Range (0, candidates.Count)].num);

		stoped = false;
		lerpCell = false;

		if(selectedNumCell>0){
			// One full turn plus the offset; e.g. 6 cells, width 1, selected 2 gives 6+3=9.
			getDistance=cells.Count*widthCell+(cells.Count-selectedNumCell-1)*widthCell;
		}
		else{
			// For cell 0, two full turns, one cell shorter when the reel did not start on cell 0.
			getDistance=2*cells.Count*widthCell;
			if(numCell>0){
				getDistance-=widthCell;
			}
		}

		//Скрыть руку
		if(isShowHand){
			hand.SetTrigger("off");
			isShowHand=false;
		}
	}

	void GetBonus(int idCell){
		//play sound
		if (mt.sound) {
			PlaySound2DPoint.Create (winAudio, 0.7f);
		}

		animIconPresent.SetTrigger ("show");
		
		iconPresent.icon = cells [idCell].icon;

		// Skin and position bonuses always show their text; other bonuses copy the cell's own
		// flag.
		if (cells [idCell].bonus == slotCell.ebonus.skin || 
		    cells [idCell].bonus == slotCell.ebonus.position) {
			iconPresent.showText = true;
		} 
		else {
			iconPresent.showText = cells[idCell].showText;
		}

		iconPresent.bonus = cells [idCell].bonus;
		iconPresent.count = cells [idCell].count;

		// The cell itself applies the reward after the present icon is filled.
		cells [idCell].GetBonus ();
	}

	//Скрыть менюшку
	public void Hide(){
		animWindow.SetTrigger ("hide");
		isHide = true;

		// Releases the click lock so other menus react to taps again.
		mt.cliclLock = false;
	}
	
	//Показать менюшку
	public void Show(){
		animWindow.SetTrigger ("show");
		isHide = false;

		mt.cliclLock = true;
	}

	/// <summary>
	/// Releases the lock even if the object is disabled while the window is shown.
	/// </summary>
	void OnDisable(){
		mt.cliclLock = false;
	}

}
