/*
 * Declares a COM interface for reading schema data: the base schema file name, and colors or
 * colormaps looked up by label. BaseSchemaFile returns its BStr through the HRESULT convention and
 * so throws on failure. The two Find methods return a one-byte Boolean directly from native code.
 */
using Melviren.ComponentSystem;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Melviren.SceneGraphChart.Components
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("b2594b85-8f83-4f45-aff5-6cd3196ac588")]
    public interface ISchema
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return:MarshalAs(UnmanagedType.BStr)]
        String BaseSchemaFile();

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        Boolean FindColor([In, MarshalAs(UnmanagedType.BStr)]String p_label, out Color p_value);
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        Boolean FindColormap([In, MarshalAs(UnmanagedType.BStr)]String p_label, [MarshalAs(UnmanagedType.Interface)] out IListCpp p_value);
    }
}
