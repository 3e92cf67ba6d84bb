/*
 * Mirrors Vector3 as a serializable struct of three floats, and its implicit conversions copy x, y
 * and z each way so either type can be used where the other is expected.
 */
using UnityEngine;

[System.Serializable]
public struct SerializableVector3
{
	public float x;
	public float y;
	public float z;

	public SerializableVector3(float X, float Y, float Z)
	{
		x = X;
		y = Y;
		z = Z;
	}

	public override string ToString()
	{
		return string.Format("[{0}, {1}, {2}]", x, y, z);
	}

	public static implicit operator Vector3(SerializableVector3 Value)
	{
		return new Vector3(Value.x, Value.y, Value.z);
	}
	public static implicit operator SerializableVector3(Vector3 Value)
	{
		return new SerializableVector3(Value.x, Value.y, Value.z);
	}
}
