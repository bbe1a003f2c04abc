// Stand-ins for the Omniata analytics plugin and the SimpleDB plugin: the game only names their namespaces.
namespace omniata_plugin
{
	internal static class NamespaceMarker { }
}

namespace SimpleDB
{
	internal static class NamespaceMarker { }
}
