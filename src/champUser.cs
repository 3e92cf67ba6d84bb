using UnityEngine;

// Small avatar that pops up when someone presses a championship button.
public class champUser : MonoBehaviour
{
	public SpriteRenderer userIco;
}
