using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

// Live championship leaderboard: asks the server for the open championship's standings every few seconds and keeps a
// champLider row for each player, the top 10 in one list and the rest in the other, each moving to its place; a player
// gone from the standings has the row removed. The calendar shows the day of a 7-day championship or the time left.
public class champLobby : MonoBehaviour
{
	public List<champLider> users = new List<champLider>();
	public List<champLider> usersTop = new List<champLider>();
	public champLider row;
	public Transform top;
	public Transform rest;
	public float step = 1f;
	public float refresh = 5f;
	public CalendarChamp calendar;

	void Start()
	{
		if (mt.fox != null)
			mt.fox.OnGetScore += OnGetScore;
		InvokeRepeating("Ask", 0f, refresh);
	}

	void OnDestroy()
	{
		if (mt.fox != null)
			mt.fox.OnGetScore -= OnGetScore;
	}

	void Ask()
	{
		fox.GetScoreChamp(mt.champIDOpen);
	}

	void OnGetScore(SFSObject res)
	{
		ISFSObject time = res.GetSFSObject("time");
		if (time == null || time.GetInt("id") != mt.champIDOpen)
			return;
		if (calendar != null)
		{
			if (mt.typeGameFromStats == mt.eTypeGameFromStats.countchamp7day)
				calendar.setDay(time.GetInt("day"));
			else
				calendar.setHour(time.GetUtfString("hour"));
		}

		List<champLider> shown = new List<champLider>();
		int n = 0;
		foreach (SFSObject u in res.GetSFSArray("users"))
		{
			int pos = u.GetInt("position");
			bool isTop = pos <= 10;
			List<champLider> list = isTop ? usersTop : users;
			champLider r = list.Find(x => x.login == u.GetUtfString("login") && !x.removed);
			Vector2 place = new Vector2(0, -step * (isTop ? pos - 1 : n++));
			if (r == null)
			{
				r = Instantiate(row.gameObject, isTop ? top : rest).GetComponent<champLider>();
				r.login = u.GetUtfString("login");
				r.chmpl = this;
				r.top10 = isTop;
				r.oldPos = r.newPos = place;
				r.gameObject.SetActive(true);
				list.Add(r);
			}
			else if (r.newPos != place)
			{
				r.oldPos = r.newPos;
				r.newPos = place;
				r.newTime = Time.time + r.TimeTrans;
			}
			r.numPos = pos;
			r.scoreInt = u.GetInt("score");
			r.num.text = pos.ToString();
			r.NamePlayer.text = u.GetUtfString("name");
			r.level.text = mt.LevelOf(u.GetInt("exp"), out _).ToString();
			r.score.text = r.scoreInt.ToString();
			shown.Add(r);
		}
		foreach (champLider r in usersTop)
			if (!shown.Contains(r)) r.removed = true;
		foreach (champLider r in users)
			if (!shown.Contains(r)) r.removed = true;
	}

	public void RemoveUser(champLider user)
	{
		users.Remove(user);
	}

	public void RemoveUserTop(champLider user)
	{
		usersTop.Remove(user);
	}
}
