using UnityEngine;

// Карточка дизайна в магазине (для сортировки scroll)
public class pattern : MonoBehaviour
{
	public int sortID;
	public int coinsID;
}
