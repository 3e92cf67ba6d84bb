// Stand-in for the I2 Localization plugin's namespace I2.Loc (the game only has `using I2.Loc;`), written from the game's callers (not the vendor's code).
namespace I2.Loc
{
    internal static class NamespacePlaceholder { }
}
