// Stand-in for the Facebook SDK's Facebook.MiniJSON.Json, written from the game's callers (not the vendor's code); parsing hands on to Newtonsoft.Json.
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>JSON text → Dictionary&lt;string, object&gt; / List&lt;object&gt; / long / double / string / bool / null,
        /// as MiniJSON gives it. Text that is not JSON gives null.</summary>
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json))
                {
                    DateParseHandling = DateParseHandling.None,
                    FloatParseHandling = FloatParseHandling.Double
                })
                {
                    return Convert(JToken.ReadFrom(reader));
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Convert(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object:
                    var d = new Dictionary<string, object>();
                    foreach (var p in ((JObject)t).Properties()) d[p.Name] = Convert(p.Value);
                    return d;
                case JTokenType.Array:
                    var l = new List<object>();
                    foreach (var e in (JArray)t) l.Add(Convert(e));
                    return l;
                case JTokenType.Integer:
                    object v = ((JValue)t).Value;
                    return v is BigInteger big ? (object)(double)big : System.Convert.ToInt64(v);
                case JTokenType.Float:
                    return System.Convert.ToDouble(((JValue)t).Value);
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                case JTokenType.Boolean:
                case JTokenType.String:
                    return ((JValue)t).Value;
                default:
                    return t.ToString(Formatting.None);
            }
        }
    }
}
