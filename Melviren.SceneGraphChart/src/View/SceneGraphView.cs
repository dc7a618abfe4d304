using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Core;
using Melviren.SceneGraphChart.Device;
using Melviren.SceneGraphChart.Events.Cursor;
using Melviren.SceneGraphChart.Nodes;
using Melviren.SceneGraphChart.Properties;
using Melmedex.UI;
using Melmedex.UI.Attributes;
using Melmedex.UI.Toolkit;
using Melmedex.UI.Toolkit.Drawing;
using Melmedex.UI.Views;
using Melmedex.Utilities.Sdk;
using Melviren.SceneGraphChart.Testing;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Size = Melmedex.UI.Toolkit.Drawing.Size;
using Version = Melviren.SceneGraphChart.Device.Version;

namespace Melviren.SceneGraphChart.View
{
    /// <summary>Main GUI SceneGraph View
    /// Must not be used with Open/Close pairs; DisposeDown is implied</summary>
    [RegisterView(ViewName, ViewCategory.Graphics)]
    public class SceneGraphView : Melmedex.UI.Views.View, Melmedex.Core.Events.IEventObserver, IUserPreferenceObserver
    {
        /// <summary>Value of the name property for the view.</summary>
        public const string ViewName = "GraphScene";
        // backwards-compatible constant, can be replaced by the above ViewName constant when we can break backwards compatibility
        public const string ViewNameForComponent = ViewName;
        /// <summary>Tab text for this view.</summary>
        private readonly string Title = Melmedex.Core.Locale.Message.Format("Scene");

        /// <summary>Extra creation flags for the view.</summary>
        [Flags]
        public enum CreationFlags
        {
            /// <summary>Default behaviours.</summary>
            Default = 0,
            // Performance and Rendering Quality
            /// <summary>Perform gamma correction during rendering. Will not support some older hardware.</summary>
            GammaCorrection = 1 << 0,
            // native bit structures cannot be translated correctly into Melmedex.Utilities.BitFlags.<Flags>
            /// <summary>Disable the use of geometry shaders for rendering. This disables features such as:
            /// * Opaque Translucency Mode.
            /// * Future expansion of shader support will also be affected</summary>
            DisableGeometryShaders = 1 << 1,
            // Hooks and Logging
            /// <summary>Enable Device capability diagnostics. This includes:
            /// - Debug log messages to the run log if the device does not meet minimum capabilities to host and run the viewer
            /// - Bugreport output of the device, enabled features, and supported capabilities.
            /// - Debug and Crash log messages to the run log of the device capabilities.
            /// - Bug reported messages containing information about the device used to host the viewer, including vendor name,
            ///   enabled features, and shader versions.</summary>
            EnableDeviceDiagnostics = 1 << 2,
            /// <summary>Enable the single scene graph locale object.
            /// If enabled, use SceneGraphView.Locale to manipulate it as required for your application.
            /// Flouted by:
            /// * EnableLocaleChangeTracking enabling locale change tracking.</summary>
            EnableSceneGraphLocale = 1 << 3,
            /// <summary>Enable the handling and tracking of locale changes and updating of the scene graph appropriately.
            /// Enables:
            /// * EnableSceneGraphLocale enabling the single scene graph locale object.</summary>
            EnableLocaleChangeTracking = 1 << 4,
        }

        /// <summary>Produces a tooltip text for a transient hit record.</summary>
        [Published]
        public delegate string ToolTipDelegate(HitRecord hr);
        
        internal enum DeveloperWindowMode
        {
            Light,
            Full
        }
        
        /// <summary>
        /// Builds the developer window once and reuses it afterwards; each call reloads it from the
        /// current root node, which is null while no scene is bound.
        /// </summary>
        internal void ShowAndRefreshDeveloperWindow(DeveloperWindowMode mode)
        {
            if (_developerWindow == null)
                _developerWindow = new SceneNodeTree();
            _developerWindow.Load(RootNode, mode);
        }

        /// <summary>
        /// A string to be shown in the ViewList. View not default featured.
        /// </summary>
        public override string ViewMenuText
        {
            get
            {
                return Title;
            }
        }
        
