using UnityEngine;
using System.Collections.Generic;

// Удар. Свой удар (isKickedByServer) считается здесь: шаги Physics2D сами (autoSimulation выключен, ball триггеры
// не ловит), ключи каждого тела на каждом шаге, голы и звёзды здесь же. Удар соперника идёт обычной физикой,
// а его ключи (keys != null) повторяются установкой позиций; голы и звёзды тогда ловит ball.
public class Simulation : MonoBehaviour
{
	public static Simulation Instance;

	public bool isPlay;
	public float step = 0.02f;
	public float minVelocity = 0.1f;
	public int maxSteps = 1500;

	public int keyStep;
	public Dictionary<string, List<Key>> keys;

	bool isRecord, replay;
	List<id_stream> bodies;

	[System.Serializable]
	public class Key
	{
		public SerializableVector3 position;
		public SerializableQuaternion rotation;
		public float time;
	}

	void Awake()
	{
		Instance = this;
	}

	// kicks: id_stream.id -> импульс; keys == null: удар, иначе повторяем ключи
	public void Kick(Dictionary<string, SerializableVector3> kicks, bool isKickedByServer, Dictionary<string, List<Key>> keys)
	{
		bodies = new List<id_stream>();
		foreach (id_stream go in mt.mscript.gos)
		{
			if (go.GetComponent<Rigidbody2D>() != null)
				bodies.Add(go);
		}
		keyStep = 0;
		ball b = mt.mscript.ball.GetComponent<ball>();
		isRecord = keys == null && isKickedByServer && !b.isTutorial && !b.isLocalGame;	// туториал и мини-игра: триггеры ball
		if (keys == null)
		{
			this.keys = new Dictionary<string, List<Key>>();
			foreach (id_stream go in bodies)
			{
				this.keys[go.id] = new List<Key>();
				AddKey(go);
			}
			foreach (var k in kicks)
			{
				foreach (id_stream go in bodies)
				{
					if (go.id == k.Key)
						go.GetComponent<Rigidbody2D>().AddForce((Vector3)k.Value, ForceMode2D.Impulse);
				}
			}
		}
		else
		{
			this.keys = keys;
		}
		Physics2D.autoSimulation = !isRecord;
		replay = keys != null;
		isPlay = true;
	}

	void AddKey(id_stream go)
	{
		Key k = new Key();
		k.position = go.transform.localPosition;
		k.rotation = go.transform.localRotation;
		k.time = keyStep * step;
		keys[go.id].Add(k);
	}

	void FixedUpdate()
	{
		if (bodies == null)
			return;
		if (isPlay)
		{
			bool moving = false;
			keyStep++;
			if (!replay)
			{
				if (isRecord)
					Physics2D.Simulate(step);
				foreach (id_stream go in bodies)
				{
					if (isRecord)
						AddKey(go);
					if (go.GetComponent<Rigidbody2D>().velocity.magnitude > minVelocity)
						moving = true;
				}
				moving = moving && keyStep < maxSteps;
				if (isRecord)
					Check();
			}
			else
			{
				foreach (id_stream go in bodies)
				{
					List<Key> list;
					if (!keys.TryGetValue(go.id, out list) || list.Count == 0)
						continue;
					Key k = list[Mathf.Min(keyStep, list.Count - 1)];
					go.transform.localPosition = k.position;
					go.transform.localRotation = k.rotation;
					if (keyStep < list.Count - 1)
						moving = true;
				}
			}
			if (!moving)
				isPlay = false;
		}
		if (!isPlay)
			End();
	}

	// шайба задела ворота — гол, звезду — звезда игроку (как в ball, только для своего удара)
	void Check()
	{
		GameObject ball = mt.mscript.ball;
		foreach (Collider2D c in Physics2D.OverlapCircleAll(ball.transform.position, ball.GetComponent<CircleCollider2D>().radius))
		{
			if (c.tag == "star")
			{
				starBar.instance.PickupStar(c.gameObject);
				c.gameObject.SetActive(false);
				Destroy(c.gameObject);
			}
			if (c.tag == "vorota1" && !mt.mscript.goal)
				mt.mscript.SetGoal(mt.eplayer.player2, false, false);
			if (c.tag == "vorota2" && !mt.mscript.goal)
				mt.mscript.SetGoal(mt.eplayer.player1, false, false);
		}
	}

	void End()
	{
		foreach (id_stream go in bodies)
		{
			go.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			go.GetComponent<Rigidbody2D>().angularVelocity = 0f;
		}
		bodies = null;
		Physics2D.autoSimulation = true;

		// фишка, залетевшая в ворота, переносится на свободное место своей половины
		if (!mt.mscript.goal)
		{
			foreach (fishka f in mt.mscript.fos)
			{
				if (Mathf.Abs(f.transform.localPosition.x) > 8.17f)
					mt.mscript.SetToPosFree(f.gameObject, f.player == mt.eplayer.player1, f.player == mt.eplayer.player2);
			}
		}
	}
}
