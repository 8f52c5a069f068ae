// Stand-in for System.Management: the System.Management.Instrumentation namespace, which code
// imports without using a type from it.
namespace System.Management.Instrumentation
{
    internal static class NamespaceMarker
    {
    }
}
