/*
 * A click with input unlocked and a scene set pushes the current scene onto mt.sreturn, creating
 * the list if needed, then loads scene so but_return can come back.
 */
using UnityEngine;

// Кнопка перехода на сцену (выключается editor_lock)
public class button : MonoBehaviour
{
	public string scene;

	void Update()
	{
		if (Input.GetMouseButtonDown(0) && !mt.cliclLock && !string.IsNullOrEmpty(scene))
		{
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
			if (hit.collider != null && hit.collider.gameObject == gameObject)
			{
				if (mt.sreturn == null)
					mt.sreturn = new System.Collections.Generic.List<string>();
				mt.sreturn.Add(Application.loadedLevelName);
				Application.LoadLevel(scene);
			}
		}
	}
}
