using UnityEngine;

// Всплывающая надпись на несколько секунд
public class GameInfoPanel : MonoBehaviour
{
	public TextMesh text;

	public void Show(string info, float seconds = 2f)
	{
		if (text != null)
			text.text = info;
		gameObject.SetActive(true);
		// Cancels any pending Hide first, so a second Show keeps the panel up for its full seconds
		// instead of hiding at the first timer.
		CancelInvoke("Hide");
		Invoke("Hide", seconds);
	}

	void Hide()
	{
		gameObject.SetActive(false);
	}
}