        #region Private members
        // Mouse cursors
        Window _glwin;
        /// <summary>
        /// Filled by LoadCursors in the constructor; SetCursor assumes they are set before any
        /// cursor event comes in.
        /// </summary>
        Cursor _cursorISO, _cursorPosX, _cursorNegX, _cursorPosY, _cursorNegY, _cursorPosZ, _cursorNegZ;
        Cursor _cursorPan, _cursorRotate, _cursorZoom;

        HitRecord _transientSelection;

        /// <summary>
        /// Static and shared by every view, so it is subscribed only once, when the first view is
        /// constructed. Later views find it already subscribed.
        /// </summary>
        static NodeEventObserver _staticNodeEventObserver = new NodeEventObserver();
        ToolTipDelegate _toolTipDelegate;
        ModificationCallback.PublishDelegate _publishDelegate;
        ModificationCallback.PublishDelegate _publishDelegateInternal;
        UserPreferenceHandler _userPreferenceHandler;
        SceneNodeTree _developerWindow;
        /// <summary>
        /// Every Bind passes this one capabilities object to the renderer, so changes made through
        /// Capabilities apply to each scene bound afterwards.
        /// </summary>
        SceneCapabilities _capabilities = new NodeFactory().Create<SceneCapabilities>();
        Locale _locale = new NodeFactory().Create<Locale>();
        /// <summary>Creation flags for the view.</summary>
        private readonly CreationFlags _creationFlags;
        /// <summary>
        /// The locale change handler is created only when both of these flags are set. Either flag
        /// alone does not create it.
        /// </summary>
        private readonly CreationFlags _requiredLocaleChangedHandlerFlags = CreationFlags.EnableSceneGraphLocale | CreationFlags.EnableLocaleChangeTracking;

        /// <summary>
        /// Must run on the UI thread. The event handlers reach it only through _glwin.BeginInvoke.
        /// Cursor types not listed here fall back to the default cursor.
        /// </summary>
        void SetCursor(CursorType cursorType)
        {
            switch (cursorType)
            {
                case CursorType.CursorTypeISO: _glwin.SetCursor(_cursorISO); break;
                case CursorType.CursorTypePosX: _glwin.SetCursor(_cursorPosX); break;
                case CursorType.CursorTypeNegX: _glwin.SetCursor(_cursorNegX); break;
                case CursorType.CursorTypePosY: _glwin.SetCursor(_cursorPosY); break;
                case CursorType.CursorTypeNegY: _glwin.SetCursor(_cursorNegY); break;
                case CursorType.CursorTypePosZ: _glwin.SetCursor(_cursorPosZ); break;
                case CursorType.CursorTypeNegZ: _glwin.SetCursor(_cursorNegZ); break;
                case CursorType.CursorTypePan: _glwin.SetCursor(_cursorPan); break;
                case CursorType.CursorTypeRotate: _glwin.SetCursor(_cursorRotate); break;
                case CursorType.CursorTypeZoom: _glwin.SetCursor(_cursorZoom); break;

                default: _glwin.SetCursor(Cursors.Default); break;
            }
        }

        /// <summary>
        /// Each cursor is looked up by the image file name without its extension, so every file
        /// name here has to match the key used just below it.
        /// </summary>
        void LoadCursors()
        {
            string f = SceneGraphAddin.SessionSettings.ImagePath();
            ImageLibrary lib = new ImageLibrary();
            lib.AddImageFromFile(f + @"/cursorISO.png");
            lib.AddImageFromFile(f + @"/cursorPosX.png");
            lib.AddImageFromFile(f + @"/cursorNegX.png");
            lib.AddImageFromFile(f + @"/cursorPosY.png");
            lib.AddImageFromFile(f + @"/cursorNegY.png");
            lib.AddImageFromFile(f + @"/cursorPosZ.png");
            lib.AddImageFromFile(f + @"/cursorNegZ.png");
            lib.AddImageFromFile(f + @"/cursorPan.png");
            lib.AddImageFromFile(f + @"/cursorRotate.png");
            lib.AddImageFromFile(f + @"/cursorZoom.png");
            _cursorISO = new Cursor(lib["cursorISO"]);
            _cursorPosX = new Cursor(lib["cursorPosX"]);
            _cursorNegX = new Cursor(lib["cursorNegX"]);
            _cursorPosY = new Cursor(lib["cursorPosY"]);
            _cursorNegY = new Cursor(lib["cursorNegY"]);
            _cursorPosZ = new Cursor(lib["cursorPosZ"]);
            _cursorNegZ = new Cursor(lib["cursorNegZ"]);
            _cursorPan = new Cursor(lib["cursorPan"]);
            _cursorRotate = new Cursor(lib["cursorRotate"]);
            _cursorZoom = new Cursor(lib["cursorZoom"]);
        }

