/*
 * A design upgrade card whose info starts with Force, Accuracy and Time parameters, all at zero. A
 * click hands this card to UpgradeWindow.Instance.Show.
 */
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

	// нажатие на карточку открывает окно улучшений с этой карточкой
	void Update()
	{
		// With no UpgradeWindow instance, or with input locked, the click is simply ignored.
		if (Input.GetMouseButtonDown(0) && !mt.cliclLock && UpgradeWindow.Instance != null)
		{
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
			if (hit.collider != null && hit.collider.gameObject == gameObject)
				UpgradeWindow.Instance.Show(this);
		}
	}
}
