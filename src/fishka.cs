/*
 * A game piece: it shows its selection circle and aim arrow, turns a drag into a kick, and moves
 * itself to a new spot after a delay. SetKick works out the impulse from the pull length, the
 * owner's card and the kick-button states, then passes it to mt.mscript.Kick keyed by the piece's
 * id_stream id. Update hides the circle once it is no longer this side's turn or something is
 * moving. Update also runs the move: once isAnimCheck is set, it waits teleportTime, puts the
 * piece at newPos and drops that spot from the main script's teleportPositions.
 */
using UnityEngine;
using System.Collections.Generic;

// Игровая фишка: выбор, стрелка прицела, удар, перенос на свободное место (вместо анимации "on")
public class fishka : MonoBehaviour
{
	public mt.eplayer player;

	public GameObject arrow;
	public GameObject circle;
	public Sprite hintCircle;
	public Sprite noramlCircle;
	public Gradient gcs;

	public bool inIsAnim;
	public bool isAnimCheck;
	public bool isMotion;
	public bool selected;
	public Vector3 newPos;

	public float minDist = 0.3f;	// короче — удара нет
	public float maxDist = 2f;		// как ControlManager.maxDistance
	public float power = 12f;		// импульс при полной оттяжке
	public float spread = 4f;		// разброс в градусах при точности 0
	public float superForce = 1.5f;	// ForceKickBtn
	public float teleportTime = 0.5f;

	float timeTeleport;

	public void SetActive()
	{
		selected = true;
	}

	public void DisableSelect()
	{
		selected = false;
		arrow.SetActive(false);
	}

	// свои фишки на своём ходу: круг выбора (с подсказкой — круг подсказки)
	public void UpdateControl()
	{
		circle.SetActive(true);
		if (!mt.isHint && noramlCircle != null)
			circle.GetComponent<SpriteRenderer>().sprite = noramlCircle;
	}

	public void SetArrow(float dist, float angle)
	{
		arrow.SetActive(dist >= minDist);
		arrow.transform.rotation = Quaternion.Euler(0, 0, angle);
		// The arrow's length follows the pull; its y scale is negated. For example, dist 1 gives a
		// scale of (1.95, -1); dist 2 gives (2.2, -2).
		arrow.transform.localScale = new Vector3(1.7f + dist / 4, -dist, arrow.transform.localScale.z);
		arrow.GetComponent<SpriteRenderer>().color = gcs.Evaluate(dist);
	}

	public void UpdateSelected(float dist, float angle)
	{
		selected = true;
	}

	// dist — оттяжка, angle — направление удара (0 = +Y, по часовой)
	public bool SetKick(float dist, float angle)
	{
		// A pull shorter than minDist changes nothing and returns false, so the caller can keep
		// the turn.
		if (dist < minDist)
			return false;

		mt.User user = player == mt.eplayer.player2 ? mt.user2 : mt.user1;
		if (KickButtons.Instance != null && KickButtons.Instance.isBack && SpecialForces.IsBack())
			angle += 180f;
		// Better accuracy narrows the random spread. With spread 4, accuracy 0 gives up to ±4°,
		// and accuracy 5 gives ±2°.
		angle += Random.Range(-1f, 1f) * spread / (1f + user.accuracy / 5f);

		// The pull is capped at maxDist. For example, dist 1 with maxDist 2, power 12 and card
		// force 50 gives 0.5*12*1.5 = 9, or 13.5 with the super kick; any dist of 2 or more gives
		// the full 12 before the bonuses.
		float force = Mathf.Min(dist, maxDist) / maxDist * power * (1f + user.force / 100f);
		if (ForceKickBtn.Instance != null && ForceKickBtn.Instance.isForce && SpecialForces.IsSuper())
			force *= superForce;

		Vector2 v = mt.Angle2Vector(angle, 0) * force;
		Dictionary<string, SerializableVector3> kicks = new Dictionary<string, SerializableVector3>();
		kicks.Add(GetComponent<id_stream>().id, new Vector3(v.x, v.y, 0f));

		selected = false;
		isMotion = true;
		arrow.SetActive(false);
		mt.isHint = false;
		mt.mscript.Kick(kicks);
		return true;
	}

	void Update()
	{
		if (circle.activeSelf && (mt.player != player || mt.kick || mt.findVel))
			circle.SetActive(false);

		// The first frame with isAnimCheck starts the timer only once; inIsAnim keeps it from
		// being restarted.
		if (isAnimCheck && !inIsAnim)
		{
			inIsAnim = true;
			timeTeleport = Time.time + teleportTime;
		}
		if (inIsAnim && Time.time >= timeTeleport)
		{
			transform.localPosition = newPos;
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			mt.mscript.teleportPositions.Remove(newPos);
			inIsAnim = false;
			isAnimCheck = false;
		}
	}
}
