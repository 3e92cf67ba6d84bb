// Stand-in for the Facebook Unity SDK's Facebook.Unity.IResult, written from the game's callers (not the vendor's code).
namespace Facebook.Unity
{
    /// <summary>Result of a Facebook SDK call; Error is null on success.</summary>
    public interface IResult
    {
        /// <summary>
        /// The SDK's IResult has more members than this; only Error is here.
        /// </summary>
        string Error { get; }
    }
}
