// Stand-in for SmartFoxServer 2X's ISFSObject interface, written from the game's callers (not the vendor's code).
namespace Sfs2X.Entities.Data
{
    public interface ISFSObject
    {
        string[] GetKeys();

        SFSDataWrapper GetData(string key);
        int GetInt(string key);
        string GetUtfString(string key);
        float[] GetFloatArray(string key);
    }
}
