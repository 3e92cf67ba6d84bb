// Stand-in for SmartFoxServer 2X's SFSDataType and SFSDataWrapper, written from the game's callers (not the vendor's code).
namespace Sfs2X.Entities.Data
{
    /// <summary>Sfs2X type codes (same numbers as the client's enum).</summary>
    public enum SFSDataType
    {
        NULL = 0,
        BOOL = 1,
        INT = 4,
        LONG = 5,
        FLOAT = 6,
        DOUBLE = 7,
        UTF_STRING = 8,
        BYTE_ARRAY = 10,
        INT_ARRAY = 12,
        FLOAT_ARRAY = 14,
        UTF_STRING_ARRAY = 16,
        SFS_ARRAY = 17,
        SFS_OBJECT = 18
    }

    /// <summary>A typed value: Type is the SFSDataType code, Data the boxed value.</summary>
    public class SFSDataWrapper
    {
        public SFSDataWrapper(int type, object data) { Type = type; Data = data; }
        public SFSDataWrapper(SFSDataType type, object data) : this((int)type, data) { }

        public int Type { get; }
        public object Data { get; }
    }
}
