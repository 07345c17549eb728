// Stand-in for the Windows Forms Mac port's namespace. The program imports it (RegistrySettings)
// but calls nothing from it, so the namespace only needs to exist; this empty marker makes it.
namespace System.Windows.Forms.Mac
{
	internal static class NamespaceMarker
	{
	}
}
