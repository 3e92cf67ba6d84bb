/*
 * Looks up upgrade parameters by uid in the upgrades JSON resource.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class SaveToJsonUpgrade : MonoBehaviour
{
	
	void Start ()
	{

	}

	/// <summary>
	/// Parses the whole resource on every call into a dictionary keyed by uid. Returns that entry's
	/// paramsUpgrade list, or a new empty list when the uid is absent.
	/// </summary>
	public static List<PatternUpgradeInfo.Param> GetElementByUID(string uid) {
		List<PatternUpgradeInfo.Param> patternUpgradesParams = new List<PatternUpgradeInfo.Param>();
		var script = Resources.Load<TextAsset>("upgrades");
		string json = script.ToString();

		Dictionary<string, PatternUpgradeInfo> patternsUpgradesDict = new Dictionary<string, PatternUpgradeInfo>();
		patternsUpgradesDict = JsonConvert.DeserializeObject<Dictionary<string, PatternUpgradeInfo>>(json);

		List<PatternUpgradeElement> elementsPU = new List<PatternUpgradeElement>(FindObjectsOfType<PatternUpgradeElement>());

		if (patternsUpgradesDict.ContainsKey(uid)) {
			patternUpgradesParams = patternsUpgradesDict[uid].paramsUpgrade;
		}

		return patternUpgradesParams;
	}
}