        /// <summary>Publishes an event on the UI manager event bus from the UI thread.</summary>
        void UIManagerPublishEvent(Melmedex.Core.Events.IEvent p_event)
        {
            // Queued to the window's UI thread because the renderer may raise modification events
            // from another thread.
            _glwin.BeginInvoke(new OperationDelegate(() => Melmedex.UI.UIManager.Instance.EventManager.Publish(p_event)), null);
        }

        /// <summary>Handles internal renderer events, such as cursor changes.</summary>
        void UIManagerPublishInternalEvent(Melmedex.Core.Events.IEvent p_event)
        {
            // The exact type is compared, so subclasses of NodeEvent are ignored. Only cursor
            // changes are handled at present; other internal arguments are dropped.
            if (p_event.GetType() == typeof(Events.NodeEvent))
            {
                Events.NodeEvent nodeEvent = p_event as Events.NodeEvent;
                Events.InternalEventArgs internalArgs = nodeEvent.EventArgs as Events.InternalEventArgs;
                Type argsType = internalArgs.GetType();
                if (argsType == typeof(CursorChangeEventArgs))
                {
                    CursorChangeEventArgs cursorArgs = internalArgs as CursorChangeEventArgs;
                    _glwin.BeginInvoke(new OperationDelegate(() => SetCursor(cursorArgs.CursorType)), null);
                }
            }
        }

        /// <summary>Forwards an event to the framework event manager.</summary>
        void FrameworkPublishEvent(Melmedex.Core.Events.IEvent p_event)
        {
            Melmedex.Core.Events.EventManager.FrameworkInstance.Receive(p_event);
        }
        #endregion

        #region Constructor / Destructor
        /// <summary>Constructs a new Scenegraph Viewer.
        /// Must construct in the UI-thread context.</summary>
        /// <param name="name">Name of the Viewer</param>
        public SceneGraphView(string name) : this(name, Window.CreateRenderer(SceneGraphAddin.SessionSettings.UseSoftwareGL(), CreationFlags.Default), CreationFlags.Default) { }

        /// <summary>Constructs a new Scenegraph Viewer.
        /// Must construct in the UI-thread context.</summary>
        /// <param name="name">Name of the Viewer</param>
        /// <param name="creationFlags">Special creation flags</param>
        public SceneGraphView(string name, CreationFlags creationFlags) : this(name, Window.CreateRenderer(SceneGraphAddin.SessionSettings.UseSoftwareGL(), creationFlags), creationFlags) { }

