using System.Runtime.CompilerServices;

// SccmServices reads remote registries with SystemRegistry's own path parsing.
[assembly: InternalsVisibleTo("SccmServices")]
