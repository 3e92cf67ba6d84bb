/*
 * Clicked with input unlocked, it pops the last scene name pushed by button onto mt.sreturn and
 * loads it. It falls back to defaultScene when the stack is null or empty.
 */
using UnityEngine;

// Кнопка «назад»: возврат на сцену из стека mt.sreturn
public class but_return : MonoBehaviour
{
	public string defaultScene = "main_menu";

	public void open()
	{
		string scene = defaultScene;
		if (mt.sreturn != null && mt.sreturn.Count > 0)
		{
			scene = mt.sreturn[mt.sreturn.Count - 1];
			mt.sreturn.RemoveAt(mt.sreturn.Count - 1);
		}
		mt.cliclLock = false;
		Application.LoadLevel(scene);
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0) && !mt.cliclLock)
		{
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
			if (hit.collider != null && hit.collider.gameObject == gameObject)
			{
				open();
			}
		}
	}
}
