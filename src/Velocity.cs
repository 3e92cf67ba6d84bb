using UnityEngine;

// Скорость по изменению позиции за кадр (Rigidbody2D.velocity при повторе не верна)
public class Velocity : MonoBehaviour
{
	Vector3 lastPos;
	Vector3 velocity;

	void Start()
	{
		lastPos = transform.position;
	}

	void Update()
	{
		if (Time.deltaTime > 0f)
			velocity = (transform.position - lastPos) / Time.deltaTime;
		lastPos = transform.position;
	}

	public Vector3 GetVelocity()
	{
		return velocity;
	}

	public Vector3 GetVelocityABS()
	{
		return new Vector3(Mathf.Abs(velocity.x), Mathf.Abs(velocity.y), Mathf.Abs(velocity.z));
	}
}
