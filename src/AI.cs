using UnityEngine;

// Соперник-компьютер: играет за player2, пока компонент включён (логика будет позже)
public class AI : MonoBehaviour
{
}
