using UnityEngine;
using System.Collections.Generic;

// Ручная симуляция физики и повтор ключей соперника (логика будет позже)
public class Simulation : MonoBehaviour
{
	public static Simulation Instance;

	public bool isPlay;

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

	public void Kick(Dictionary<string, SerializableVector3> kicks, bool isKickedByServer, Dictionary<string, List<Key>> keys)
	{
	}
}
