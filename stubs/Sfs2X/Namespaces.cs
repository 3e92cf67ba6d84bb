// Stand-in for SmartFoxServer 2X's namespaces that the game only names in `using` lines, written from the game's callers (not the vendor's code).
// The SmartFox client, its requests, events and entities are written later beside these; the placeholders only make the namespaces exist.
namespace Sfs2X.Entities { internal static class NamespacePlaceholder { } }
namespace Sfs2X.Requests { internal static class NamespacePlaceholder { } }
namespace Sfs2X.Core { internal static class NamespacePlaceholder { } }
