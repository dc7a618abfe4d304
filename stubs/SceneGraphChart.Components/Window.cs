// Stand-in for the native renderer SceneGraphChart.Components.dll: the window (device, scene renderer,
// node-path queries, input, selection set, image writer). It keeps the bound scene, the registered
// callbacks, the selection and the input it was given; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using Melviren.ComponentSystem;
using Melviren.ComponentSystem.Interop;
using Melviren.SceneGraphChart.Components;
using Size = Melviren.SceneGraphChart.Components.Size;

namespace SceneGraphChart.Components.StandIn
{
    /// <summary>
    /// ISceneRenderer as the window serves it: the same IID and slots, without the [Out] on the by-value
    /// widget handles, for which Mono cannot build a COM-callable wrapper.
    /// </summary>
    [ComImport, Guid("e4fa58e5-32fc-45b6-9846-569afca6d7a6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISceneRendererSlots
    {
        [PreserveSig] void RegisterCallbackHandler([In, MarshalAs(UnmanagedType.Interface)] IContextCallback p_callbacks);
        [PreserveSig] void UnregisterCallbackHandler();
        [PreserveSig] void RegisterModificationHandler([In, MarshalAs(UnmanagedType.Interface)] IModificationCallback p_callbacks);
        [PreserveSig] void UnregisterModificationHandler();
        [PreserveSig] void WatchNodeForDeletion([In, MarshalAs(UnmanagedType.Interface)] INode p_node);
        [PreserveSig] void RegisterUnitsConverter([In, MarshalAs(UnmanagedType.Interface)] IUnitsConverter p_converter);
        [PreserveSig] void UnregisterUnitsConverter();
        [PreserveSig] [return: MarshalAs(UnmanagedType.I1)] bool Bind([In, MarshalAs(UnmanagedType.Interface)] INode p_rootView, [In, MarshalAs(UnmanagedType.Interface)] INode p_sceneCapabilities);
        [PreserveSig] void BindLocale([In, MarshalAs(UnmanagedType.Interface)] INode p_locale);
        [PreserveSig] void Unbind();
        void RegisterRendererFactory([In, MarshalAs(UnmanagedType.Interface)] IBoostSharedPtr p_ptr);
        [PreserveSig] void RegisterWidget(IntPtr p_ctrl);
        [PreserveSig] void UnregisterWidget(IntPtr p_ctrl);
        [PreserveSig] void RefreshWidgetImage(IntPtr p_ctrl, int x, int y, IntPtr p_image);
        [PreserveSig] void RefreshWidgetZOrder(IntPtr p_zorderlist);
        void ApplySchema([In, MarshalAs(UnmanagedType.Interface)] ISchema p_schema);
    }

    [Guid("5cee26fb-d23e-4287-857f-3e884bdd3284"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class Window : IDevice, ISceneRendererSlots, IQueryNodePath, IEventHandler, ISelectionSet, IImageWriter
    {
        static readonly List<Window> _windows = new List<Window>();

        public class SelectionEntry
        {
            public string Path;
            public ulong? Subordinate;
            public ulong? Context;

            public bool Same(SelectionEntry p_other)
            {
                return Path == p_other.Path && Subordinate == p_other.Subordinate && Context == p_other.Context;
            }
        }

        public Window()
        {
            lock (_windows)
                _windows.Add(this);
        }

        /// <summary>The windows that are not uninitialized, newest last.</summary>
        public static IList<Window> Windows { get { lock (_windows) return _windows.ToList(); } }

        public DeviceFormatRequest FormatRequest { get; private set; }
        public IContextCallback ContextCallback { get; private set; }
        public IModificationCallback ModificationCallback { get; private set; }
        public IUnitsConverter UnitsConverter { get; private set; }
        public IUICallback UICallback { get; private set; }
        public IBoostSharedPtr RendererFactory { get; private set; }
        public ISchema Schema { get; private set; }
        public Node Root { get; private set; }
        public Node Capabilities { get; private set; }
        public Node Locale { get; private set; }
        public HashSet<Node> Watched { get; } = new HashSet<Node>();
        public List<SelectionEntry> Selection { get; } = new List<SelectionEntry>();

        /// <summary>The input taken, one line each, such as "MouseDown MouseLeft 10,20".</summary>
        public List<string> Input { get; } = new List<string>();

        // IDevice: a software device.

        public bool InitializeFormat(DeviceFormatRequest p_formatRequest)
        {
            FormatRequest = p_formatRequest;
            return true;
        }

        /// <summary>
        /// In this stub initialization always succeeds and the vendor and versions are fixed
        /// values, whatever graphics hardware the machine has.
        /// </summary>
        public bool Initialize() { return true; }
        public void GetDeviceVendor(out DeviceVendor p_value) { p_value = DeviceVendor.DeviceVendorMESA; }

        public void GetDeviceVersion(DeviceVersionId p_versionId, out DeviceVersion p_value)
        {
            p_value = p_versionId == DeviceVersionId.DeviceVersionOpenGL
                ? new DeviceVersion { major = 4, minor = 5, patch = 0 }
                : new DeviceVersion { major = 4, minor = 50, patch = 0 };
        }

        public void GetDeviceFeatures(out DeviceFeatures p_value)
        {
            DeviceFeatures off = FormatRequest.featuresToDisable;
            p_value = new DeviceFeatures
            {
                OpenGL_FloatingPointTextures = !off.OpenGL_FloatingPointTextures,
                OpenGL_GeometryInstancing = !off.OpenGL_GeometryInstancing,
                OpenGL_FrameBufferObject = !off.OpenGL_FrameBufferObject,
                OpenGL_HardwareGamma = !off.OpenGL_HardwareGamma,
                OpenGL_GeometryShader = !off.OpenGL_GeometryShader,
                OpenGL_ComputeShader = !off.OpenGL_ComputeShader
            };
        }

        public void Uninitialize()
        {
            lock (_windows)
                _windows.Remove(this);
        }

        // ISceneRenderer

        public void RegisterCallbackHandler(IContextCallback p_callbacks) { ContextCallback = p_callbacks; }
        public void UnregisterCallbackHandler() { ContextCallback = null; }
        public void RegisterModificationHandler(IModificationCallback p_callbacks) { ModificationCallback = p_callbacks; }
        public void UnregisterModificationHandler() { ModificationCallback = null; }
        public void WatchNodeForDeletion(INode p_node) { Watched.Add((Node)p_node); }
        public void RegisterUnitsConverter(IUnitsConverter p_converter) { UnitsConverter = p_converter; }
        public void UnregisterUnitsConverter() { UnitsConverter = null; }

        /// <summary>Binding a scene drops the bound locale.</summary>
        public bool Bind(INode p_rootView, INode p_sceneCapabilities)
        {
            Root = (Node)p_rootView;
            Capabilities = (Node)p_sceneCapabilities;
            Locale = null;
            return Root != null;
        }

        public void BindLocale(INode p_locale) { Locale = (Node)p_locale; }

        public void Unbind()
        {
            Root = null;
            Capabilities = null;
            Locale = null;
        }

        public void RegisterRendererFactory(IBoostSharedPtr p_ptr) { RendererFactory = p_ptr; }
        /// <summary>
        /// Widget registration, widget images and z-order have empty bodies here, so they change
        /// nothing and draw nothing.
        /// </summary>
        public void RegisterWidget(IntPtr p_ctrl) { }
        public void UnregisterWidget(IntPtr p_ctrl) { }
        public void RefreshWidgetImage(IntPtr p_ctrl, int x, int y, IntPtr p_image) { }
        public void RefreshWidgetZOrder(IntPtr p_zorderlist) { }
        public void ApplySchema(ISchema p_schema) { Schema = p_schema; }

        // IQueryNodePath: an instance path is the ids from the bound root down to the node, joined by dots.

        IEnumerable<string> PathsOf(Node p_target)
        {
            var paths = new List<string>();
            if (Root != null)
                Walk(Root, Root.Id().ToString(), p_target, paths, new HashSet<Node>());
            return paths;
        }

        static void Walk(Node p_node, string p_path, Node p_target, List<string> p_paths, HashSet<Node> p_onPath)
        {
            if (p_node == p_target)
                p_paths.Add(p_path);
            if (!p_onPath.Add(p_node))
                return;
            foreach (Node child in p_node.Children)
                Walk(child, p_path + "." + child.Id(), p_target, p_paths, p_onPath);
            p_onPath.Remove(p_node);
        }

        Node Resolve(string p_path)
        {
            string[] ids = (p_path ?? "").Split('.');
            Node node = Root;
            if (node == null || ids[0] != node.Id().ToString())
                return null;
            foreach (string id in ids.Skip(1))
            {
                node = node.Children.FirstOrDefault(c => c.Id().ToString() == id);
                if (node == null)
                    return null;
            }
            return node;
        }

        public void IsLivePath(string p_path, out bool p_isValid) { p_isValid = Resolve(p_path) != null; }
        public void GetNodeByPath(string p_path, out INode p_node) { p_node = Resolve(p_path); }
        public void GetInstancePaths(INode p_node, out IListCpp p_instancePaths) { p_instancePaths = new ListCpp<string>(PathsOf((Node)p_node)).Component; }

        public void GetMultiInstancePaths(IListCpp p_nodes, out IListCpp p_instancePaths)
        {
            p_instancePaths = new ListCpp<string>(new ListCpp<INode>(p_nodes).SelectMany(n => PathsOf((Node)n))).Component;
        }

        public void GetParentInstancePath(string p_path, out string p_parentPath)
        {
            int dot = p_path.LastIndexOf('.');
            p_parentPath = dot < 0 ? "" : p_path.Substring(0, dot);
        }

        // IEventHandler: input is taken and not handled, but a right-button release asks for a context menu.

        public void RegisterUICallback(IUICallback p_cb) { UICallback = p_cb; }
        public void UnregisterUICallback() { UICallback = null; }

        bool Take(string p_input)
        {
            Input.Add(p_input);
            return false;
        }

        public bool OnGotFocus() { return Take("GotFocus"); }
        public bool OnLostFocus() { return Take("LostFocus"); }
        public bool OnMouseEnter() { return Take("MouseEnter"); }
        public bool OnMouseLeave() { return Take("MouseLeave"); }
        public bool OnMouseDown(Modifier p_mod, MouseButton p_but, Pos p_pos) { return Take(string.Format("MouseDown {0} {1},{2} {3}", p_but, p_pos.x, p_pos.y, p_mod)); }
        public bool OnMouseMove(Modifier p_mod, Pos p_pos) { return Take(string.Format("MouseMove {0},{1} {2}", p_pos.x, p_pos.y, p_mod)); }
        public bool OnMouseWheel(Modifier p_mod, Pos p_pos, int p_delta) { return Take(string.Format("MouseWheel {0} {1},{2} {3}", p_delta, p_pos.x, p_pos.y, p_mod)); }
        public bool OnMouseDoubleClick(Modifier p_mod, MouseButton p_but, Pos p_pos) { return Take(string.Format("MouseDoubleClick {0} {1},{2} {3}", p_but, p_pos.x, p_pos.y, p_mod)); }
        public bool OnKeyDown(Modifier p_mod, Key p_key) { return Take(string.Format("KeyDown {0} {1}", p_key.key, p_mod)); }
        public bool OnKeyUp(Modifier p_mod, Key p_key) { return Take(string.Format("KeyUp {0} {1}", p_key.key, p_mod)); }
        public bool OnPaint(IntPtr p_deviceId) { return Take(string.Format("Paint {0}", p_deviceId)); }

        public bool OnMouseUp(Modifier p_mod, MouseButton p_but, Pos p_pos)
        {
            Take(string.Format("MouseUp {0} {1},{2} {3}", p_but, p_pos.x, p_pos.y, p_mod));
            return p_but == MouseButton.MouseRight && UICallback != null && UICallback.OnShowContextMenu(p_pos);
        }

        public bool OnResize(Size p_size)
        {
            return Take(string.Format("Resize {0}x{1}", p_size.width, p_size.height));
        }

        // ISelectionSet: every change is echoed to the context callback; nothing changed, no echo.

        static IEnumerable<SelectionEntry> Entries(IListCpp p_paths, IListCpp p_pathFlags, IListCpp p_idStream)
        {
            var flags = new ListCpp<int>(p_pathFlags).ToList();
            var ids = new Queue<ulong>(new ListCpp<ulong>(p_idStream));
            int i = 0;
            foreach (string path in new ListCpp<string>(p_paths))
            {
                int flag = flags[i++];
                var entry = new SelectionEntry { Path = path };
                if ((flag & (int)MultiSelectEntryFlags.MultiSelectEntryHasSubordinate) != 0)
                    entry.Subordinate = ids.Dequeue();
                if ((flag & (int)MultiSelectEntryFlags.MultiSelectEntryHasContext) != 0)
                    entry.Context = ids.Dequeue();
                yield return entry;
            }
        }

        static SelectionEntry Entry(string p_path, bool p_hasSubordinate, ulong p_subordinate, bool p_hasContext, ulong p_context)
        {
            return new SelectionEntry { Path = p_path, Subordinate = p_hasSubordinate ? p_subordinate : (ulong?)null, Context = p_hasContext ? p_context : (ulong?)null };
        }

        void Change(IEnumerable<SelectionEntry> p_entries, bool p_add)
        {
            var changed = new List<SelectionEntry>();
            foreach (SelectionEntry entry in p_entries)
            {
                SelectionEntry present = Selection.FirstOrDefault(e => e.Same(entry));
                if (p_add && present == null && changed.All(e => !e.Same(entry)))
                {
                    Selection.Add(entry);
                    changed.Add(entry);
                }
                else if (!p_add && present != null)
                {
                    Selection.Remove(present);
                    changed.Add(present);
                }
            }
            IContextCallback callback = ContextCallback;
            if (changed.Count == 0 || callback == null)
                return;
            callback.SelectionBlockBegin();
            foreach (SelectionEntry e in changed)
            {
                if (p_add)
                    callback.SelectionAdd(e.Path, Resolve(e.Path), e.Subordinate.HasValue, e.Subordinate ?? 0, e.Context.HasValue, e.Context ?? 0, false, new Vector3(), false, new Pos());
                else
                    callback.SelectionRem(e.Path, Resolve(e.Path), e.Subordinate.HasValue, e.Subordinate ?? 0, e.Context.HasValue, e.Context ?? 0, false, new Vector3(), false, new Pos());
            }
            callback.SelectionBlockEnd();
        }

        public void AddSelection(string p_path, bool p_hasSubordinate, ulong p_subordinate, bool p_hasContext, ulong p_context)
        {
            Change(new[] { Entry(p_path, p_hasSubordinate, p_subordinate, p_hasContext, p_context) }, true);
        }

        public void RemSelection(string p_path, bool p_hasSubordinate, ulong p_subordinate, bool p_hasContext, ulong p_context)
        {
            Change(new[] { Entry(p_path, p_hasSubordinate, p_subordinate, p_hasContext, p_context) }, false);
        }

        public void AddMultiSelection(IListCpp p_path, IListCpp p_pathFlags, IListCpp p_idStream) { Change(Entries(p_path, p_pathFlags, p_idStream), true); }
        public void RemMultiSelection(IListCpp p_path, IListCpp p_pathFlags, IListCpp p_idStream) { Change(Entries(p_path, p_pathFlags, p_idStream), false); }

        public void ClearSelection()
        {
            IContextCallback callback = ContextCallback;
            if (Selection.Count == 0)
                return;
            Selection.Clear();
            if (callback == null)
                return;
            callback.SelectionBlockBegin();
            callback.SelectionClear();
            callback.SelectionBlockEnd();
        }

        // IImageWriter: a blank image of the asked size.

        public void Write(string p_file, ImageType p_type, Size p_size)
        {
            if (p_size.width == 0 || p_size.height == 0)
                throw new ArgumentException(string.Format("Cannot write a {0}x{1} image.", p_size.width, p_size.height));
            // The file holds a blank white bitmap of the asked size, not a rendering of the bound
            // scene; BMP is written only for ImageTypeBmp, and PNG for any other type.
            using (var bitmap = new Bitmap((int)p_size.width, (int)p_size.height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(System.Drawing.Color.White);
                bitmap.Save(p_file, p_type == ImageType.ImageTypeBmp ? ImageFormat.Bmp : ImageFormat.Png);
            }
        }

        // Notices from the scene.

        /// <summary>Whether the node is in the bound scene: the root and what it reaches through children and references.</summary>
        bool Contains(Node p_node)
        {
            var seen = new HashSet<Node>();
            var open = new Stack<Node>();
            if (Root != null)
                open.Push(Root);
            while (open.Count > 0)
            {
                Node node = open.Pop();
                if (node == p_node)
                    return true;
                if (seen.Add(node))
                    foreach (Node next in node.Children.Concat(node.ReferencedNodes))
                        open.Push(next);
            }
            return false;
        }

        internal static void PropertyChanged(Node p_node, string p_name, object p_value)
        {
            foreach (Window window in Windows)
            {
                IModificationCallback callback = window.ModificationCallback;
                if (callback != null && window.Contains(p_node))
                    callback.PropertyChange(p_node, p_name, new BoostSharedPtr(p_value));
            }
        }

        /// <summary>A watched node that lost its last parent is reported deleted with a lifetime event (event-args type 1).</summary>
        internal static void NodeOrphaned(Node p_node)
        {
            foreach (Window window in Windows)
            {
                IModificationCallback callback = window.ModificationCallback;
                if (!window.Watched.Remove(p_node) || callback == null)
                    continue;
                var args = new Node(200 + (int)SceneEventArgsType.SceneEventArgsNodeLifetimeEventArgs);
                args.Define("deleted", "Int32List", new List<object> { p_node.Id() });
                callback.NodeEvent(p_node, args);
            }
        }
    }
}
