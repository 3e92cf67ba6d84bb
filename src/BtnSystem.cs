/*
 * A tappable sprite that raises OnPress. Each frame, while isActive, a mouse press is ray-cast,
 * and OnPress fires at most once if any hit is this object. SetActiveBtn and SetDisableBtn also
 * tint the sprite.
 */
using UnityEngine;
using System;

// Кнопка: по нажатию вызывает OnPress; может быть выключена
public class BtnSystem : MonoBehaviour
{
	public event Action OnPress;

	public bool isActive = true;
	public SpriteRenderer sprite;
	public Color32 activeColor = new Color32(255, 255, 255, 255);
	public Color32 disableColor = new Color32(128, 128, 128, 255);

	public void SetActiveBtn()
	{
		isActive = true;
		if (sprite != null) sprite.color = activeColor;
	}

	public void SetDisableBtn()
	{
		isActive = false;
		if (sprite != null) sprite.color = disableColor;
	}

	// mt.cliclLock не проверяется: кнопка закрытия UpgradeWindow работает при заблокированном вводе
	void Update()
	{
		if (isActive && Input.GetMouseButtonDown(0))
		{
			// RaycastAll lets the press count even when another collider is hit before this one.
			RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
			foreach (RaycastHit2D hit in hits)
			{
				if (hit.collider != null && hit.collider.gameObject == gameObject)
				{
					if (OnPress != null)
						OnPress();
					return;
				}
			}
		}
	}
}
