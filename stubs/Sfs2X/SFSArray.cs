// Stand-in for SmartFoxServer 2X's SFSArray (typed list with a JSON form), written from the game's callers (not the vendor's code).
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sfs2X.Util;

namespace Sfs2X.Entities.Data
{
    /// <summary>A list of SFSDataWrapper. foreach yields the unwrapped values, so
    /// <c>foreach (SFSObject u in obj.GetSFSArray("users"))</c> works. Typed getters convert like SFSObject's.</summary>
    public class SFSArray : ISFSArray
    {
        readonly List<SFSDataWrapper> data = new List<SFSDataWrapper>();

        public static SFSArray NewInstance() => new SFSArray();

        public static SFSArray NewFromJsonData(string js)
        {
            if (!(SFSValues.Parse(js) is JArray j)) throw new ArgumentException("JSON text is not an array: " + js);
            return SFSValues.ArrayFromToken(j);
        }

        object Value(int index) => data[index].Data;

        public bool Contains(object obj)
        {
            foreach (var w in data) if (Equals(w.Data, obj)) return true;
            return false;
        }

        public object GetElementAt(int index) => Value(index);
        public SFSDataWrapper GetWrappedElementAt(int index) => data[index];
        public object RemoveElementAt(int index) { var d = Value(index); data.RemoveAt(index); return d; }
        public bool IsNull(int index) => index >= data.Count || Value(index) == null;
        public int Size() => data.Count;
        public string ToJson() => SFSValues.ArrayToToken(this).ToString(Formatting.None);
        public override string ToString() => "[SFSArray, size: " + data.Count + "] " + ToJson();

        public IEnumerator GetEnumerator()
        {
            foreach (var w in data) yield return w.Data;
        }

        public void Add(SFSDataWrapper val) => data.Add(val);
        void Add(SFSDataType type, object val) => data.Add(new SFSDataWrapper(type, val));

        public void AddNull() => Add(SFSDataType.NULL, null);
        public void AddBool(bool val) => Add(SFSDataType.BOOL, val);
        public void AddByte(byte val) => Add(SFSDataType.BYTE, val);
        public void AddShort(short val) => Add(SFSDataType.SHORT, val);
        public void AddInt(int val) => Add(SFSDataType.INT, val);
        public void AddLong(long val) => Add(SFSDataType.LONG, val);
        public void AddFloat(float val) => Add(SFSDataType.FLOAT, val);
        public void AddDouble(double val) => Add(SFSDataType.DOUBLE, val);
        public void AddUtfString(string val) => Add(SFSDataType.UTF_STRING, val);
        public void AddText(string val) => Add(SFSDataType.TEXT, val);
        public void AddBoolArray(bool[] val) => Add(SFSDataType.BOOL_ARRAY, val);
        public void AddByteArray(ByteArray val) => Add(SFSDataType.BYTE_ARRAY, val);
        public void AddShortArray(short[] val) => Add(SFSDataType.SHORT_ARRAY, val);
        public void AddIntArray(int[] val) => Add(SFSDataType.INT_ARRAY, val);
        public void AddLongArray(long[] val) => Add(SFSDataType.LONG_ARRAY, val);
        public void AddFloatArray(float[] val) => Add(SFSDataType.FLOAT_ARRAY, val);
        public void AddDoubleArray(double[] val) => Add(SFSDataType.DOUBLE_ARRAY, val);
        public void AddUtfStringArray(string[] val) => Add(SFSDataType.UTF_STRING_ARRAY, val);
        public void AddSFSArray(ISFSArray val) => Add(SFSDataType.SFS_ARRAY, val);
        public void AddSFSObject(ISFSObject val) => Add(SFSDataType.SFS_OBJECT, val);

        public bool GetBool(int index) => SFSValues.ToBool(Value(index));
        public byte GetByte(int index) => SFSValues.ToByte(Value(index));
        public short GetShort(int index) => SFSValues.ToShort(Value(index));
        public int GetInt(int index) => SFSValues.ToInt(Value(index));
        public long GetLong(int index) => SFSValues.ToLong(Value(index));
        public float GetFloat(int index) => SFSValues.ToFloat(Value(index));
        public double GetDouble(int index) => SFSValues.ToDouble(Value(index));
        public string GetUtfString(int index) => SFSValues.ToStr(Value(index));
        public string GetText(int index) => SFSValues.ToStr(Value(index));
        public bool[] GetBoolArray(int index) => SFSValues.ToArray(Value(index), SFSValues.ToBool);
        public ByteArray GetByteArray(int index) => SFSValues.ToByteArray(Value(index));
        public short[] GetShortArray(int index) => SFSValues.ToArray(Value(index), SFSValues.ToShort);
        public int[] GetIntArray(int index) => SFSValues.ToArray(Value(index), SFSValues.ToInt);
        public long[] GetLongArray(int index) => SFSValues.ToArray(Value(index), SFSValues.ToLong);
        public float[] GetFloatArray(int index) => SFSValues.ToArray(Value(index), SFSValues.ToFloat);
        public double[] GetDoubleArray(int index) => SFSValues.ToArray(Value(index), SFSValues.ToDouble);
        public string[] GetUtfStringArray(int index) => SFSValues.ToArray(Value(index), SFSValues.ToStr);
        public ISFSArray GetSFSArray(int index) => Value(index) as ISFSArray;
        public ISFSObject GetSFSObject(int index) => Value(index) as ISFSObject;
    }
}
