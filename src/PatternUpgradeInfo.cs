using System;
using System.Collections.Generic;

// Улучшения дизайна (сила, точность, время); читается из Resources/upgrades
[Serializable]
public class PatternUpgradeInfo
{
	[Serializable]
	public class Param
	{
		public enum etype
		{
			Force,
			Accuracy,
			Time
		}

		public etype type;
		public int min;
		public int max;
		public int cur;
	}

	public List<Param> paramsUpgrade = new List<Param>();

	[NonSerialized]
	public bool isOpenDialog;
	[NonSerialized]
	public string patternUid = string.Empty;

	public void Init(string patternUid)
	{
		this.patternUid = patternUid;
	}

	// значения карточки в игру: Prefs "ForceCard", "AccuracyCard", "TimeCard"
	public void UpdateState()
	{
		foreach (Param p in paramsUpgrade)
		{
			Prefs.SetInt(p.type + "Card", p.cur);
		}
	}

	// карточка снова показывает значения дизайна (из upgrades, как UpgradeWindow.Show)
	public void Update()
	{
		foreach (Param saved in SaveToJsonUpgrade.GetElementByUID(UnityEngine.PlayerPrefs.GetString("active_pattern")))
		{
			foreach (Param p in paramsUpgrade)
			{
				if (p.type == saved.type)
				{
					p.min = saved.min;
					p.max = saved.max;
					p.cur = saved.cur;
				}
			}
		}
	}
}
