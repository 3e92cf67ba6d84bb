// Stand-in for SmartFoxServer 2X's Sfs2X.Util.ByteArray, written from the game's callers (not the vendor's code).
namespace Sfs2X.Util
{
    /// <summary>A byte buffer as Sfs2X hands it out for BYTE_ARRAY values.</summary>
    public class ByteArray
    {
        public ByteArray(byte[] buf) { Bytes = buf ?? new byte[0]; }

        /// <summary>
        /// Only Bytes and Length; the Sfs2X class also reads and writes typed values.
        /// </summary>
        public byte[] Bytes { get; set; }
        public int Length => Bytes.Length;
    }
}
