using UnityEngine;

// Окно ввода промо-кода
public class codeEnter : MonoBehaviour
{
	public TextMesh title;
	public TextMesh code;
	public GameObject ok;
	public GameObject cancel;

	public string value = string.Empty;

	public void SetWin()
	{
		mt.cliclLock = true;
		if (code != null)
			code.text = value;
	}

	void Close()
	{
		mt.cliclLock = false;
		Destroy(gameObject);
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
			if (hit.collider != null && (hit.collider.gameObject == ok || hit.collider.gameObject == cancel))
			{
				Close();
			}
		}
	}
}
