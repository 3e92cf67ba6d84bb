// Stand-in for Unity's UnityEngine.SocialPlatforms namespace: only `using` is written in the game, so it holds a placeholder.
namespace UnityEngine.SocialPlatforms
{
    internal static class SocialPlatformsPlaceholder { }
}