        /// <summary>
        /// The order matters. The flags must be stored before the locale checks, the publish
        /// delegates must be chosen before the ModificationCallback is built, and the cursors must
        /// be loaded before any cursor event can arrive.
        /// </summary>
        internal SceneGraphView(string name, Renderer p_renderer, CreationFlags p_creationFlags = CreationFlags.Default) : base(name)
        {
            Melmedex.UI.UIManager.AssertIsUIThread("Cannot construct a scenegraph view outside of the UI thread.");
            _creationFlags = p_creationFlags;
            _tabText = Melmedex.Core.Locale.Message.Format("Scene");
            _toolTipDelegate = null;
            _glwin = new Window(p_renderer);
            _glwin.Renderer.ContextCallback = new ContextCallback(this);
            if ((_creationFlags & CreationFlags.EnableSceneGraphLocale) != 0)
            {
                UpdateLocale(_locale);
            }
            // Locale tracking needs both flags. EnableLocaleChangeTracking on its own does not
            // turn on the scene graph locale here.
            if ((_creationFlags & _requiredLocaleChangedHandlerFlags) == _requiredLocaleChangedHandlerFlags)
            {
                _userPreferenceHandler = new UserPreferenceHandler(this);
            }
            LoadCursors();

            // When the view is not interactive, events go to the framework event manager and no
            // internal publisher is set up. The ModificationCallback then gets a null internal
            // delegate, and cursor change events are not delivered.
            if (Melmedex.UI.UIManager.IsRunningInteractively)
            {
                if (!Melmedex.UI.UIManager.Instance.EventManager.IsObserverSubscribed(_staticNodeEventObserver))
                    Melmedex.UI.UIManager.Instance.EventManager.Subscribe(_staticNodeEventObserver, new NodeEventFilter());
                _publishDelegate = this.UIManagerPublishEvent;
                _publishDelegateInternal = this.UIManagerPublishInternalEvent;
            }
            else
            {
                // The shared observer is subscribed once on the framework manager.
                if (!Melmedex.Core.Events.EventManager.FrameworkInstance.IsObserverSubscribed(_staticNodeEventObserver))
                    Melmedex.Core.Events.EventManager.FrameworkInstance.Subscribe(_staticNodeEventObserver, new NodeEventFilter());
                _publishDelegate = this.FrameworkPublishEvent;
            }
            _glwin.Renderer.ModificationCallback = new ModificationCallback(_publishDelegate, _publishDelegateInternal, Name);

            UICallback cb = new UICallback(_glwin);
            cb.ShowContextMenu += UICallback_ShowContextMenu;
            _glwin.Renderer.UICallback = cb;

            // The instance is not stored in a field; it is left to register itself with the
            // renderer.
            new UnitSystemObserver(_glwin.Renderer, OptionsHelper.UseProjectUnit);

            Control = _glwin;
            // The filter lets in only transient selection events whose view is a SceneGraphView.
            // Receive then narrows them down to this view.
            Melmedex.UI.UIManager.Instance.EventManager.Subscribe(this, new FilterTransientSelection());
        }

        private bool UICallback_ShowContextMenu(Control sender, Point p_pos)
        {
            // The menu is suppressed only when the variable is exactly "1" and the web UI view is
            // embedded in this view. In every other case the menu is shown and true is returned.
            if (Environment.GetEnvironmentVariable(@"MELMEDEX_DISABLE_GRAPHICS_CONTEXT_MENU") == @"1")
            {
                if (Melmedex.UI.UIManager.Instance.GetActiveWorkspace().GetView(@"WebUIView") is IEmbeddedView embeddedView && embeddedView.Host == this)
                {
                    return false;  // don't show a context menu for the web UI's built-in graphics viewport
                }
            }
            ShowContextMenu(sender);
            return true;
        }

        /// <summary>
        /// Set once for the process. Any value of the variable, even an empty one, turns on the
        /// debug tooltip fallback in Receive.
        /// </summary>
        private readonly static bool SHOWDEBUG = Environment.GetEnvironmentVariable("MELMEDEX_FRAMEWORK_DEVELOPMENT") == null ? false : true;
        #endregion

        #region Forwarders

        ///<summary>Registers an input event listener.
        /// (De-)Registrations is transaction-safe in respect of Dispatch() calls.</summary>
        ///<param name="eventListener">InputEventListener to register.</param>
        ///<return>IDisposable object. Dispose it to unregister the Listener again.</return>
        public IDisposable RegisterInputEventListener(InputEventListener eventListener)
        {
            return _glwin.RegisterInputEventListener(eventListener);
        }

        /// <summary>Saves the current viewer image to a file.
        /// Must be called on the UI thread.</summary>
        /// <param name="file">File name to save.</param>
        /// <param name="p_size">Width and Height of the Viewer window.</param>
        /// <param name="p_format">ImageFormat of the image file to be saved.</param>
        public void SaveImage(string file, Size p_size, ImageFormat p_format)
        {
            if (string.IsNullOrEmpty(file))
            {
                throw new NullReferenceException("Null or empty file name provided for image grab");
            }

            // The default case throws, so only Png and Bmp reach the renderer. The starting value
            // only satisfies definite assignment.
            Renderer.ImageFormat imageFormat = Renderer.ImageFormat.Png;
            switch (p_format)
            {
                default: throw new Exception("Unsupported image output format!");
                case ImageFormat.Png:
                    {
                        imageFormat = Renderer.ImageFormat.Png;
                        break;
                    }
                case ImageFormat.Bmp:
                    {
                        imageFormat = Renderer.ImageFormat.Bmp;
                        break;
                    }
            }

            // Casting to uint makes a negative width or height wrap to a very large value. Callers
            // must pass sizes of zero or more.
            _glwin.Renderer.SaveImage(file, (uint)p_size.Width, (uint)p_size.Height, imageFormat);
        }

