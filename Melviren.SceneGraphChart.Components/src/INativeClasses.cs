/*
 * Declares the managed half of a COM-style bridge to a native scene-graph and chart engine:
 * wrapper classes, IUnknown-based interfaces, and the enums and structs passed by value between
 * the two sides. Each wrapper class registers a creation delegate in its static constructor. When
 * an instance is built, that delegate asks MiniCom.MelvirenCoCreateInstance for the native object
 * that matches the wrapper's type. In the interfaces, members marked PreserveSig return the native
 * value directly. The other members return an HRESULT, which the runtime turns into an exception
 * on failure, and their last out value becomes the managed return value. Strings cross as BSTRs
 * and Booleans as single bytes, so both sides must agree on those widths and on every member and
 * field order.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Melviren.ComponentSystem.Interop;

namespace Melviren.SceneGraphChart.Components
{
    #region AssemblyInfo

    public class AssemblyInfo
    {
        /// <summary>
        /// Because this is a const, the file name is copied into every assembly that reads it at
        /// compile time, so changing it means rebuilding those assemblies too.
        /// </summary>
        public const string SCENEGRAPHCHART_COMPONENTS_DLL_NAME = "SceneGraphChart.Components.dll";
    }

    #endregion
    #region Window

    /// <summary>
    /// The Guid attribute fixes this class's type GUID, so it stays the same across builds instead
    /// of being derived by the runtime; each wrapper below has its own fixed value.
    /// </summary>
    [Guid("5cee26fb-d23e-4287-857f-3e884bdd3284")]
    public class Window : _WindowClass
    {

        /// <summary>
        /// The body is empty. The static constructor below has already run by the time any instance
        /// is built, so the creation callback is registered before any base construction that
        /// relies on it.
        /// </summary>
        public Window()
        {
        }

        /// <summary>
        /// A static constructor runs once per type, before the first instance is created or any
        /// static member is used. That is the point where ExtensibleClassFactory expects the
        /// callback, and registering later would miss instances created earlier.
        /// </summary>
        static Window()
        {
            // ExtensibleClassFactory ties the registration to the class whose static constructor
            // makes the call, so this delegate serves only Window.
            ExtensibleClassFactory.RegisterObjectCreationCallback(
                    new ObjectCreationDelegate(ClassFactoryCreateObjectDelegate));
        }

        /// <summary>
        /// Returns the native object's interface pointer to the runtime, which uses it as the
        /// unmanaged part of the new instance.
        /// </summary>
        private static IntPtr ClassFactoryCreateObjectDelegate(IntPtr aggr)
        {
            // Passes typeof(Window) so the shared creation routine knows which wrapper type it is
            // building for.
            return MiniCom.MelvirenCoCreateInstance(typeof(Window), IntPtr.Zero);
        }
    }

    #endregion

    #region ModelFactory

    /// <summary>
    /// Same shape as Window: a fixed type GUID, an empty constructor, and a static constructor that
    /// registers the creation callback.
    /// </summary>
    [Guid("433248c1-588f-45c7-8bab-ec1029a99fc2")]
    public class ModelFactory : _ModelFactoryClass
    {

        public ModelFactory()
        {
        }

        static ModelFactory()
        {
            // Each wrapper registers its own callback. A copied block for a new wrapper needs both
            // the delegate target and the typeof in its creator changed to the new class.
            ExtensibleClassFactory.RegisterObjectCreationCallback(
                    new ObjectCreationDelegate(ClassFactoryCreateObjectDelegate));
        }

        private static IntPtr ClassFactoryCreateObjectDelegate(IntPtr aggr)
        {
            // typeof(ModelFactory) must name this class; a line copied from another wrapper would
            // hand the creation routine the wrong type.
            return MiniCom.MelvirenCoCreateInstance(typeof(ModelFactory), IntPtr.Zero);
        }
    }

    #endregion

    #region ChartFactory

    /// <summary>
    /// Another wrapper with the same creation pattern; only the GUID, the base class and the typeof
    /// differ.
    /// </summary>
    [Guid("64047ed3-83f6-459c-8947-7f3a64a24a3e")]
    public class ChartFactory : _ChartFactoryClass
    {

        public ChartFactory()
        {
        }

        static ChartFactory()
        {
            // Registered once for ChartFactory when the type is first touched; later instances
            // reuse the same callback.
            ExtensibleClassFactory.RegisterObjectCreationCallback(
                    new ObjectCreationDelegate(ClassFactoryCreateObjectDelegate));
        }

        private static IntPtr ClassFactoryCreateObjectDelegate(IntPtr aggr)
        {
            // The pointer returned here becomes the native object behind this ChartFactory
            // instance.
            return MiniCom.MelvirenCoCreateInstance(typeof(ChartFactory), IntPtr.Zero);
        }
    }

    #endregion

    #region SceneEventArgsFactory

    /// <summary>
    /// Same wrapper pattern, keyed to its own type GUID.
    /// </summary>
    [Guid("b08042fb-6e19-4cd7-9d0b-5fe5a51f3e69")]
    public class SceneEventArgsFactory : _SceneEventArgsFactoryClass
    {

        public SceneEventArgsFactory()
        {
        }

        static SceneEventArgsFactory()
        {
            ExtensibleClassFactory.RegisterObjectCreationCallback(
                    new ObjectCreationDelegate(ClassFactoryCreateObjectDelegate));
        }

        private static IntPtr ClassFactoryCreateObjectDelegate(IntPtr aggr)
        {
            // typeof(SceneEventArgsFactory) identifies this wrapper to the shared creation
            // routine.
            return MiniCom.MelvirenCoCreateInstance(typeof(SceneEventArgsFactory), IntPtr.Zero);
        }
    }

    #endregion

    #region ModelNodeQueued

    /// <summary>
    /// Same wrapper pattern, keyed to its own type GUID.
    /// </summary>
    [Guid("0338aa75-e8cb-46ec-ba45-916e5f75af35")]
    public class ModelNodeQueued : _ModelNodeQueuedClass
    {

        public ModelNodeQueued()
        {
        }

        static ModelNodeQueued()
        {
            ExtensibleClassFactory.RegisterObjectCreationCallback(
                    new ObjectCreationDelegate(ClassFactoryCreateObjectDelegate));
        }

        private static IntPtr ClassFactoryCreateObjectDelegate(IntPtr aggr)
        {
            // typeof(ModelNodeQueued) identifies this wrapper to the shared creation routine.
            return MiniCom.MelvirenCoCreateInstance(typeof(ModelNodeQueued), IntPtr.Zero);
        }
    }

    #endregion

    #region BoostSharedPtr

    /// <summary>
    /// Same wrapper pattern; this class and the IBoostSharedPtr interface below are separate
    /// declarations with different GUIDs.
    /// </summary>
    [Guid("d6ab9ab3-764e-49a8-82f3-3e9c9e7ce4b0")]
    public class BoostSharedPtr : _BoostSharedPtrClass
    {

        public BoostSharedPtr()
        {
        }

        static BoostSharedPtr()
        {
            ExtensibleClassFactory.RegisterObjectCreationCallback(
                    new ObjectCreationDelegate(ClassFactoryCreateObjectDelegate));
        }

        private static IntPtr ClassFactoryCreateObjectDelegate(IntPtr aggr)
        {
            // typeof(BoostSharedPtr) identifies this wrapper to the shared creation routine.
            return MiniCom.MelvirenCoCreateInstance(typeof(BoostSharedPtr), IntPtr.Zero);
        }
    }

    #endregion
    #region Image

    /// <summary>
    /// Same wrapper pattern; this class and the IImage interface below have different GUIDs.
    /// </summary>
    [Guid("8e92d5a1-e326-453a-b8ca-9a51d85899f5")]
    public class Image : _ImageClass
    {

        public Image()
        {
        }

        static Image()
        {
            ExtensibleClassFactory.RegisterObjectCreationCallback(
                    new ObjectCreationDelegate(ClassFactoryCreateObjectDelegate));
        }

        private static IntPtr ClassFactoryCreateObjectDelegate(IntPtr aggr)
        {
            // typeof(Image) identifies this wrapper to the shared creation routine.
            return MiniCom.MelvirenCoCreateInstance(typeof(Image), IntPtr.Zero);
        }
    }

    #endregion

    #region IBoostSharedPtr

    /// <summary>
    /// IUnknown-based: the native vtable holds the three IUnknown slots, then this interface's
    /// members in declaration order. Members here must never be reordered or inserted in the
    /// middle, and that rule holds for every interface in this file.
    /// </summary>
    [ComImport]
    [Guid("9b0e4b5c-52d6-4c0f-9a43-6d2b7e1f3c81")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBoostSharedPtr
    {
        /// <summary>
        /// The payload stays on the native side; managed code only hands the pointer back to it.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Handle();
    }

    #endregion

    #region IConfiguration

    /// <summary>
    /// Every member except UseSoftwareGL lacks PreserveSig. So each path getter's native form
    /// returns an HRESULT with the BSTR as a trailing out argument, and a failing HRESULT becomes
    /// an exception rather than a null string.
    /// </summary>
    [ComImport]
    [Guid("3e34dfc8-9d99-4f4c-a126-8f9ee3ced851")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IConfiguration
    {
        /// <summary>
        /// The runtime converts the returned BSTR to a managed string and frees the native copy, so
        /// the native side gives up ownership of the string on each call.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string RootPath();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ImagePath();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string FontPath();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string TempDirPath();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string DebugControlFile();

        /// <summary>
        /// PreserveSig means the native method returns the one-byte bool itself, with no HRESULT,
        /// so this call has no way to report failure and never throws from a native status.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool UseSoftwareGL();

        /// <summary>
        /// This is the last slot in the vtable, so a new member added after it leaves the existing
        /// slots where the native side expects them.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string SchemaFilePath();

    };

    #endregion

    #region IContextCallback

    /// <summary>
    /// Every member is PreserveSig and returns void, so no status of any kind comes back to whoever
    /// calls these methods.
    /// </summary>
    [ComImport]
    [Guid("d9a67ecd-f346-4d77-8f65-067113b0f711")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IContextCallback
    {
        /// <summary>
        /// Each optional item comes as a one-byte flag followed by its value. The UInt64 values are
        /// passed on every call whatever their flag says, since a UInt64 has no null. Ten
        /// parameters in all, in a fixed order.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void ContextChange([In, MarshalAs(UnmanagedType.BStr)] string p_nodePath, [In, MarshalAs(UnmanagedType.Interface)] INode p_modelNode, [In, MarshalAs(UnmanagedType.I1)] bool p_hasSubordinate, [In] UInt64 p_subordinate, [In, MarshalAs(UnmanagedType.I1)] bool p_hasContext, [In] UInt64 p_context, [In, MarshalAs(UnmanagedType.I1)] bool p_hasLocation, [In] Vector3 p_location, [In, MarshalAs(UnmanagedType.I1)] bool p_hasScreenPos, [In] Pos p_screenPos);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void ContextClear();

        /// <summary>
        /// SelectionBlockBegin and SelectionBlockEnd take no arguments, so the calls between them
        /// are tied to the block only by the order in which they are made.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void SelectionBlockBegin();

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void SelectionBlockEnd();

        /// <summary>
        /// SelectionAdd and SelectionRem repeat ContextChange's ten-parameter shape, so a node and
        /// its optional extras are passed the same way in all three.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void SelectionAdd([In, MarshalAs(UnmanagedType.BStr)] string p_nodePath, [In, MarshalAs(UnmanagedType.Interface)] INode p_modelNode, [In, MarshalAs(UnmanagedType.I1)] bool p_hasSubordinate, [In] UInt64 p_subordinate, [In, MarshalAs(UnmanagedType.I1)] bool p_hasContext, [In] UInt64 p_context, [In, MarshalAs(UnmanagedType.I1)] bool p_hasLocation, [In] Vector3 p_location, [In, MarshalAs(UnmanagedType.I1)] bool p_hasScreenPos, [In] Pos p_screenPos);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void SelectionRem([In, MarshalAs(UnmanagedType.BStr)] string p_nodePath, [In, MarshalAs(UnmanagedType.Interface)] INode p_modelNode, [In, MarshalAs(UnmanagedType.I1)] bool p_hasSubordinate, [In] UInt64 p_subordinate, [In, MarshalAs(UnmanagedType.I1)] bool p_hasContext, [In] UInt64 p_context, [In, MarshalAs(UnmanagedType.I1)] bool p_hasLocation, [In] Vector3 p_location, [In, MarshalAs(UnmanagedType.I1)] bool p_hasScreenPos, [In] Pos p_screenPos);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void SelectionClear();
    }

    #endregion

    #region IControlFactory

    /// <summary>
    /// p_device goes as an interface pointer and the Size by value. The call is PreserveSig void,
    /// so it returns neither the created control nor a status.
    /// </summary>
    [ComImport]
    [Guid("279ea49b-3f5d-451c-8f59-ca16397cd9ef")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IControlFactory
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void CreateTopLevelControl([In, MarshalAs(UnmanagedType.Interface)] IDevice p_device, [In] Size p_initialFrameBufferSize);
    }

    #endregion

    #region IDevice

    /// <summary>
    /// Mixes two calling styles. The Initialize calls report success as a one-byte bool, while the
    /// Get calls return an HRESULT and throw on failure, so their out struct is read only when no
    /// exception was raised.
    /// </summary>
    [ComImport]
    [Guid("7a929476-e5e5-4e44-923d-062b1db18965")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDevice
    {
        /// <summary>
        /// The DeviceFormatRequest is passed by value, so the native side works on a copy and any
        /// change it makes does not reach the caller's struct.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool InitializeFormat([In] DeviceFormatRequest p_formatRequest);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool Initialize();

        /// <summary>
        /// The vendor arrives as a plain enum value. A native number outside 0 to 3 still lands in
        /// the DeviceVendor unchanged, because C# enums accept any value of their underlying type.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetDeviceVendor(out DeviceVendor p_value);

        /// <summary>
        /// p_versionId is DeviceVersionOpenGL or DeviceVersionGLSL and chooses which version fills
        /// the three Int32 fields of p_value.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetDeviceVersion([In] DeviceVersionId p_versionId, out DeviceVersion p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetDeviceFeatures(out DeviceFeatures p_value);

        /// <summary>
        /// Uninitialize returns nothing at all, so teardown cannot signal failure through this
        /// call.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void Uninitialize();
    }

    #endregion

    #region IErrorHandler

    /// <summary>
    /// Implemented by managed code and handed to the engine at boot-up; the engine reports its messages through it.
    /// </summary>
    [ComImport]
    [Guid("c4d2a8e1-7f35-4b9e-8d16-2e5a9c0b7f43")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IErrorHandler
    {
        /// <summary>
        /// All four members take the same message and details pair and are PreserveSig void, so
        /// severity is carried only by which method is called.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void Error([In, MarshalAs(UnmanagedType.BStr)] string p_message, [In, MarshalAs(UnmanagedType.BStr)] string p_details);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void FatalError([In, MarshalAs(UnmanagedType.BStr)] string p_message, [In, MarshalAs(UnmanagedType.BStr)] string p_details);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void Warning([In, MarshalAs(UnmanagedType.BStr)] string p_message, [In, MarshalAs(UnmanagedType.BStr)] string p_details);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void Information([In, MarshalAs(UnmanagedType.BStr)] string p_message, [In, MarshalAs(UnmanagedType.BStr)] string p_details);
    }

    #endregion

    #region IEventHandler

    /// <summary>
    /// The input methods are PreserveSig and return a one-byte bool directly. Only
    /// RegisterUICallback and UnregisterUICallback use HRESULTs, so only those two turn a failing
    /// native status into an exception.
    /// </summary>
    [ComImport]
    [Guid("4e2e876a-f42b-49a1-af18-e7bed9819151")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEventHandler
    {
        /// <summary>
        /// The callback is passed as an interface pointer. UnregisterUICallback takes no argument,
        /// so it cannot name which callback to drop.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void RegisterUICallback([In, MarshalAs(UnmanagedType.Interface)] IUICallback p_cb);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void UnregisterUICallback();

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool OnGotFocus();

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool OnLostFocus();

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool OnMouseEnter();

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool OnMouseLeave();

        /// <summary>
        /// OnMouseDown, OnMouseUp and OnMouseDoubleClick share a modifier, button and position,
        /// while OnMouseMove leaves out the button.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool OnMouseDown([In] Modifier p_mod, [In] MouseButton p_but, [In] Pos p_pos);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool OnMouseUp([In] Modifier p_mod, [In] MouseButton p_but, [In] Pos p_pos);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool OnMouseMove([In] Modifier p_mod, [In] Pos p_pos);

        /// <summary>
        /// p_delta is a signed Int32, so it can carry wheel movement in both directions.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool OnMouseWheel([In] Modifier p_mod, [In] Pos p_pos, [In] Int32 p_delta);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool OnMouseDoubleClick([In] Modifier p_mod, [In] MouseButton p_but, [In] Pos p_pos);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool OnKeyDown([In] Modifier p_mod, [In] Key p_key);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool OnKeyUp([In] Modifier p_mod, [In] Key p_key);

        /// <summary>
        /// p_deviceId is a raw IntPtr passed without marshalling; it arrives as a pointer-sized
        /// number, and what it refers to is decided entirely on the native side.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool OnPaint(IntPtr p_deviceId);

        /// <summary>
        /// Size is passed by value; this is the last slot in IEventHandler's vtable.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool OnResize([In] Size p_size);
    }

    #endregion

    #region IImage

    /// <summary>
    /// Every member uses an HRESULT, so a failing Load, Size or GetPixel call throws an exception
    /// mapped from that HRESULT instead of returning a status.
    /// </summary>
    [ComImport]
    [Guid("e1a7c3d9-2b64-4f08-a5c1-7d93e0b4f6a2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IImage
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void Load([In, MarshalAs(UnmanagedType.BStr)] string p_filepath);

        /// <summary>
        /// The method is named Size and fills a Size through its out parameter. In a type position
        /// C# resolves Size to the struct, not to this method.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void Size(out Size p_size);

        /// <summary>
        /// Reads one pixel per call as a Color of four Single channels, so scanning a 100 by 100
        /// image takes 10,000 interop calls.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPixel([In] Pos p_pos, out Color p_color);
    }

    #endregion

    #region IModificationCallback

    /// <summary>
    /// Implemented by managed code and called by the engine for property changes and node events in the bound scene.
    /// </summary>
    [ComImport]
    [Guid("5f8b2d47-9c1e-4a63-b0d5-83e6f2a9c174")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IModificationCallback
    {
        /// <summary>
        /// The new value is passed as an IBoostSharedPtr rather than as a typed value, so the
        /// signature alone does not say which property type p_name holds.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void PropertyChange([In, MarshalAs(UnmanagedType.Interface)] INode p_modelNode, [In, MarshalAs(UnmanagedType.BStr)] string p_name, [In, MarshalAs(UnmanagedType.Interface)] IBoostSharedPtr p_data);

        /// <summary>
        /// Event data is passed as an INode, so it is read with the same property calls as any
        /// other node.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void NodeEvent([In, MarshalAs(UnmanagedType.Interface)] INode p_sender, [In, MarshalAs(UnmanagedType.Interface)] INode p_eventArgs);
    }

    #endregion

    #region INode

    /// <summary>
    /// A native scene node; it is also its own property map.
    /// </summary>
    [ComImport]
    [Guid("2d6f9a31-e845-4c7b-9f02-b15c8e7d4a96")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INode : IProperties
    {
        /// <summary>
        /// The id is unique and stable for the lifetime of the native node.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        Int32 Id();

        /// <summary>
        /// For a ComImport interface the runtime builds INode's vtable from INode's own members
        /// only, starting after IUnknown. The IProperties methods are reached through a
        /// QueryInterface for IProperties, not through extra slots here.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        Int32 TypeId();

        /// <summary>
        /// Each accessor of a property on a ComImport interface takes its own vtable slot, in the
        /// order the accessors are declared. So Name fills two slots, getter then setter, and both
        /// use HRESULTs and BSTRs.
        /// </summary>
        string Name
        {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// UserTag has no marshalling attribute and is read and written as a plain 32-bit unsigned
        /// value behind an HRESULT.
        /// </summary>
        UInt32 UserTag
        {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            set;
        }

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void TouchNode();

        /// <summary>
        /// Attach, Detach and Clear pass nodes as interface pointers and use HRESULTs, so a native
        /// failure in any of them becomes an exception.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void Attach([In, MarshalAs(UnmanagedType.Interface)] INode p_node);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void Detach([In, MarshalAs(UnmanagedType.Interface)] INode p_node);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void Clear();

        /// <summary>
        /// HasRef and IsRefList return their bool directly, so they never raise an exception from a
        /// native status, unlike the HRESULT-based ref calls around them.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool HasRef([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        /// <summary>
        /// AttachToRef, DetachFromRef and ClearFromRef address a named reference. The first two
        /// also take a node, while ClearFromRef takes only the name.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void AttachToRef([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In, MarshalAs(UnmanagedType.Interface)] INode p_node);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void DetachFromRef([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In, MarshalAs(UnmanagedType.Interface)] INode p_node);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void ClearFromRef([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsRefList([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        /// <summary>
        /// The list may come back null; GetChildren always returns one, empty or not.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetRefNodes([In, MarshalAs(UnmanagedType.BStr)] string p_name, [MarshalAs(UnmanagedType.Interface)] out Melviren.ComponentSystem.IListCpp p_nodes);

        /// <summary>
        /// The list comes back through an out interface pointer. The runtime wraps it in a managed
        /// object that holds a COM reference until that object is released.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetChildren([MarshalAs(UnmanagedType.Interface)] out Melviren.ComponentSystem.IListCpp p_nodes);
    }

    #endregion

    #region IProperties

    /// <summary>
    /// Most property types follow one group: an IsPropertyTypeX check returned directly, then
    /// GetPropertyX and SetPropertyX using HRESULTs. Int32List, Pos, BoundingBox and CursorType
    /// have only the check and the getter here.
    /// </summary>
    [ComImport]
    [Guid("8a3c5e72-1b9d-4f46-a7e0-c94d2b6f1e58")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IProperties
    {
        /// <summary>
        /// Every member takes the qualified property name, such as "text.font.size".
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsProperty([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        /// <summary>
        /// Unlike IsProperty, IsPropertyDefined reports through an out bool behind an HRESULT, so
        /// it can throw where IsProperty cannot.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IsPropertyDefined([In, MarshalAs(UnmanagedType.BStr)] string p_name, [MarshalAs(UnmanagedType.I1)] out bool p_defined);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void ResetProperty([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void TouchProperty([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        /// <summary>
        /// The type groups must keep their order. Inserting a new type in the middle shifts every
        /// later vtable slot and sends calls to the wrong native method.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeBool([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        /// <summary>
        /// Getters return the value through an out parameter; whatever the native side reports for
        /// a failing read arrives as an HRESULT and becomes an exception.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyBool([In, MarshalAs(UnmanagedType.BStr)] string p_name, [MarshalAs(UnmanagedType.I1)] out bool p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertyBool([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In, MarshalAs(UnmanagedType.I1)] bool p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeFloat([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyFloat([In, MarshalAs(UnmanagedType.BStr)] string p_name, out float p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertyFloat([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In] float p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeDouble([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyDouble([In, MarshalAs(UnmanagedType.BStr)] string p_name, out double p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertyDouble([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In] double p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeUint([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyUint([In, MarshalAs(UnmanagedType.BStr)] string p_name, out uint p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertyUint([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In] uint p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeString([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        /// <summary>
        /// The BSTR that comes back is converted to a managed string and the native copy is freed;
        /// a null BSTR becomes a null string.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyString([In, MarshalAs(UnmanagedType.BStr)] string p_name, [MarshalAs(UnmanagedType.BStr)] out string p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertyString([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In, MarshalAs(UnmanagedType.BStr)] string p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeColor([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyColor([In, MarshalAs(UnmanagedType.BStr)] string p_name, out Color p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertyColor([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In] Color p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeColorList([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        /// <summary>
        /// Every list crosses as an IListCpp interface pointer, so the element type is not visible
        /// in the signature; each IsPropertyTypeXList check is what tells the list kinds apart.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyColorList([In, MarshalAs(UnmanagedType.BStr)] string p_name, [MarshalAs(UnmanagedType.Interface)] out Melviren.ComponentSystem.IListCpp p_value);

        /// <summary>
        /// Setting a list passes the caller's IListCpp pointer in; this signature does not say
        /// whether the native side copies the list or keeps a reference to it.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertyColorList([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In, MarshalAs(UnmanagedType.Interface)] Melviren.ComponentSystem.IListCpp p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeDoubleList([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyDoubleList([In, MarshalAs(UnmanagedType.BStr)] string p_name, [MarshalAs(UnmanagedType.Interface)] out Melviren.ComponentSystem.IListCpp p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertyDoubleList([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In, MarshalAs(UnmanagedType.Interface)] Melviren.ComponentSystem.IListCpp p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeInt32List([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyInt32List([In, MarshalAs(UnmanagedType.BStr)] string p_name, [MarshalAs(UnmanagedType.Interface)] out Melviren.ComponentSystem.IListCpp p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeStringList([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyStringList([In, MarshalAs(UnmanagedType.BStr)] string p_name, [MarshalAs(UnmanagedType.Interface)] out Melviren.ComponentSystem.IListCpp p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertyStringList([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In, MarshalAs(UnmanagedType.Interface)] Melviren.ComponentSystem.IListCpp p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeVector3([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyVector3([In, MarshalAs(UnmanagedType.BStr)] string p_name, out Vector3 p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertyVector3([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In] Vector3 p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypePos([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyPos([In, MarshalAs(UnmanagedType.BStr)] string p_name, out Pos p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeAxisPair([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        /// <summary>
        /// AxisPair travels as its Int32 value, so the native side sees AxisPairLeftBottom as 0 and
        /// AxisPairTopRight as 7.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyAxisPair([In, MarshalAs(UnmanagedType.BStr)] string p_name, out AxisPair p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertyAxisPair([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In] AxisPair p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeBarSide([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        /// <summary>
        /// BarSide crosses as its number: BarSideLeftBottom as 0 and BarSideRightTop as 1.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyBarSide([In, MarshalAs(UnmanagedType.BStr)] string p_name, out BarSide p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertyBarSide([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In] BarSide p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeBoundingBox([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        /// <summary>
        /// The BoundingBox is copied out as min followed by max, in that field order.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyBoundingBox([In, MarshalAs(UnmanagedType.BStr)] string p_name, out BoundingBox p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeCursorType([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyCursorType([In, MarshalAs(UnmanagedType.BStr)] string p_name, out CursorType p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeFillPattern([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        /// <summary>
        /// FillPattern crosses as its number, from FillPatternNone at 0 to FillPatternCrossDiagonal
        /// at 10.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyFillPattern([In, MarshalAs(UnmanagedType.BStr)] string p_name, out FillPattern p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertyFillPattern([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In] FillPattern p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeLinePattern([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyLinePattern([In, MarshalAs(UnmanagedType.BStr)] string p_name, out LinePattern p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertyLinePattern([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In] LinePattern p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeLocaleLanguage([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyLocaleLanguage([In, MarshalAs(UnmanagedType.BStr)] string p_name, out LocaleLanguage p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertyLocaleLanguage([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In] LocaleLanguage p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeLogBase([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyLogBase([In, MarshalAs(UnmanagedType.BStr)] string p_name, out LogBase p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertyLogBase([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In] LogBase p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeMinMaxUint([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyMinMaxUint([In, MarshalAs(UnmanagedType.BStr)] string p_name, out MinMaxUint p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertyMinMaxUint([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In] MinMaxUint p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeOrientation([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyOrientation([In, MarshalAs(UnmanagedType.BStr)] string p_name, out Orientation p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertyOrientation([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In] Orientation p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypePointPattern([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyPointPattern([In, MarshalAs(UnmanagedType.BStr)] string p_name, out PointPattern p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertyPointPattern([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In] PointPattern p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeQuantityDouble([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyQuantityDouble([In, MarshalAs(UnmanagedType.BStr)] string p_name, out QuantityDouble p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertyQuantityDouble([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In] QuantityDouble p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeQuantityMinMaxDouble([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyQuantityMinMaxDouble([In, MarshalAs(UnmanagedType.BStr)] string p_name, out QuantityMinMaxDouble p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertyQuantityMinMaxDouble([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In] QuantityMinMaxDouble p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeRelativeViewport([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyRelativeViewport([In, MarshalAs(UnmanagedType.BStr)] string p_name, out RelativeViewport p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertyRelativeViewport([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In] RelativeViewport p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeSymbolShape([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertySymbolShape([In, MarshalAs(UnmanagedType.BStr)] string p_name, out SymbolShape p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertySymbolShape([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In] SymbolShape p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeSymbolSizeDefinition([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertySymbolSizeDefinition([In, MarshalAs(UnmanagedType.BStr)] string p_name, out SymbolSizeDefinition p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertySymbolSizeDefinition([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In] SymbolSizeDefinition p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeTitlePosition([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyTitlePosition([In, MarshalAs(UnmanagedType.BStr)] string p_name, out TitlePosition p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertyTitlePosition([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In] TitlePosition p_value);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsPropertyTypeVariableStyle([In, MarshalAs(UnmanagedType.BStr)] string p_name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetPropertyVariableStyle([In, MarshalAs(UnmanagedType.BStr)] string p_name, out VariableStyle p_value);

        /// <summary>
        /// SetPropertyVariableStyle fills the last slot of IProperties, so a new property type
        /// appended after it leaves every earlier slot unchanged.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetPropertyVariableStyle([In, MarshalAs(UnmanagedType.BStr)] string p_name, [In] VariableStyle p_value);
    }

    #endregion

    #region IUnitsConverter

    /// <summary>
    /// Implemented by managed code and called by the engine for unit conversions and display units.
    /// </summary>
    [ComImport]
    [Guid("b7e41f09-6a2c-4d85-93fb-0e8c5a1d27b6")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUnitsConverter
    {
        /// <summary>
        /// IsConvertable and IsConsistentQuantityUnit answer directly with a one-byte bool, while
        /// GetConversionFactors and GetDisplayUnits use HRESULTs, so only the latter two carry a
        /// failure status.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsConvertable([In, MarshalAs(UnmanagedType.BStr)] string fromUnits, [In, MarshalAs(UnmanagedType.BStr)] string toUnits);

        /// <summary>
        /// multiplier and offset both come back through out parameters behind a single HRESULT, so
        /// if the call fails neither value is read.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetConversionFactors([In, MarshalAs(UnmanagedType.BStr)] string quantity, [In, MarshalAs(UnmanagedType.BStr)] string fromUnits, [In, MarshalAs(UnmanagedType.BStr)] string toUnits, out double multiplier, out double offset);

        /// <summary>
        /// Takes no argument, so the answer applies to all quantities at once rather than to one of
        /// them.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool GetDisplayInPreferredUnits();

        /// <summary>
        /// The display units come back as a BSTR out parameter, which the runtime converts to a
        /// managed string.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void GetDisplayUnits([In, MarshalAs(UnmanagedType.BStr)] string quantity, [MarshalAs(UnmanagedType.BStr)] out string units);

        [MethodImplAttribute(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsConsistentQuantityUnit([In, MarshalAs(UnmanagedType.BStr)] string quantity, [In, MarshalAs(UnmanagedType.BStr)] string units);
    }

    #endregion

    #region AbsoluteViewport

    /// <summary>
    /// With no StructLayout attribute, a C# struct is laid out sequentially. These four floats take
    /// 16 bytes in declaration order, and reordering them changes what the native side reads.
    /// </summary>
    public struct AbsoluteViewport
    {
        public float x;

        public float y;

        public float width;

        public float height;
    }

    #endregion

    #region AxisPair

    /// <summary>
    /// Values are implicit and count from 0 in declaration order, so inserting an entry renumbers
    /// every entry after it as far as the native side is concerned.
    /// </summary>
    public enum AxisPair
    {
        AxisPairLeftBottom,
        AxisPairBottomLeft,
        AxisPairLeftTop,
        AxisPairTopLeft,
        AxisPairRightBottom,
        AxisPairBottomRight,
        AxisPairRightTop,
        AxisPairTopRight
    }

    #endregion

    #region BarSide

    public enum BarSide
    {
        BarSideLeftBottom,
        BarSideRightTop
    }

    #endregion

    #region BoundingBox

    /// <summary>
    /// min comes before max, and the native side fills the struct in that order.
    /// </summary>
    public struct BoundingBox
    {
        public Vector3 min;

        public Vector3 max;
    }

    #endregion

    #region ChartNodeType

    /// <summary>
    /// ChartTypeMAX gets the value 8, one past ChartTypeChartLegendEntry at 7, so it equals the
    /// number of entries before it.
    /// </summary>
    public enum ChartNodeType
    {
        ChartTypeAxisContinuous,
        ChartTypeAxisDiscrete,
        ChartTypeChartXY,
        ChartTypeMarkerBar,
        ChartTypeVariableXY,
        ChartTypeVariableStyle,
        ChartTypeVariableData,
        ChartTypeChartLegendEntry,
        ChartTypeMAX
    }

    #endregion

    #region Color

    /// <summary>
    /// Four Single channels in red, green, blue, alpha order make 16 bytes.
    /// </summary>
    public struct Color
    {
        public Single red;

        public Single green;

        public Single blue;

        public Single alpha;
    }

    #endregion

    #region Color3

    /// <summary>
    /// Three Single channels plus a ColorSpace, which as an enum is a 4-byte Int32, make 16 bytes;
    /// Color4 adds alpha before the ColorSpace and comes to 20.
    /// </summary>
    public struct Color3
    {
        public Single red;

        public Single green;

        public Single blue;

        public ColorSpace colorSpace;
    }

    #endregion

    #region Color4

    public struct Color4
    {
        public Single red;

        public Single green;

        public Single blue;

        public Single alpha;

        public ColorSpace colorSpace;
    }

    #endregion

    #region ColorSpace

    /// <summary>
    /// ColorSpaceLinear is 0, so a zero-initialised Color3 or Color4 is tagged linear.
    /// </summary>
    public enum ColorSpace
    {
        ColorSpaceLinear,
        ColorSpacesRGB,
        ColorSpaceGamma22
    }

    #endregion

    #region CursorType

    /// <summary>
    /// CursorTypeDefault is 0, which is also what an uninitialised CursorType holds; CursorTypeZoom
    /// is 10.
    /// </summary>
    public enum CursorType
    {
        CursorTypeDefault,
        CursorTypeISO,
        CursorTypePosX,
        CursorTypeNegX,
        CursorTypePosY,
        CursorTypeNegY,
        CursorTypePosZ,
        CursorTypeNegZ,
        CursorTypePan,
        CursorTypeRotate,
        CursorTypeZoom
    }

    #endregion

    #region DataRecord

    public struct DataRecord
    {
        /// <summary>
        /// node is marshalled as a bare IUnknown pointer typed as Object, so a caller has to cast
        /// or query it to reach a more specific interface.
        /// </summary>
        [MarshalAs(UnmanagedType.IUnknown)]
        public Object node;

        /// <summary>
        /// hasLocation and hasSubObjectId are one-byte flags. location and subObjectId take their
        /// place in the layout whether or not their flags are set.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool hasLocation;

        public Vector3 location;

        [MarshalAs(UnmanagedType.I1)]
        public bool hasSubObjectId;

        public UInt32 subObjectId;
    }

    #endregion

    #region DeviceFeatures

    /// <summary>
    /// Six one-byte bools, so the marshalled struct is 6 bytes with no padding between fields.
    /// </summary>
    public struct DeviceFeatures
    {
        [MarshalAs(UnmanagedType.I1)]
        public bool OpenGL_FloatingPointTextures;

        [MarshalAs(UnmanagedType.I1)]
        public bool OpenGL_GeometryInstancing;

        [MarshalAs(UnmanagedType.I1)]
        public bool OpenGL_FrameBufferObject;

        [MarshalAs(UnmanagedType.I1)]
        public bool OpenGL_HardwareGamma;

        [MarshalAs(UnmanagedType.I1)]
        public bool OpenGL_GeometryShader;

        [MarshalAs(UnmanagedType.I1)]
        public bool OpenGL_ComputeShader;
    }

    #endregion

    #region DeviceFormatRequest

    public struct DeviceFormatRequest
    {
        /// <summary>
        /// featuresToDisable embeds a whole DeviceFeatures inline, so a field added to
        /// DeviceFeatures also shifts the offsets of offscreen, software and every field after
        /// them.
        /// </summary>
        public DeviceFeatures featuresToDisable;

        [MarshalAs(UnmanagedType.I1)]
        public bool offscreen;

        [MarshalAs(UnmanagedType.I1)]
        public bool software;

        public Size initialSize;

        [MarshalAs(UnmanagedType.I1)]
        public bool enableDeviceDiagnostics;
    }

    #endregion

    #region DeviceVendor

    /// <summary>
    /// DeviceVendorUnknown is 3, not 0, so a zeroed DeviceVendor reads as DeviceVendorAMD.
    /// </summary>
    public enum DeviceVendor
    {
        DeviceVendorAMD,
        DeviceVendorNVIDIA,
        DeviceVendorMESA,
        DeviceVendorUnknown
    }

    #endregion

    #region DeviceVersion

    /// <summary>
    /// Three signed Int32 parts make 12 bytes, in major, minor, patch order.
    /// </summary>
    public struct DeviceVersion
    {
        public Int32 major;

        public Int32 minor;

        public Int32 patch;
    }

    #endregion

    #region DeviceVersionId

    /// <summary>
    /// DeviceVersionOpenGL is 0 and DeviceVersionGLSL is 1; GetDeviceVersion takes one of them.
    /// </summary>
    public enum DeviceVersionId
    {
        DeviceVersionOpenGL,
        DeviceVersionGLSL
    }

    #endregion

    #region FillPattern

    /// <summary>
    /// FillPatternNone is 0, so a default FillPattern is FillPatternNone.
    /// </summary>
    public enum FillPattern
    {
        FillPatternNone,
        FillPatternSolid,
        FillPatternDense,
        FillPatternMedium,
        FillPatternSparse,
        FillPatternHorizontal,
        FillPatternVertical,
        FillPatternCross,
        FillPatternBDiagonal,
        FillPatternFDiagonal,
        FillPatternCrossDiagonal
    }

    #endregion

    #region HAlignment

    /// <summary>
    /// HAlignCenter is 2, after HAlignRight at 1, so the numeric order is left, right, center
    /// rather than left to right.
    /// </summary>
    public enum HAlignment
    {
        HAlignLeft,
        HAlignRight,
        HAlignCenter
    }

    #endregion

    #region HorizontalEdge

    /// <summary>
    /// HorizontalEdgeBottom is 0 and HorizontalEdgeTop is 1, so a default value is the bottom edge.
    /// </summary>
    public enum HorizontalEdge
    {
        HorizontalEdgeBottom,
        HorizontalEdgeTop
    }

    #endregion

    #region Matrix4

    /// <summary>
    /// Sixteen doubles named m{column}{row}, in field order m00 to m33.
    /// </summary>
    public struct Matrix4
    {
        /// <summary>
        /// Sixteen 8-byte doubles make 128 bytes with no padding.
        /// </summary>
        public Double m00;

        public Double m01;

        public Double m02;

        public Double m03;

        public Double m10;

        public Double m11;

        public Double m12;

        public Double m13;

        public Double m20;

        public Double m21;

        public Double m22;

        public Double m23;

        public Double m30;

        public Double m31;

        public Double m32;

        public Double m33;
    }

    #endregion
}
