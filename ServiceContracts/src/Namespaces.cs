// Namespaces that callers import and that hold no type of their own.
namespace ServiceContracts.Sccm.Objects { }
