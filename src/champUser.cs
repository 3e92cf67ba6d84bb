using UnityEngine;

// Small avatar that pops up when someone presses a championship button, gone after a few seconds.
public class champUser : MonoBehaviour
{
	public SpriteRenderer userIco;
	public float lifeTime = 3f;

	void Start()
	{
		Destroy(gameObject, lifeTime);
	}
}
