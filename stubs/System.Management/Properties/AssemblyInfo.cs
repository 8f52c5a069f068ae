// Stand-in for the framework's System.Management. Its own identity (no strong name, a version of
// its own) keeps Mono from taking its GAC copy in place of this one.
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("System.Management")]
[assembly: AssemblyVersion("4.0.1.0")]
[assembly: InternalsVisibleTo("AdminUI.WqlQueryEngine")]
