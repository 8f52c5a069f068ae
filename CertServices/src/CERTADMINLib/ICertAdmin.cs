using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CERTADMINLib
{
    /// <summary>
    /// Local COM type definition of the base CertAdmin interface. None of its own methods are
    /// called; ICertAdmin2's calls are bound by their DispIds.
    /// </summary>
    [ComImport, Guid("34DF6950-7FB6-11D0-8817-00A0C903B83C"), TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ICertAdmin
    {
    }
}
