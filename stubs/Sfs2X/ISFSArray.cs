// Stand-in for SmartFoxServer 2X's ISFSArray interface, written from the game's callers (not the vendor's code).
using System.Collections;

namespace Sfs2X.Entities.Data
{
    /// <summary>Enumerating an ISFSArray yields the unwrapped values (an SFSObject element comes out as the SFSObject).</summary>
    public interface ISFSArray : IEnumerable
    {
        SFSDataWrapper GetWrappedElementAt(int index);
        int Size();
    }
}
