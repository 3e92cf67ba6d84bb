/*
 * Queues timed actions for one game piece and applies them on a fixed 0.01 s repeat. The Add
 * methods append records to act under a lock. Calculate sorts the queue by time, then tries each
 * kind in turn: force, position and velocity snap, goal, aim arrow, teleport and end of turn. Each
 * is applied only when the shared game flags allow, and applied records are dropped while the rest
 * wait for a later pass. While any piece in mt.mscript.gos is animating, all kinds except kicks
 * wait. FixedUpdate turns the aim arrow smoothly between successive arrow updates.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class id_stream : MonoBehaviour
{
	public Rigidbody2D rig;
	public Vector3 pos;
	public string id;
	public string rid;
	public Vector3 velocity;
	public bool is_enb;
	public TextMesh deb;
	public fishka fis;

	public Vector2 endPos;
	public bool animPos;
	public float timePos;

	public float tnull;

	[Serializable]
	public class action
	{
		public string id;
		public eaction act;
		public Vector3 vector;
		public Vector3 pos;
		public float rot;
		public float time;
		public float ntime;
		public bool del;
		public mt.eplayer player;
		public int score;
		public bool isForce;
		[NonSerialized]public List<action> actions;
	}

	public enum eaction
	{
		kick,
		velocity,
		goal,
		endTurn,
		arrow,
		teleport
	}

	[SerializeField]
	public List<action> act;

	public List<action> remover;

	public action eact;

	// Интерполяция
	private float s_lastSynchronizationTime;
	/// <summary>
	/// s_syncDelay is the time between the last two applied arrow records; FixedUpdate divides
	/// elapsed time by it, so the arrow reaches its target rotation after one such interval.
	/// </summary>
	private float s_syncTime;
	private float s_syncDelay;
	private Quaternion syncStartRotation = Quaternion.identity;
	private Quaternion syncEndRotation = Quaternion.identity;
	public Vector3 syncVelocity = Vector3.zero;

	void Start ()
	{
		if (GetComponent<Rigidbody2D> ())
			rig = GetComponent<Rigidbody2D> ();

		pos = this.transform.localPosition;
		act = new List<action> ();
		remover = new List<action> ();
		eact = new action ();
		is_enb = false;

		// Calculate runs every 0.01 s regardless of frame rate, so act and remover must already
		// exist, which is why they are created above.
		InvokeRepeating ("Calculate", 0.01F, 0.01f);

		fis = GetComponent<fishka> ();
	}

	void Test ()
	{
		if (id == "player1_0") {
			Vector3 pos = new Vector3 (-7.5f, 2f, 0f);
			mt.player = mt.eplayer.player2;
			AddAction (eaction.teleport, pos, Vector3.zero, 0f);
		}
	}

	/// <summary>
	/// Records are queued only when mt.player is player2; for any other value the call does
	/// nothing. AddGoal and AddEndTurn have no such check.
	/// </summary>
	public void AddAction (eaction acti, Vector3 pos, Vector3 vel, float time, bool isForce = false)
	{
		if (mt.player == mt.eplayer.player2) {
			action a1 = new action ();
			a1.act = acti;
			a1.pos = pos;
			a1.vector = vel;
			a1.time = time;
			a1.isForce = isForce;

			lock(act)
			{
				act.Add (a1);
			}
		}
	}

	public void AddGoal (mt.eplayer player, int score, float time)
	{
		action a1 = new action ();
		a1.act = eaction.goal;
		a1.player = player;
		a1.score = score;
		a1.time = time;

		lock(act)
		{
			act.Add (a1);
		}
	}

	public void AddEndTurn (float time, bool isForce)
	{
		action a1 = new action ();
		a1.act = eaction.endTurn;
		a1.isForce = isForce;
		a1.time = time;
		lock(act)
		{
			act.Add (a1);
		}
	}

	/// <summary>
	/// The list carries end-of-turn positions; Calculate matches each entry's id against a piece's
	/// rid.
	/// </summary>
	public void AddEndTurn (float time, bool isForce, List<action> actions)
	{
		action a1 = new action ();
		a1.act = eaction.endTurn;
		a1.isForce = isForce;
		a1.actions = actions;
		a1.time = time;
		lock(act)
		{
			act.Add (a1);
		}
	}

	public void ClearAction ()
	{
		eact.vector = Vector3.zero;
		eact.time = 0f;
		eact.ntime = 0f;
	}

	public void ClearActions ()
	{
		lock(act)
		{
			act.Clear ();
		}
	}

	public void Calculate ()
	{
		lock(act)
		{
			// After sorting, records are tried in ascending time; List.Sort is unstable, so equal
			// times keep no set order.
			act.Sort (Sort);
		}

		bool findAnimCheck = false;
		// One animating piece anywhere holds back velocity, goal, arrow and end-turn records on
		// every piece.
		if (mt.mscript != null) {
			foreach (id_stream g in mt.mscript.gos) {
				if (g != null)
				if (g.fis != null)
				if (g.fis.isAnimCheck)
					findAnimCheck = true;
			}
		}

		// Applied records go into remover and are deleted after the loop, because removing from
		// act inside foreach would throw.
		foreach (action g in act)
		{
			if (g.act == eaction.kick)
			{
				// Kicks are applied at once with no flag checks.
				GetComponent<Rigidbody2D> ().AddForce ((Vector2)g.vector);
				remover.Add (g);
			}

			if (g.act == eaction.velocity)
			{
				// A velocity record applies when mt.motion is set or it is forced, in both cases
				// only while mt.findVel is false.
				if ((mt.motion && !mt.findVel) || (g.isForce && !mt.findVel))
				{
						if (!findAnimCheck)
						{
							print ("ПОЗИЦИЯ");
							this.transform.localPosition = g.pos;
							this.GetComponent<Rigidbody2D> ().velocity = (Vector2)g.vector;

							remover.Add (g);
						}
				}
			}

			if (g.act == eaction.goal)
			{
				if (!findAnimCheck)
				{
					print ("ГОЛ");
					if (g.player == mt.eplayer.player1)
					{
						mt.mscript.SetGoal (mt.eplayer.player2, false, true);
					}
					if (g.player == mt.eplayer.player2)
					{
						mt.mscript.SetGoal (mt.eplayer.player1, false, true);
					}
					remover.Add (g);
				}
			}

			if (g.act == eaction.arrow)
			{
				if (!findAnimCheck)
				{
					if (!mt.kick)
					{
						if (!fis.arrow.activeSelf)
						{
							fis.arrow.transform.localScale = g.pos;
							fis.arrow.transform.rotation = Quaternion.Euler (0, 0, g.vector.x);
						}
						fis.arrow.SetActive (true);
						// pos.y holds the force negated: pos.y = -0.8 gives force 0.8, scale (1.9,
						// -0.8, z) and gradient colour at 0.8. Forces under 0.3 hide the arrow.
						float force = g.pos.y / -1;
						fis.arrow.transform.localScale = new Vector3 (1.7f + force / 4, force * -1, fis.arrow.transform.localScale.z);
						fis.arrow.GetComponent<SpriteRenderer> ().color = fis.gcs.Evaluate (g.pos.y * -1);
						if (g.pos.y * -1 < 0.3f)
							fis.arrow.SetActive (false);

						s_syncTime = 0f;
						s_syncDelay = Time.time - s_lastSynchronizationTime;
						s_lastSynchronizationTime = Time.time;

						syncEndRotation = Quaternion.Euler (0, 0, g.vector.x);
						// The lerp starts from the arrow's current rotation, which was only
						// snapped to the new angle if the arrow was hidden.
						syncStartRotation = fis.arrow.transform.rotation;
					}
				}
				// Arrow records are removed even when skipped, so each is tried once.
				remover.Add (g);
			}

			if (g.act == eaction.teleport)
			{
				if ((mt.motion && !mt.findVel) && !Simulation.Instance.isPlay && !fis.isAnimCheck)
				{
					Simulation.Instance.isPlay = false;
					fis.isAnimCheck = true;

					// This mirrors g.pos through the parent's position: parent at (1,0) and g.pos
					// (3,2) give (-1,-2).
					fis.newPos = (g.pos * -1) + transform.parent.position * 2;
					mt.mscript.teleportPositions.Add (fis.newPos);

					fis.GetComponent<Animator> ().SetTrigger ("on");
					print ("Teleport: " + g.pos);

					remover.Add (g);
				}
			}

			if (g.act == eaction.endTurn)
			{
				// A forced end of turn bypasses the motion checks but still waits for animations.
				if ((mt.motion && !mt.findVel && !Simulation.Instance.isPlay) || g.isForce)
				{
					if (!findAnimCheck)
					{
						print ("Конец хода. Объект - " + id);
						if (g.actions != null)
						{
							foreach (action turnAct in g.actions)
							{
								foreach (id_stream cl in mt.mscript.gos)
								{
									// Every piece whose rid equals the entry id is moved to the
									// saved position.
									if (cl.rid == turnAct.id)
									{
										cl.transform.localPosition = turnAct.pos;
										cl.rig.transform.localPosition = turnAct.pos;
									}
								}
							}
						}
						mt.endTurn = true;
						mt.mscript.Turn ();
						remover.Add (g);
					}
				}
			}
		}

		foreach (action r in remover)
		{
			act.Remove (r);
		}
		remover.Clear ();
	}

	int Sort (action a, action b)
	{
		return a.time.CompareTo (b.time);
	}

	void FixedUpdate ()
	{
		if (mt.player == mt.eplayer.player2)
		{
			if (fis != null)
			{
				s_syncTime += Time.fixedDeltaTime;
				// Quaternion.Lerp clamps its factor, so once s_syncTime passes s_syncDelay the
				// arrow holds the end rotation.
				fis.arrow.transform.rotation = Quaternion.Lerp (syncStartRotation, syncEndRotation, s_syncTime / s_syncDelay);
			}
		}
	}

	public void ResetPosition ()
	{
		// Stops the body and returns it to the local position captured in Start.
		GetComponent<Rigidbody2D> ().velocity = Vector3.zero;
		this.transform.localPosition = pos;
	}

	void OnCollisionEnter2D (Collision2D obj)
	{
	}

	public void SetBallPos ()
	{
	}

	public void AnimPos ()
	{
		float t = timePos - Time.time;

		// If timePos is set 0.45 s ahead, t / 0.45 falls from 1 to 0, moving the piece from endPos
		// to pos; Vector2.Lerp clamps past either end.
		transform.localPosition = Vector2.Lerp(pos, endPos, t / 0.45f);

		if (Time.time > timePos) {
			animPos = false;
		}
	}


	void Update ()
	{
		if (deb != null)
			deb.text = "X: " + rig.transform.position.x + " Y: " + rig.transform.position.y;

		if (animPos)
			AnimPos ();
	}
}
