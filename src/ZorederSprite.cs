using UnityEngine;

// Порядок отрисовки спрайта по его высоте на поле
public class ZorederSprite : MonoBehaviour
{
	public int offset;
	public float OffsetY;

	void Update()
	{
		Renderer rend = GetComponent<Renderer>();
		if (rend != null)
			rend.sortingOrder = -(int)((transform.position.y - OffsetY) * 100f) + offset;
	}
}
