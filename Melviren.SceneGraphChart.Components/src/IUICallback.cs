/*
 * Declares a one-method COM interface for context-menu requests. OnShowContextMenu receives the
 * Pos struct by value and, through PreserveSig, returns its one-byte Boolean result directly.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Melviren.ComponentSystem;


namespace Melviren.SceneGraphChart.Components
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("db4acb9a-9d60-4f51-9b95-f8ccfbb074ba")]
    public interface IUICallback
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        Boolean OnShowContextMenu([In]Pos p_pos);
    }
}
