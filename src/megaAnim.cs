/*
 * Animates a sprite in two phases. After each enable it blends its gradient sample from position 1
 * toward the current scale. It then keeps shrinking its scale, wrapping back near 1 at zero,
 * accelerating up to maxSpeed and tinting from the gradient by scale.
 */
using UnityEngine;

public class megaAnim : MonoBehaviour
{

	public float startOffset;
	float scale;
	public float speed = 1f;
	public Gradient color;

	SpriteRenderer sp;
	public float booster;
	float normalSpeed;

	public float awake;
	public float maxSpeed = 2f;
	public  bool isEnab;

	void  Awake ()
	{
		// normalSpeed is captured once so OnEnable can undo the acceleration.
		normalSpeed = speed;
		sp = GetComponent<SpriteRenderer> ();
	}

	void Start ()
	{
		scale = startOffset;
		transform.localScale = new Vector3 (scale, scale, 1f);
		isEnab = true;

		sp.color = new Color32 (255, 255, 255, 0);
	}

	void OnEnable ()
	{

		awake = 0f;
		speed = normalSpeed;
		isEnab = true;

		sp.color = new Color32 (255, 255, 255, 0);
	}

	// Update is called once per frame
	void Update ()
	{
		// awake rises by 3 per second, so the blend phase lasts about a third of a second.
		awake += 3f * Time.deltaTime;
		if (awake >= 1f)
		{
			awake = 1f;
			isEnab = false;
		}

		float getColor = scale;

		if (isEnab == false)
		{
			// booster is added once per frame until speed is clamped at maxSpeed.
			speed += booster;
			if (speed > maxSpeed)
			{
				speed = maxSpeed;
			}
			scale -= speed * Time.deltaTime;
			if (scale <= 0f)
			{
				// The overshoot is kept when wrapping: a scale of -0.02 becomes 0.98.
				scale = 1f + scale;
			}

			getColor = scale;

			transform.localScale = new Vector3 (scale, scale, 1f);			
			sp.color = color.Evaluate (getColor);
		} else
		{
			// Only x is used. At awake 0 the gradient is sampled at 1 and at awake 1 at the
			// current scale, so the loop phase starts with no color jump.
			float awk = Vector2.Lerp (new Vector2 (1f, 0f), new Vector2 (getColor, 0f), awake).x;
			sp.color = color.Evaluate (awk);
		}
	}
}
