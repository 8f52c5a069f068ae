/*
 * Declares the IDispatch interface through which CertService reads and rewrites a CA property.
 * GetCAProperty and SetCAProperty are bound by their DispIds and take the CA configuration string,
 * a property id, an index, a type and flags; the value travels as a VARIANT.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CERTADMINLib
{
    [ComImport, Guid("F7C3AC41-B8CE-4FB4-AA58-3D1DC0E36B39"), TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ICertAdmin2 : ICertAdmin
    {
        [DispId(0x60030001)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        object GetCAProperty([In, MarshalAs(UnmanagedType.BStr)] string strConfig, [In] int PropId, [In] int PropIndex, [In] int PropType, [In] int Flags);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60030002)]
        void SetCAProperty([In, MarshalAs(UnmanagedType.BStr)] string strConfig, [In] int PropId, [In] int PropIndex, [In] int PropType, [In, MarshalAs(UnmanagedType.Struct)] ref object pvarPropertyValue);
    }
}
