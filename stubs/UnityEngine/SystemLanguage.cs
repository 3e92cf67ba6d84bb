// Stand-in for Unity's UnityEngine.SystemLanguage enum (Unity's member names and numbers): the languages the game
// names, and Unknown for any other.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        Czech = 7,
        English = 10,
        French = 14,
        German = 15,
        Portuguese = 28,
        Russian = 30,
        Slovak = 32,
        Spanish = 34,
        Ukrainian = 38,
        Unknown = 42,
    }
}
