/*
 * Declares a natively implemented COM interface that resolves path strings to scene nodes and
 * back. None of its methods uses PreserveSig, so a failing native HRESULT is raised as an
 * exception, and each result comes back through the final out parameter.
 */
using Melviren.ComponentSystem;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Melviren.SceneGraphChart.Components
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("a0c2eb6e-6c47-4d1e-830b-3792589cad22")]
    public interface IQueryNodePath
    {
        /// <summary>
        /// For a ComImport interface, declaration order is the native vtable order, so reordering
        /// members misroutes calls. p_isValid is marshalled as a one-byte Boolean.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsLivePath([In, MarshalAs(UnmanagedType.BStr)]string p_path, [MarshalAs(UnmanagedType.I1)] out Boolean p_isValid);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetNodeByPath([In, MarshalAs(UnmanagedType.BStr)]string p_path, [MarshalAs(UnmanagedType.Interface)] out INode p_node);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetInstancePaths([In, MarshalAs(UnmanagedType.Interface)]INode p_node, [MarshalAs(UnmanagedType.Interface)] out IListCpp p_instancePaths);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetMultiInstancePaths([In, MarshalAs(UnmanagedType.Interface)]IListCpp p_nodes, [MarshalAs(UnmanagedType.Interface)] out IListCpp p_instancePaths);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetParentInstancePath([In, MarshalAs(UnmanagedType.BStr)]string p_path, [MarshalAs(UnmanagedType.BStr)] out String p_parentPath);
    }

}
