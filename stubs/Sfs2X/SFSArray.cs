// Stand-in for SmartFoxServer 2X's SFSArray (typed list with a JSON form), written from the game's callers (not the vendor's code).
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Sfs2X.Entities.Data
{
    /// <summary>A list of SFSDataWrapper. foreach yields the unwrapped values, so
    /// <c>foreach (SFSObject u in obj.GetSFSArray("users"))</c> works.</summary>
    public class SFSArray : ISFSArray
    {
        readonly List<SFSDataWrapper> data = new List<SFSDataWrapper>();

        public SFSDataWrapper GetWrappedElementAt(int index) => data[index];
        public int Size() => data.Count;
        public string ToJson() => SFSValues.ArrayToToken(this).ToString(Formatting.None);
        public override string ToString() => "[SFSArray, size: " + data.Count + "] " + ToJson();

        public IEnumerator GetEnumerator()
        {
            foreach (var w in data) yield return w.Data;
        }

        public void Add(SFSDataWrapper val) => data.Add(val);
        void Add(SFSDataType type, object val) => data.Add(new SFSDataWrapper(type, val));

        public void AddSFSObject(ISFSObject val) => Add(SFSDataType.SFS_OBJECT, val);
    }
}
