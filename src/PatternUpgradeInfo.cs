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

	public void Update()
	{
	}
}
