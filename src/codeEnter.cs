using UnityEngine;

// Окно ввода промо-кода: введённый код сверяется с кодами кнопки gift, верный код даёт подарок один раз
public class codeEnter : MonoBehaviour
{
	public TextMesh title;
	public TextMesh code;
	public GameObject ok;
	public GameObject cancel;

	public string value = string.Empty; // введённый код (его задаёт клавиатура)
	public PrizeGiftItem prize = new PrizeGiftItem(PrizeGiftItem.EType.Coins, 1000);
	TouchScreenKeyboard keyboard;

	public void SetWin()
	{
		// Set here and cleared in Close, the same way win sets and clears it.
		mt.cliclLock = true;
		keyboard = TouchScreenKeyboard.Open(value);
		if (code != null)
			code.text = value;
	}

	void Close()
	{
		mt.cliclLock = false;
		if (keyboard != null)
			keyboard.active = false;
		Destroy(gameObject);
	}

	// верный и ещё не использованный код: подарок (как у PrizeGiftSystem) в окне "Gift", иначе отказ в окне
	void Check()
	{
		gift box = FindObjectOfType<gift>();
		// Trimmed, so spaces typed around a code still match.
		string c = value.Trim();
		if (box == null || c == string.Empty || (c != box.code1 && c != box.code2 && c != box.code3) || Prefs.GetBool("code_" + c))
		{
			title.text = loc.get("wrongcode");
			return;
		}
		// The used mark is stored under "code_" + code, so each code pays out only once for this
		// player's Prefs.
		Prefs.SetBool("code_" + c, true);
		prize.GetPrize();
		// Close runs before the Gift window opens: Close clears mt.cliclLock, and the Gift's
		// SetWin sets it again for that window.
		Close();
		win w = ((GameObject)Instantiate(Resources.Load("Gift"), Vector3.zero, Quaternion.identity)).GetComponent<win>();
		w.SetWin(loc.get("getBonus"), "+" + prize.count);
	}

	void Update()
	{
		if (keyboard != null)
			value = keyboard.text;
		if (code != null)
			code.text = value;
		if (Input.GetMouseButtonDown(0))
		{
			// Only the first collider hit counts, so anything in front of ok or cancel takes the
			// click.
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
			if (hit.collider != null && hit.collider.gameObject == ok)
				Check();
			else if (hit.collider != null && hit.collider.gameObject == cancel)
				Close();
		}
	}
}
