// Stand-in for SmartFoxServer 2X's SFSObject (typed key/value bag with a JSON form), written from the game's callers (not the vendor's code).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sfs2X.Util;

namespace Sfs2X.Entities.Data
{
    /// <summary>Keys map to SFSDataWrapper (type code + value). Typed getters return the default value for a missing key
    /// and convert between number types, so a value read back from JSON (FLOAT → DOUBLE) still reads as a float.</summary>
    public class SFSObject : ISFSObject
    {
        readonly Dictionary<string, SFSDataWrapper> data = new Dictionary<string, SFSDataWrapper>();

        /// <summary>Parses ToJson() output (or any JSON object) back into an SFSObject.</summary>
        public static ISFSObject NewFromJsonData(string js)
        {
            if (!(SFSValues.Parse(js) is JObject j)) throw new ArgumentException("JSON text is not an object: " + js);
            return SFSValues.ObjectFromToken(j);
        }

        object Value(string key) => data.TryGetValue(key, out var w) ? w.Data : null;

        public SFSDataWrapper GetData(string key) => data.TryGetValue(key, out var w) ? w : null;
        public string[] GetKeys() => data.Keys.ToArray();
        public string ToJson() => SFSValues.ObjectToToken(this).ToString(Formatting.None);
        public override string ToString() => "[SFSObject, size: " + data.Count + "] " + ToJson();

        public bool GetBool(string key) => SFSValues.ToBool(Value(key));
        public int GetInt(string key) => SFSValues.ToInt(Value(key));
        public float GetFloat(string key) => SFSValues.ToFloat(Value(key));
        public string GetUtfString(string key) => SFSValues.ToStr(Value(key));
        public ByteArray GetByteArray(string key) => SFSValues.ToByteArray(Value(key));
        public int[] GetIntArray(string key) => SFSValues.ToArray(Value(key), SFSValues.ToInt);
        public float[] GetFloatArray(string key) => SFSValues.ToArray(Value(key), SFSValues.ToFloat);
        public string[] GetUtfStringArray(string key) => SFSValues.ToArray(Value(key), SFSValues.ToStr);
        public ISFSArray GetSFSArray(string key) => Value(key) as ISFSArray;
        public ISFSObject GetSFSObject(string key) => Value(key) as ISFSObject;

        public void Put(string key, SFSDataWrapper val) => data[key] = val;
        void Put(string key, SFSDataType type, object val) => data[key] = new SFSDataWrapper(type, val);

        public void PutBool(string key, bool val) => Put(key, SFSDataType.BOOL, val);
        public void PutInt(string key, int val) => Put(key, SFSDataType.INT, val);
        public void PutFloat(string key, float val) => Put(key, SFSDataType.FLOAT, val);
        public void PutUtfString(string key, string val) => Put(key, SFSDataType.UTF_STRING, val);
        public void PutByteArray(string key, ByteArray val) => Put(key, SFSDataType.BYTE_ARRAY, val);
        public void PutIntArray(string key, int[] val) => Put(key, SFSDataType.INT_ARRAY, val);
        public void PutFloatArray(string key, float[] val) => Put(key, SFSDataType.FLOAT_ARRAY, val);
        public void PutUtfStringArray(string key, string[] val) => Put(key, SFSDataType.UTF_STRING_ARRAY, val);
        public void PutSFSArray(string key, ISFSArray val) => Put(key, SFSDataType.SFS_ARRAY, val);
        public void PutSFSObject(string key, ISFSObject val) => Put(key, SFSDataType.SFS_OBJECT, val);
    }
}
