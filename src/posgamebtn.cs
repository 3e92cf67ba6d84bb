/*
 * A tap on this button opens or closes its formation panel. It reacts only while isReady is set;
 * streaming sets that only when the local player moves first. It also ignores taps while
 * mt.cliclLock is set.
 */
using UnityEngine;

// Кнопка выбора расстановки во время игры
public class posgamebtn : MonoBehaviour
{
	public bool isReady;
	public GameObject content;

	public void Hide(bool b)
	{
		// This only closes the panel and never opens it.
		if (content != null && content.activeSelf)
			content.SetActive(false);
	}

	void Update()
	{
		if (isReady && Input.GetMouseButtonDown(0) && !mt.cliclLock)
		{
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
			if (hit.collider != null && hit.collider.gameObject == gameObject && content != null)
			{
				content.SetActive(!content.activeSelf);
			}
		}
	}
}
