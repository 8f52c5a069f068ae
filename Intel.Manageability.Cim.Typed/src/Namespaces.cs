// Namespaces the typed classes import that declare nothing of their own.
namespace Intel.Manageability.Helper { }
