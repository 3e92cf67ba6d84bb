using UnityEngine;
using System.Collections.Generic;

// Карточка улучшений дизайна
public class PatternUpgradeElement : MonoBehaviour
{
	public PatternUpgradeInfo info = new PatternUpgradeInfo
	{
		paramsUpgrade = new List<PatternUpgradeInfo.Param>
		{
			new PatternUpgradeInfo.Param { type = PatternUpgradeInfo.Param.etype.Force },
			new PatternUpgradeInfo.Param { type = PatternUpgradeInfo.Param.etype.Accuracy },
			new PatternUpgradeInfo.Param { type = PatternUpgradeInfo.Param.etype.Time }
		}
	};
}
