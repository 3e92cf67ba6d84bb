/*
 * Lays out seven day markers as a calendar strip, or hides them and shows a time label instead.
 * setDay and setHour switch between the two modes by toggling the same objects, so each call
 * undoes the other's visibility changes. The days list must hold at least seven entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class CalendarChamp : MonoBehaviour {

	public float minWidth;
	public float maxWidth;
	public List<dayCalendar> days;
	public TextMesh timeTip;

	// Use this for initialization
	void Start () {
	
	}

	public void setDay(int day){
		if(timeTip.gameObject.activeSelf){
			timeTip.gameObject.SetActive(false);
		}

		// Centres the strip. Example: with minWidth 1 and maxWidth 4, startPos is -(6+2)/2 = -4.
		// With day 3, i=2 sits at -4+2+1 = -1 and i=3 sits at -4+3+2 = 1.
		float startPos = -(minWidth * 6 + maxWidth / 2) / 2;

		for(int i = 0;i < 7;i++){
			if(!days[i].gameObject.activeSelf){
				days[i].gameObject.SetActive(true);
			}
			if(i + 1 < day){
				days[i].transform.localPosition = new Vector2(startPos + i * minWidth,0);
			}
			if(i + 1 == day){
				days[i].transform.localPosition = new Vector2(startPos + i * minWidth + maxWidth / 4,0);
			}
			if(i + 1 > day){
				days[i].transform.localPosition = new Vector2(startPos + i * minWidth + maxWidth / 2,0);
			}

			// The current day gets SetMax and every other day gets SetMin, which also receives the
			// current day.
			if(i + 1 != day){
				days[i].SetMin(i + 1,day);
			}else{
				days[i].SetMax(i + 1);
			}
		}
	}



	public void setHour(string time){
		if(!timeTip.gameObject.activeSelf){
			timeTip.gameObject.SetActive(true);
		}

		foreach(dayCalendar d in days){
			if(d.gameObject.activeSelf){
				d.gameObject.SetActive(false);
			}
		}

		timeTip.text = time;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
