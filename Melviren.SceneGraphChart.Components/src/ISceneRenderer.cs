/*
 * Declares the native renderer's COM interface. Callback, modification and units-converter
 * handlers, widgets, a renderer factory and a schema are handed to the renderer through it, and
 * Bind and Unbind attach it to and detach it from a root view with its scene capabilities. Members
 * follow native vtable order, so reordering them misroutes calls.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Melviren.ComponentSystem;

namespace Melviren.SceneGraphChart.Components
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("e4fa58e5-32fc-45b6-9846-569afca6d7a6")]
    public interface ISceneRenderer
    {
      /// <summary>
      /// With PreserveSig, a void method returns nothing to the caller, so a failing native call
      /// here is not turned into an exception.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
      void RegisterCallbackHandler([In, MarshalAs(UnmanagedType.Interface)] IContextCallback p_callbacks);

      [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
      void UnregisterCallbackHandler();

      [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
      void RegisterModificationHandler([In, MarshalAs(UnmanagedType.Interface)] IModificationCallback p_callbacks);

      [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
      void UnregisterModificationHandler();

      [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
      void WatchNodeForDeletion([In, MarshalAs(UnmanagedType.Interface)] INode p_node);

      [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
      void RegisterUnitsConverter([In, MarshalAs(UnmanagedType.Interface)] IUnitsConverter p_converter);

      [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
      void UnregisterUnitsConverter();

      /// <summary>
      /// The result is the native return value itself, read as a single byte rather than through an
      /// HRESULT.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
      [return:MarshalAs(UnmanagedType.I1)]
      Boolean Bind([In, MarshalAs(UnmanagedType.Interface)] INode p_rootView, [In, MarshalAs(UnmanagedType.Interface)] INode p_sceneCapabilities);
      
      [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
      void BindLocale([In, MarshalAs(UnmanagedType.Interface)] INode p_locale);

      [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
      void Unbind();
      /// <summary>
      /// Unlike its neighbours, this method lacks PreserveSig, so a failing HRESULT from it is
      /// raised as an exception.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall)]
      void RegisterRendererFactory([In, MarshalAs(UnmanagedType.Interface)] IBoostSharedPtr p_ptr);

      /// <summary>
      /// The control handle crosses as a raw pointer, and EditorBrowsable Never hides the method
      /// from editor completion lists while leaving it callable.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
      [EditorBrowsable(EditorBrowsableState.Never)]
      void RegisterWidget([Out]IntPtr p_ctrl);

      [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
      [EditorBrowsable(EditorBrowsableState.Never)]
      void UnregisterWidget([Out]IntPtr p_ctrl);

      [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
      [EditorBrowsable(EditorBrowsableState.Never)]
      void RefreshWidgetImage([Out]IntPtr p_ctrl, [In] Int32 x, [In] Int32 y, IntPtr p_image);

      [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
      void RefreshWidgetZOrder([In]IntPtr p_zorderlist);
      /// <summary>
      /// Like RegisterRendererFactory, this call lacks PreserveSig and throws on a failing HRESULT.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall)]
      void ApplySchema([In, MarshalAs(UnmanagedType.Interface)] ISchema p_schema);
    }
}
