using UnityEngine;
using System;

// Модальное окно: заголовок, текст, кнопки да / нет / отмена, поле ввода
public class win : MonoBehaviour
{
	public enum eresult
	{
		ok,
		no,
		cancel
	}

	public TextMesh title;
	public TextMesh text;
	public TextMesh tYes;
	public TextMesh tNo;
	public TextMesh tCancel;
	public TextMesh input;

	public GameObject yes;
	public GameObject no;
	public GameObject cancel;

	public bool isDisableYes;
	public string value = string.Empty; // введённый текст (SetWinInput)
	TouchScreenKeyboard keyboard;

	public event Action<eresult> OnResult;
	public event Action<string> OnValue;

	public void SetWin(string title, string text, string yes = null, string no = null, string cancel = null)
	{
		SetText(this.title, title);
		SetText(this.text, text);
		SetText(tYes, yes);
		SetText(tNo, no);
		SetText(tCancel, cancel);
		// mt.cliclLock stays set until res() clears it.
		mt.cliclLock = true;
	}

	// без кнопок окна: его закрывает владелец через res()
	public void SetWin(string title, string text, bool noButtons)
	{
		SetWin(title, text);
		if (noButtons)
		{
			if (yes != null) yes.SetActive(false);
			if (no != null) no.SetActive(false);
			if (cancel != null) cancel.SetActive(false);
		}
	}

	public void SetWinInput(string title, string text, string defaultValue)
	{
		SetWin(title, text);
		value = defaultValue;
		SetText(input, defaultValue);
		keyboard = TouchScreenKeyboard.Open(defaultValue);
	}

	/// <summary>
	/// Order: unlock, close the keyboard, OnValue (ok only), OnResult, then destroy. A handler that
	/// opens another window sets the lock again after this unlock.
	/// </summary>
	public void res(eresult r)
	{
		mt.cliclLock = false;
		if (keyboard != null)
			keyboard.active = false;
		// Only ok gives OnValue; no and cancel give OnResult alone.
		if (r == eresult.ok && OnValue != null)
			OnValue(value);
		if (OnResult != null)
			OnResult(r);
		Destroy(gameObject);
	}

	void SetText(TextMesh t, string s)
	{
		// A null argument leaves the prefab's text, so buttons without a label argument keep their
		// default label.
		if (t != null && s != null)
			t.text = s;
	}

	void Update()
	{
		if (keyboard != null)
			SetText(input, value = keyboard.text);
		if (Input.GetMouseButtonDown(0))
		{
			// RaycastAll, so a collider in front of a button doesn't hide it; the first button in
			// the hit list decides.
			RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
			foreach (RaycastHit2D hit in hits)
			{
				if (hit.collider == null)
					continue;
				GameObject go = hit.collider.gameObject;
				// With isDisableYes set, a hit on yes is ignored and the loop goes on to the other
				// hits.
				if (go == yes && yes != null && !isDisableYes) { res(eresult.ok); return; }
				if (go == no && no != null) { res(eresult.no); return; }
				if (go == cancel && cancel != null) { res(eresult.cancel); return; }
			}
		}
	}
}
