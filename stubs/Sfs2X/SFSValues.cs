// Helper for the SmartFoxServer 2X data stand-ins (typed reads and the JSON form), written from the game's callers (not the vendor's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sfs2X.Util;

namespace Sfs2X.Entities.Data
{
    /// <summary>Reads stored values leniently (a JSON round trip turns FLOAT into DOUBLE, INT arrays into SFS_ARRAY, ...)
    /// and converts between SFSDataWrapper trees and Newtonsoft JTokens.</summary>
    internal static class SFSValues
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static bool ToBool(object v)
        {
            if (v == null) return false;
            if (v is bool b) return b;
            if (v is string s) return bool.TryParse(s, out var r) ? r : s == "1";
            return Convert.ToDouble(v, Inv) != 0;
        }

        public static byte ToByte(object v) => v == null ? (byte)0 : v is sbyte sb ? unchecked((byte)sb) : Convert.ToByte(v, Inv);
        public static int ToInt(object v) => v == null ? 0 : Convert.ToInt32(v, Inv);
        public static float ToFloat(object v) => v == null ? 0f : Convert.ToSingle(v, Inv);
        public static string ToStr(object v) => v == null ? null : v as string ?? Convert.ToString(v, Inv);

        public static ByteArray ToByteArray(object v)
        {
            switch (v)
            {
                case null: return null;
                case ByteArray ba: return ba;
                case byte[] bytes: return new ByteArray(bytes);
                case string s:
                    try { return new ByteArray(Convert.FromBase64String(s)); }
                    catch (FormatException) { return new ByteArray(System.Text.Encoding.UTF8.GetBytes(s)); }
                default: return new ByteArray(ToArray(v, ToByte));
            }
        }

        /// <summary>A typed array from a stored T[], an SFSArray (after JSON) or any other sequence.</summary>
        public static T[] ToArray<T>(object v, Func<object, T> conv)
        {
            if (v == null) return null;
            if (v is T[] arr) return arr;
            var list = new List<T>();
            if (v is IEnumerable seq && !(v is string))
                foreach (var e in seq) list.Add(conv(e));
            else
                list.Add(conv(v));
            return list.ToArray();
        }

        // ---- JSON ----

        public static JToken Parse(string json)
        {
            using (var reader = new JsonTextReader(new StringReader(json))
            {
                DateParseHandling = DateParseHandling.None,
                FloatParseHandling = FloatParseHandling.Double
            })
            {
                return JToken.ReadFrom(reader);
            }
        }

        public static JToken ToToken(SFSDataWrapper w)
        {
            object d = w?.Data;
            if (d == null) return JValue.CreateNull();
            switch ((SFSDataType)w.Type)
            {
                case SFSDataType.FLOAT: return new JValue(Convert.ToSingle(d, Inv));
                case SFSDataType.BYTE_ARRAY: return ToJArray(ToByteArray(d).Bytes);
                case SFSDataType.SFS_OBJECT: return ObjectToToken((ISFSObject)d);
                case SFSDataType.SFS_ARRAY: return ArrayToToken((ISFSArray)d);
                case SFSDataType.INT_ARRAY:
                case SFSDataType.FLOAT_ARRAY:
                case SFSDataType.UTF_STRING_ARRAY:
                    return ToJArray((IEnumerable)d);
                default:
                    return ScalarToken(d);
            }
        }

        static JToken ScalarToken(object d)
        {
            switch (d)
            {
                case null: return JValue.CreateNull();
                case float f: return new JValue(f);
                case byte b: return new JValue((long)b);
                default: return new JValue(d);
            }
        }

        static JArray ToJArray(IEnumerable seq)
        {
            var a = new JArray();
            foreach (var e in seq) a.Add(ScalarToken(e));
            return a;
        }

        public static JObject ObjectToToken(ISFSObject o)
        {
            var j = new JObject();
            foreach (var key in o.GetKeys()) j[key] = ToToken(o.GetData(key));
            return j;
        }

        public static JArray ArrayToToken(ISFSArray a)
        {
            var j = new JArray();
            for (int i = 0; i < a.Size(); i++) j.Add(ToToken(a.GetWrappedElementAt(i)));
            return j;
        }

        /// <summary>JSON integers become INT (LONG when too large for int), reals DOUBLE, strings UTF_STRING,
        /// objects SFS_OBJECT, arrays SFS_ARRAY.</summary>
        public static SFSDataWrapper FromToken(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object: return new SFSDataWrapper(SFSDataType.SFS_OBJECT, ObjectFromToken((JObject)t));
                case JTokenType.Array: return new SFSDataWrapper(SFSDataType.SFS_ARRAY, ArrayFromToken((JArray)t));
                case JTokenType.Integer:
                    object v = ((JValue)t).Value;
                    if (v is BigInteger big) return new SFSDataWrapper(SFSDataType.DOUBLE, (double)big);
                    long l = Convert.ToInt64(v, Inv);
                    return l >= int.MinValue && l <= int.MaxValue
                        ? new SFSDataWrapper(SFSDataType.INT, (int)l)
                        : new SFSDataWrapper(SFSDataType.LONG, l);
                case JTokenType.Float: return new SFSDataWrapper(SFSDataType.DOUBLE, Convert.ToDouble(((JValue)t).Value, Inv));
                case JTokenType.Boolean: return new SFSDataWrapper(SFSDataType.BOOL, (bool)((JValue)t).Value);
                case JTokenType.Null:
                case JTokenType.Undefined: return new SFSDataWrapper(SFSDataType.NULL, null);
                case JTokenType.String: return new SFSDataWrapper(SFSDataType.UTF_STRING, (string)((JValue)t).Value);
                default: return new SFSDataWrapper(SFSDataType.UTF_STRING, t.ToString(Formatting.None));
            }
        }

        public static SFSObject ObjectFromToken(JObject j)
        {
            var o = new SFSObject();
            foreach (var p in j.Properties()) o.Put(p.Name, FromToken(p.Value));
            return o;
        }

        public static SFSArray ArrayFromToken(JArray j)
        {
            var a = new SFSArray();
            foreach (var e in j) a.Add(FromToken(e));
            return a;
        }
    }
}