        /// <summary>Structural change transaction boundary.
        /// Returns an IDisposable class instance.
        /// Manage IDisposable.Dispose() to finish the batch, which commits the changes.
        /// Repaint will be done upon Finish(), so it's a good way to force repainting.</summary>
        public IDisposable TransactionBoundary
        {
            get
            {
                return _glwin.Renderer.TransactionBoundary;
            }
        }
        #endregion

        #region Custom Properties
        /// <summary>Binds a scene/root node to the display.</summary>
        public Node Bind
        {
            set
            {
                Node bindNode = value;
                if (bindNode == null)
                {
                    _glwin.Renderer.Unbind();
                }
                else
                {
                    _glwin.Renderer.Bind(bindNode, _capabilities);
                }

                // Binding a new scene resets the renderer's locale, so the stored locale is bound
                // again after every bind or unbind.
                if ((_creationFlags & CreationFlags.EnableSceneGraphLocale) != 0)
                {
                    //reset locale
                    Locale = _locale;
                }
            }
        }

        /// <summary>Gets the root node.</summary>
        /// <returns>The root node of the scene graph - null if no scene graph has yet been bound to the view.</returns>
        internal Node RootNode
        {
            get
            {
                return _glwin.Renderer.QueryBoundRootNode();
            }
        }

        /// <summary>
        /// Scenegraph Locale object holding general information regarding the scene.
        /// </summary>
        public Locale Locale
        {
            get
            {
                return _locale;
            }
            set
            {
                // The renderer is updated before the field, so the getter only ever returns a
                // locale the renderer has accepted.
                _glwin.Renderer.BindLocale(value);
                _locale = value;
            }
        }

        /// <summary>
        /// IUserPreferenceObserver implementation
        /// </summary>
        void IUserPreferenceObserver.LocaleChanged()
        {
            UpdateLocale(_locale);
        }

