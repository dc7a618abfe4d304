/*
 * Declares two IUnknown-based COM interfaces called through interop: one writes an image to a
 * file, the other creates and clones INode objects.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Melviren.SceneGraphChart.Components
{
    /// <summary>
    /// With an IUnknown-based interface, member order must match the native vtable, so reordering
    /// or inserting members calls the wrong slot.
    /// </summary>
    [ComImport, Guid("f6b3caf4-0a31-429f-8351-418493591910"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IImageWriter
    {
        /// <summary>
        /// Without PreserveSig, a failing HRESULT from this call is raised as an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Write([In, MarshalAs(UnmanagedType.BStr)] string p_file, [In]ImageType p_type, [In] Size p_size);
    }

    [ComImport, Guid("995e4912-feea-4a8b-92dc-ab7f2ea111c2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IModelFactory
    {
        /// <summary>
        /// PreserveSig on each member returns native values as they are, so failure HRESULTs are
        /// not turned into exceptions.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Initialize([In] int p_modelType);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int GetTypeId();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        INode Create();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        INode Clone([In, MarshalAs(UnmanagedType.Interface)] INode p_node);
    }
}
