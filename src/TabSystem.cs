using UnityEngine;

// Вкладки магазина: openTab задаётся перед загрузкой сцены магазина
public class TabSystem : MonoBehaviour
{
	public static string openTab = "InApp.Coins";

	public GameObject[] tabs;

	void Start()
	{
		if (tabs == null || System.Array.Find(tabs, t => t != null && t.name == openTab) == null)
			return;
		foreach (GameObject tab in tabs)
		{
			if (tab != null)
				tab.SetActive(tab.name == openTab);
		}
	}
}
