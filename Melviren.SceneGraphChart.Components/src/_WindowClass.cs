/*
 * Wraps a native COM window object. Constructing it performs COM activation by the class GUID, and
 * every member is an extern stub that the runtime forwards to one of the six interfaces the class
 * implements. Members marked PreserveSig return the native value directly, so their bool results
 * are the only failure signal and any HRESULT behind a void return is dropped. Members without
 * PreserveSig have their HRESULT checked by the runtime, which throws on failure, so their out
 * parameters are only usable when the call returns normally. Strings cross as BSTRs, flags as
 * one-byte booleans and identifiers as 64-bit unsigned values.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Resources;

#pragma warning disable 1591

namespace Melviren.SceneGraphChart.Components
{
    /// <summary>
    /// No class interface is generated, so a caller must cast to one of the six listed interfaces
    /// to reach these members. FCanCreate marks the class as creatable in its type library.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    [Guid("5cee26fb-d23e-4287-857f-3e884bdd3284")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class _WindowClass : IDevice, ISceneRenderer, IQueryNodePath, IEventHandler, ISelectionSet, IImageWriter
    {
        /// <summary>
        /// The one-byte bool comes back untouched because of PreserveSig, so a false result is
        /// returned rather than thrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public virtual extern bool InitializeFormat([In] DeviceFormatRequest p_formatRequest);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public virtual extern bool Initialize();
        
        /// <summary>
        /// This has no PreserveSig, unlike the calls above it. A failing HRESULT raises an
        /// exception before the caller can read p_value, and the two device queries that follow
        /// behave the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetDeviceVendor(out DeviceVendor p_value);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetDeviceVersion([In] DeviceVersionId p_versionId, out DeviceVersion p_value);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetDeviceFeatures(out DeviceFeatures p_value);
        
        /// <summary>
        /// This returns void under PreserveSig, so any failure status from the native side is
        /// discarded rather than raised.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void Uninitialize();

        /// <summary>
        /// Each unregister counterpart takes no argument, so it cannot choose among several
        /// registered handlers. The void returns under PreserveSig mean registration failures are
        /// not reported to managed code.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void RegisterCallbackHandler([In][MarshalAs(UnmanagedType.Interface)] IContextCallback p_callbacks);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void UnregisterCallbackHandler();
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void RegisterModificationHandler([In][MarshalAs(UnmanagedType.Interface)] IModificationCallback p_callbacks);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void UnregisterModificationHandler();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void WatchNodeForDeletion([In][MarshalAs(UnmanagedType.Interface)] INode p_node);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void RegisterUnitsConverter([In][MarshalAs(UnmanagedType.Interface)] IUnitsConverter p_converter);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void UnregisterUnitsConverter();
       
        /// <summary>
        /// Both nodes cross as COM interface pointers, and the outcome is reported only as the
        /// one-byte bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public virtual extern bool Bind([In][MarshalAs(UnmanagedType.Interface)] INode p_rootView, [In][MarshalAs(UnmanagedType.Interface)] INode p_sceneCapabilities);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void BindLocale([In][MarshalAs(UnmanagedType.Interface)] INode p_locale);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void Unbind();
        
        /// <summary>
        /// Unlike the neighbouring register calls this one lacks PreserveSig, so a failing HRESULT
        /// here is thrown as an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RegisterRendererFactory([In][MarshalAs(UnmanagedType.Interface)] IBoostSharedPtr p_ptr);
        
        /// <summary>
        /// EditorBrowsableState.Never hides this from IntelliSense. The IntPtr crosses as a raw
        /// pointer-sized value, with no conversion or lifetime handling by the marshaler, and the
        /// same holds for the two widget calls after it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void RegisterWidget([Out] IntPtr p_ctrl);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void UnregisterWidget([Out] IntPtr p_ctrl);
        
        /// <summary>
        /// The coordinates are marshaled as 32-bit signed integers, and p_image is passed through
        /// as a raw pointer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void RefreshWidgetImage([Out] IntPtr p_ctrl, [In][MarshalAs(UnmanagedType.I4)] int x, [In][MarshalAs(UnmanagedType.I4)] int y, IntPtr p_image);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void RefreshWidgetZOrder([In] IntPtr p_zorderlist);

        /// <summary>
        /// This has no PreserveSig, so a rejected schema surfaces as an exception rather than a
        /// return value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ApplySchema([In][MarshalAs(UnmanagedType.Interface)] ISchema p_schema);
        
        /// <summary>
        /// The path queries return results through out parameters because the HRESULT slot carries
        /// the call status. IsLivePath fills a one-byte bool, while the BSTR from
        /// GetParentInstancePath is converted to a managed string and freed by the marshaler.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void IsLivePath([In][MarshalAs(UnmanagedType.BStr)] string p_path, [MarshalAs(UnmanagedType.I1)] out bool p_isValid);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetNodeByPath([In][MarshalAs(UnmanagedType.BStr)] string p_path, [MarshalAs(UnmanagedType.Interface)] out INode p_node);
        
        /// <summary>
        /// The result list arrives as an IListCpp interface pointer, so its contents stay on the
        /// native side and are read through that interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetInstancePaths([In][MarshalAs(UnmanagedType.Interface)] INode p_node, [MarshalAs(UnmanagedType.Interface)] out Melviren.ComponentSystem.IListCpp p_instancePaths);

        /// <summary>
        /// This takes a batch of nodes in one IListCpp and answers in another, sparing a
        /// cross-boundary call per node.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetMultiInstancePaths([In][MarshalAs(UnmanagedType.Interface)] Melviren.ComponentSystem.IListCpp p_nodes, [MarshalAs(UnmanagedType.Interface)] out Melviren.ComponentSystem.IListCpp p_instancePaths);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetParentInstancePath([In][MarshalAs(UnmanagedType.BStr)] string p_path, [MarshalAs(UnmanagedType.BStr)] out string p_parentPath);

        /// <summary>
        /// This lacks PreserveSig, unlike the earlier register methods, so a failed registration
        /// throws here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RegisterUICallback([In][MarshalAs(UnmanagedType.Interface)] IUICallback p_cb);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UnregisterUICallback();

        /// <summary>
        /// All of the event handlers below use PreserveSig, so the native one-byte bool reaches the
        /// caller unchanged and no exception is raised on failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public virtual extern bool OnGotFocus();
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public virtual extern bool OnLostFocus();
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public virtual extern bool OnMouseEnter();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public virtual extern bool OnMouseLeave();

        /// <summary>
        /// The modifier, button and position are passed by value as input-only arguments, and the
        /// same layout recurs in the other mouse handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public virtual extern bool OnMouseDown([In] Modifier p_mod, [In] MouseButton p_but, [In] Pos p_pos);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public virtual extern bool OnMouseUp([In] Modifier p_mod, [In] MouseButton p_but, [In] Pos p_pos);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public virtual extern bool OnMouseMove([In] Modifier p_mod, [In] Pos p_pos);
        
        /// <summary>
        /// The wheel delta is a signed 32-bit value passed straight through.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public virtual extern bool OnMouseWheel([In] Modifier p_mod, [In] Pos p_pos, [In][MarshalAs(UnmanagedType.I4)] int p_delta);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public virtual extern bool OnMouseDoubleClick([In] Modifier p_mod, [In] MouseButton p_but, [In] Pos p_pos);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public virtual extern bool OnKeyDown([In] Modifier p_mod, [In] Key p_key);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public virtual extern bool OnKeyUp([In] Modifier p_mod, [In] Key p_key);
        
        /// <summary>
        /// The device identifier is an unattributed IntPtr passed as a raw value.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public virtual extern bool OnPaint(IntPtr p_deviceId);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public virtual extern bool OnResize([In] Size p_size);

        /// <summary>
        /// Each 64-bit value travels with a one-byte flag, the usual way to pass an optional number
        /// across COM because a ulong has no null. RemSelection uses the same five-argument layout.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AddSelection([In][MarshalAs(UnmanagedType.BStr)] string p_path, [In][MarshalAs(UnmanagedType.I1)] bool p_hasSubordinate, [In][MarshalAs(UnmanagedType.U8)] ulong p_subordinate, [In][MarshalAs(UnmanagedType.I1)] bool p_hasContext, [In][MarshalAs(UnmanagedType.U8)] ulong p_context);

        /// <summary>
        /// A batch goes through three IListCpp interface pointers in one call instead of one
        /// AddSelection call per path.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AddMultiSelection([In][MarshalAs(UnmanagedType.Interface)] Melviren.ComponentSystem.IListCpp p_path, [In][MarshalAs(UnmanagedType.Interface)] Melviren.ComponentSystem.IListCpp p_pathFlags, [In][MarshalAs(UnmanagedType.Interface)] Melviren.ComponentSystem.IListCpp p_idStream);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RemSelection([In][MarshalAs(UnmanagedType.BStr)] string p_path, [In][MarshalAs(UnmanagedType.I1)] bool p_hasSubordinate, [In][MarshalAs(UnmanagedType.U8)] ulong p_subordinate, [In][MarshalAs(UnmanagedType.I1)] bool p_hasContext, [In][MarshalAs(UnmanagedType.U8)] ulong p_context);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RemMultiSelection([In][MarshalAs(UnmanagedType.Interface)] Melviren.ComponentSystem.IListCpp p_path, [In][MarshalAs(UnmanagedType.Interface)] Melviren.ComponentSystem.IListCpp p_pathFlags, [In][MarshalAs(UnmanagedType.Interface)] Melviren.ComponentSystem.IListCpp p_idStream);

        /// <summary>
        /// This has no arguments and no PreserveSig, so a failure while clearing raises an
        /// exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ClearSelection();

        /// <summary>
        /// The file name crosses as a BSTR, while the image type and size go by value. Without
        /// PreserveSig, a failed write is thrown rather than returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Write([In][MarshalAs(UnmanagedType.BStr)] string p_file, [In] ImageType p_type, [In] Size p_size);
    }
}
