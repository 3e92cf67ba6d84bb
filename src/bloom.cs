using UnityEngine;

// Свечение премиум-скинов (включается manager_skin)
public class bloom : MonoBehaviour
{
}
