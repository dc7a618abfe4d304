/*
 * Declares a COM interface that adds, removes or clears selected paths in the native scene, either
 * one path at a time or as parallel lists. No method uses PreserveSig, so native failures surface
 * as exceptions.
 */
using Melviren.ComponentSystem;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Melviren.SceneGraphChart.Components
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("3c274585-cb5d-4247-b7d2-09a111e2b145")]
    public interface ISelectionSet
    {
        /// <summary>
        /// Each optional 64-bit id travels as a one-byte Boolean flag followed by its value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddSelection([In, MarshalAs(UnmanagedType.BStr)]String p_path, [In, MarshalAs(UnmanagedType.I1)] Boolean p_hasSubordinate, [In]UInt64 p_subordinate, [In, MarshalAs(UnmanagedType.I1)] Boolean p_hasContext, [In]UInt64 p_context);

        /// <summary>
        /// The three lists cross as COM interface pointers rather than marshalled arrays, so the
        /// caller must supply IListCpp objects instead of managed collections.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddMultiSelection([In, MarshalAs(UnmanagedType.Interface)]IListCpp p_path, [In, MarshalAs(UnmanagedType.Interface)]IListCpp p_pathFlags, [In, MarshalAs(UnmanagedType.Interface)]IListCpp p_idStream);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemSelection([In, MarshalAs(UnmanagedType.BStr)]String p_path, [In, MarshalAs(UnmanagedType.I1)] Boolean p_hasSubordinate, [In]UInt64 p_subordinate, [In, MarshalAs(UnmanagedType.I1)] Boolean p_hasContext, [In]UInt64 p_context);


        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemMultiSelection([In, MarshalAs(UnmanagedType.Interface)]IListCpp p_path, [In, MarshalAs(UnmanagedType.Interface)]IListCpp p_pathFlags, [In, MarshalAs(UnmanagedType.Interface)]IListCpp p_idStream);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ClearSelection();
    }
}