        private void UpdateLocale(Locale p_locale)
        {
            if (p_locale != null)
            {
                p_locale.Culture = System.Globalization.CultureInfo.CurrentCulture.Name;
                // Convert.ToChar throws if the culture's separator is not exactly one character
                // long.
                p_locale.Preferred.Decimal = Convert.ToChar(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                p_locale.Preferred.Thousands = Convert.ToChar(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator);
            }
        }

        /// <summary>
        /// Register a RendererFactory with the underlying Renderer instance
        /// </summary>
        /// <param name="p_generator">Renderer Factory</param>
        public void RegisterRendererFactory(IBoostSharedPtr p_generator)
        {
            _glwin.Renderer.RegisterRendererFactory(p_generator);
        }

        /// <summary>Read-write property to set custom tooltips detached from the node properties.
        /// Is called when transient hit property changes. Failing to provide a valid transient
        /// HitRecord is possible if the HitRecord is invalidated by clicking away.
        /// Called on UI thread.</summary>
        public ToolTipDelegate TooltipDelegate { set { _toolTipDelegate = value; } }

        /// <summary>Read only Transient selection property. The transient selection is
        /// a candidate selection set which the user can pick from by using the tab-key.</summary>
        public HitRecord TransientSelection
        {
            get
            {
                return _transientSelection;
            }
            internal set
            {
                // Setting null publishes a clear event, and any other value publishes a change
                // event. Publishing is skipped without an error when there is no UI manager or
                // event bus.
                _transientSelection = value;
                Melmedex.Core.Events.StandardEvent e = null;
                if (_transientSelection == null) e = new Melmedex.UI.UITransientSelectionClearEvent(this);
                else e = new Melmedex.UI.UITransientSelectionChangeEvent<HitRecord>(this, _transientSelection);
                if (UIManager.Instance != null && UIManager.Instance.EventManager != null)
                {
                    UIManager.Instance.EventManager.Publish(e);
                }
            }
        }

        private SelectionSetEditor Selection { get { return _glwin.Renderer.Selection; } }

        internal void BaseAddSelection(HitRecord rec)
        {
            base.DoAddSelection<HitRecord>(new HitRecord[] { rec }, false);
        }

        internal void BaseRemSelection(HitRecord rec)
        {
            base.DoRemoveSelection<HitRecord>(new HitRecord[] { rec }, false);
        }

        internal void BaseClearSelection()
        {
            base.DoRemoveSelection<HitRecord>(false);
        }

        /// <summary>Called to perform selection.</summary>
        /// <typeparam name="T">The type Node or Hit record.</typeparam>
        /// <param name="items">Hit records to add.</param>
        /// <param name="fireEvent">Receiver ignores the event if set to true.</param>
        protected override void DoAddSelection<T>(IEnumerable<T> items, bool fireEvent)
        {
            // HitRecords go straight to the renderer's selection set, and fireEvent is not used on
            // that path. Every other type goes to the base view.
            if (typeof(T) == typeof(HitRecord))
            {
                // This magic generic conversion happens all the time in the COM layer of Workbench-- why won't C# do it?
                Selection.AddSelection(items as IEnumerable<HitRecord>);
            }
            else
            {
                // CAUTION: should select based on node properties! Not certain how to do this.
                base.DoAddSelection(items, fireEvent);
            }
        }

        /// <summary>Called to perform unselection.</summary>
        /// <typeparam name="T">Node could be a class Node; HitRecord could be a class HitRecord.</typeparam>
        /// <param name="items">Intances of the class Node or HitRecord to be removed from the view.</param>
        /// <param name="fireEvent">Receiver ignores the event if set to true.</param>
        protected override void DoRemoveSelection<T>(IEnumerable<T> items, bool fireEvent)
        {
            if (typeof(T) == typeof(HitRecord))
            {
                // This magic generic conversion happens all the time in the COM layer of Workbench-- why won't C# do it?
                Selection.RemSelection(items as IEnumerable<HitRecord>);
            }
            else
            {
                // CAUTION: should select based on node properties! Not certain how to do this.
                base.DoRemoveSelection(items, fireEvent);
            }
        }

        /// <summary>Called to clear all selected items.</summary>
        /// <typeparam name="T">Node could be a class Node; HitRecord could be a class HitRecord.</typeparam>
        /// <param name="fireEvent">Receiver ignores the event if set to true.</param>
        protected override void DoRemoveSelection<T>(bool fireEvent)
        {
            if (typeof(T) == typeof(HitRecord))
            {
                Selection.ClearSelection();
            }
            else
            {
                // CAUTION: The code doesn't know how to handle Node class, thus it calls the base function
                base.DoRemoveSelection<T>(fireEvent);
            }
        }

        /// <summary>Called to perform selection.</summary>
        /// <typeparam name="T">Node could be a class Node; HitRecord could be a class HitRecord.</typeparam>
        /// <param name="items">Intances of the class Node or HitRecord to set as the selection set.</param>
        protected override void DoSetSelection<T>(IEnumerable<T> items)
        {
            if (typeof(T) == typeof(HitRecord))
            {
                // Selection may produce a number of events; only the last one matters.
                // Rather than clear and reselect incrementally, we do a single
                // atomic selection operation; certainly more expensive, but far fewer
                // events so that resizing the faceted surfaces isn't O(N^2).
                using (TransactionBoundary)
                {
                    Selection.ClearSelection();
                    Selection.AddSelection(items as IEnumerable<HitRecord>);
                }
            }
            else
            {
                base.DoSetSelection(items);
            }
        }

        protected override void DoClearSelection(bool fireEvent)
        {
            // The renderer selection and the base selection are cleared inside one transaction, so
            // listeners see a single change.
            using(SelectionChangeTransaction)
            {
                Selection.ClearSelection();
                base.DoClearSelection(fireEvent);
            }
        }

        /// <summary>Query interface for the rendering thread.</summary>
        public QueryByNodePath QueryByPath
        {
            get
            {
                return _glwin.Renderer.QueryByPath;
            }
        }

        /// <summary>Modification interface for the rendering thread.</summary>
        public ModifyByNodePath ModifyByPath
        {
            get
            {
                return _glwin.Renderer.ModifyByPath;
            }
        }
        #endregion

        #region Framework Callbacks
        /// <summary>UI Manager event filter that tracks transient selection.
        /// The View does not receive the selection otherwise.</summary>
        private class FilterTransientSelection : Melmedex.Core.Events.IEventFilter
        {
            public bool IsMatch(Melmedex.Core.Events.IEvent eventInfo)
            {
                if (eventInfo.Name == "Transient Selection Changed"
                  || eventInfo.Name == "Transient Selection Cleared")
                {
                    // A correctly named event of the wrong type throws instead of being ignored,
                    // so the mismatch shows up at once.
                    if (!(eventInfo is IUITransientSelectionEvent))
                        throw new Exception(string.Format("Expected UITransientSelectionEvent, found {0}", eventInfo.GetType()));
                    IUITransientSelectionEvent evt = eventInfo as IUITransientSelectionEvent;
                    return evt.View is SceneGraphView;               // well, what else can occur?
                }
                return false;
            }
        }

        /// <summary> Receive notification of transient selection events and update the tooltip.
        /// Called on the UI thread by the UIManager event bus.</summary>
        /// <param name="eventInfo">UIManager event object.</param>
        public void Receive(Melmedex.Core.Events.IEvent eventInfo)
        {
            if (eventInfo.Name == "Transient Selection Changed" ||
                eventInfo.Name == "Transient Selection Cleared")
            {
                if (eventInfo is IUITransientSelectionEvent)
                {
                    IUITransientSelectionEvent evt = eventInfo as IUITransientSelectionEvent;
                    if (evt.View == this)            // well, what else can occur?
                    {
                        // The tooltip is built later on the window's thread. It reads
                        // _transientSelection at that point, which may have changed since the
                        // event was raised.
                        _glwin.BeginInvoke(new OperationDelegate(delegate
                                            {
                                                string tip = "";
                                                // A custom delegate takes priority and is called
                                                // even when the selection is null. Without one, the
                                                // node label is used, or the record info when the
                                                // label is empty and debug mode is on.
                                                if (_toolTipDelegate != null) tip = _toolTipDelegate(_transientSelection);
                                                else if (_transientSelection != null)
                                                {
                                                    tip = _transientSelection.Node.Label;
                                                    if (String.IsNullOrEmpty(tip) && SHOWDEBUG)
                                                        tip = _transientSelection.RecordInfo;
                                                }
                                                if (String.IsNullOrEmpty(tip)) _glwin.ToolTipText = "";
                                                else _glwin.ToolTipText = tip;
                                            }), null);
                    }
                }
            }
        }
        #endregion

        #region Public External Methods
        /// <summary>
        /// Allow an application to explicitly specify a Schema to use for looking up Colors.
        /// </summary>
        /// <param name="schema">an implementation of a Schema</param>
        public void ApplySchema(ISchema schema)
        {
            _glwin.Renderer.ApplySchema(schema);
        }

        /// <summary>
        /// The SceneCapabilities object controlling the supported feature set.
        /// </summary>
        public SceneCapabilities Capabilities
        {
            get { return _capabilities; }
        }

        /// <summary>
        /// Query the Graphics Device's OpenGL Version
        /// </summary>
        public Version VersionOpenGL { get { return _glwin.Renderer.DeviceInfo.VersionOpenGL; } }

        /// <summary>
        /// Query the Graphics Device's GLSL Version
        /// </summary>
        public Version VersionGLSL { get { return _glwin.Renderer.DeviceInfo.VersionGLSL; } }

        /// <summary>
        /// Query the Graphics Device's supported features
        /// </summary>
        public Feature DeviceFeatures { get { return _glwin.Renderer.DeviceInfo.Features; } }

        /// <summary>
        /// Query the Graphics Device's Vendor
        /// </summary>
        public Vendor DeviceVendor { get { return _glwin.Renderer.DeviceInfo.Vendor; } }

        /// <summary>
        /// Query whether the Graphics Device can have properties setup with a high level of assurrance.
        /// </summary>
        public bool DeviceIsSupportedHardware { get { return _glwin.Renderer.DeviceInfo.IsSupportedHardware; } }
        #endregion
    }
}
