/*
 * Hosts the 3D scene in a toolkit GraphicsControl and links that control to a Renderer.
 * CreateRenderer builds a native device and wraps it in a Renderer, and the constructor wires the
 * control's widget registration and refresh events to the renderer's scene renderer. Each paint,
 * size, focus, mouse and key override converts the toolkit arguments into Components types and
 * calls the renderer, then the base handler. For mouse and key input it then calls every
 * registered InputEventListener. Listeners join through RegisterInputEventListener, whose
 * disposable token removes them again, and SetCursor passes cursor changes to them whenever any
 * exist.
 */
using System;
using System.Collections.Generic;

using Melmedex.UI.Toolkit.Drawing;

namespace Melviren.SceneGraphChart {
    /// <summary>
    /// A control that can paint 3D graphics.  
    /// </summary>
    /// <remarks>
    /// This control uses the GraphicsControl infrastructure.
    /// This class provides the glue that maps the events of the
    /// control onto the renderer.
    /// </remarks>
    public class Window : Melmedex.UI.Toolkit.GraphicsControl, IDevice {
        /// <summary>
        /// The returned token is the only way to unregister; disposing it removes the listener from
        /// this window's set.
        /// </summary>
        internal IDisposable RegisterInputEventListener(InputEventListener eventListener)
        {
            // Set.Add returns false for a listener already present, so registering the same
            // instance twice throws ArgumentException.
            if (_inputEventListeners.Add(eventListener))
            {
                return new UnregisterInputEventListener(_inputEventListeners, eventListener);
            }
            throw new ArgumentException("The given event listener was already registered and cannot be registered again.");
        }

        /// <summary>
        /// Subclasses get a hardware renderer with default creation flags.
        /// </summary>
        protected Window() : this(CreateRenderer(false, View.SceneGraphView.CreationFlags.Default)) { }

        internal static SceneGraphChart.Renderer CreateRenderer(bool p_useSoftwareRenderer, View.SceneGraphView.CreationFlags creationFlags)
        {
            Melviren.SceneGraphChart.Components.IDevice win = new Melviren.SceneGraphChart.Components.Window();
            // The device starts at 0 by 0; OnSizeChanged later passes the real size through
            // Renderer.Resize.
            Melviren.SceneGraphChart.Components.Size size = new Melviren.SceneGraphChart.Components.Size() { width = 0, height = 0 };

            Melviren.SceneGraphChart.Components.DeviceFormatRequest request =  new Melviren.SceneGraphChart.Components.DeviceFormatRequest()
            {
               initialSize = size,
               offscreen = false,
               software = p_useSoftwareRenderer
            };

            // Gamma is opt-in: hardware gamma is disabled unless GammaCorrection is set, whereas
            // geometry shaders are disabled only when DisableGeometryShaders is set.
            if((creationFlags & View.SceneGraphView.CreationFlags.GammaCorrection) == 0) {
              request.featuresToDisable.OpenGL_HardwareGamma = true;
            }
            if((creationFlags & View.SceneGraphView.CreationFlags.DisableGeometryShaders) != 0) {
               request.featuresToDisable.OpenGL_GeometryShader = true;
            }
            if((creationFlags & View.SceneGraphView.CreationFlags.EnableDeviceDiagnostics) != 0) {
               request.enableDeviceDiagnostics = true;
            }
            // The format is initialized on the device before the Renderer wraps it.
            win.InitializeFormat(request);

            return new Melviren.SceneGraphChart.Renderer(win);
        }

        internal Window(SceneGraphChart.Renderer p_renderer) 
        {
            _renderer = p_renderer;
            // Each handler below forwards one GraphicsControl event to the matching scene renderer
            // method, so child widget registration, removal, image refresh and z-order changes all
            // go to the scene renderer.
            Components.ISceneRenderer renderer = _renderer.SceneRenderer;

            SetRegisterControlEventHandler(
                new Melmedex.UI.Toolkit.GraphicsControlEvents.RegisterControl(renderer.RegisterWidget));

            SetUnregisterControlEventHandler(
                new Melmedex.UI.Toolkit.GraphicsControlEvents.UnregisterControl(renderer.UnregisterWidget));

            SetRefreshControlImageEventHandler(
                new Melmedex.UI.Toolkit.GraphicsControlEvents.RefreshControlImage(renderer.RefreshWidgetImage));

            SetRefreshZOrderEventHandler(
                new Melmedex.UI.Toolkit.GraphicsControlEvents.RefreshZOrder(renderer.RefreshWidgetZOrder));
        }

        /// <summary>
        /// The _disposed guard turns repeated calls into no-ops, so the renderer is disposed at
        /// most once, and always before the base control.
        /// </summary>
        public override void Dispose() {
         if (_disposed) {
            return;
         }

         if (_renderer != null) {
            _renderer.Dispose();
            _renderer = null;
         }
         _disposed = true;
         base.Dispose();
      }

        /// <summary>
        /// Control interface.
        /// </summary>
        ///
        public Renderer Renderer { get { return _renderer; } }


        protected override void OnPaint(Melmedex.UI.Toolkit.Drawing.PaintEventArgs args) 
        {
           // After Dispose the renderer is gone, so painting only logs to the console and returns.
           if (_disposed) {
              System.Console.WriteLine("SceneGraphChart.Window : renderer must be initialized before calling OnPaint!");
              return;
           }

            // The handle is recorded on the first paint and must stay the same for the window's
            // lifetime; if a later paint sees a different Handle, it throws instead of painting.
            if (_handle == System.IntPtr.Zero)
            {
                _handle = Handle;
            }
            else if (_handle != Handle)
            {
                throw new Exception("SceneGraphChart.Window - device handle changed unexpectedly.");
            }

            _renderer.Paint( _handle );
        }

        /// <summary>
        /// Once disposed, this and every focus and input override below only logs in place of
        /// calling the renderer, but still calls the base handler and, where present, the
        /// listeners.
        /// </summary>
        protected override void OnSizeChanged(Melmedex.UI.Toolkit.SizeChangedEventArgs args) 
        {
            if(!_disposed) {
               _renderer.Resize(args.Width, args.Height);
            }
            else {
               System.Console.WriteLine("SceneGraphChart.Window : renderer must be initialized before calling OnSizeChanged!");
            }
            base.OnSizeChanged(args);
        }

        /// <summary>
        /// Focus changes, like size changes, reach only the renderer and the base control;
        /// listeners are not told.
        /// </summary>
        protected override void OnGotFocus(Melmedex.UI.Toolkit.EventArgs args) 
        {
            if (!_disposed) {
              _renderer.GotFocus();
            }
            else {
               System.Console.WriteLine("SceneGraphChart.Window : renderer must be initialized before calling OnGotFocus!");
            }
            base.OnGotFocus(args);
        }

        protected override void OnLostFocus(Melmedex.UI.Toolkit.EventArgs args) 
        {
            if (!_disposed) {
              _renderer.LostFocus();
            }
            else {
               System.Console.WriteLine("SceneGraphChart.Window : renderer must be initialized before calling OnLostFocus!");
            }
            base.OnLostFocus(args);
        }

        protected override void OnMouseEnter(Melmedex.UI.Toolkit.EventArgs args) 
        {
            if (!_disposed) {
              _renderer.MouseEnter();
            }
            else {
               System.Console.WriteLine("SceneGraphChart.Window : renderer must be initialized before calling OnMouseEnter!");
            }
            base.OnMouseEnter(args);

            // Listeners run after the renderer and the base handler, so they see each event only
            // after both have handled it.
            foreach (InputEventListener eventListener in _inputEventListeners)
            {
                eventListener.OnMouseEnter(args);
            }
        }

        protected override void OnMouseLeave(Melmedex.UI.Toolkit.EventArgs args) 
        {
            if (!_disposed) {
              _renderer.MouseLeave();
            }
            else {
               System.Console.WriteLine("SceneGraphChart.Window : renderer must be initialized before calling OnMouseLeave!");
            }
            base.OnMouseLeave(args);
            
            foreach (InputEventListener eventListener in _inputEventListeners)
            {
                eventListener.OnMouseLeave(args);
            }
        }

        protected override void OnMouseDown(Melmedex.UI.Toolkit.MouseEventArgs args) 
        {
            if (!_disposed) {
              _renderer.MouseDown(GetKeyboardModifiers(args.Modifiers),
                                  GetMouseButtons(args),
                                  GetMousePosition(args));
            }
            else {
               System.Console.WriteLine("SceneGraphChart.Window : renderer must be initialized before calling OnMouseDown!");
            }
            base.OnMouseDown(args);

            foreach (InputEventListener eventListener in _inputEventListeners)
            {
                eventListener.OnMouseDown(args);
            }
        }

        protected override void OnMouseUp(Melmedex.UI.Toolkit.MouseEventArgs args) 
        {
            if (!_disposed) {
              _renderer.MouseUp(GetKeyboardModifiers(args.Modifiers),
                                GetMouseButtons(args),
                                GetMousePosition(args));
            }
            else {
               System.Console.WriteLine("SceneGraphChart.Window : renderer must be initialized before calling OnMouseUp!");
            }
            base.OnMouseUp(args);

            foreach (InputEventListener eventListener in _inputEventListeners)
            {
                eventListener.OnMouseUp(args);
            }
        }

        protected override void OnMouseMove(Melmedex.UI.Toolkit.MouseEventArgs args) 
        {
            if (!_disposed) {
              // Moves carry no button state; the renderer gets only modifiers and position.
              _renderer.MouseMove(GetKeyboardModifiers(args.Modifiers), 
                                  GetMousePosition(args));
            }
            else {
               System.Console.WriteLine("SceneGraphChart.Window : renderer must be initialized before calling OnMouseMove!");
            }
            base.OnMouseMove(args);

            foreach (InputEventListener eventListener in _inputEventListeners)
            {
                eventListener.OnMouseMove(args);
            }
        }

        protected override void OnMouseWheel(Melmedex.UI.Toolkit.MouseEventArgs args) 
        {
            if (!_disposed) {
              // The wheel Delta from the toolkit is passed to the renderer unchanged.
              _renderer.MouseWheelScroll(GetKeyboardModifiers(args.Modifiers),
                                         GetMousePosition(args),
                                         args.Delta);
            }
            else {
               System.Console.WriteLine("SceneGraphChart.Window : renderer must be initialized before calling OnMouseWheel!");
            }
            base.OnMouseWheel(args);

            foreach (InputEventListener eventListener in _inputEventListeners)
            {
                eventListener.OnMouseWheel(args);
            }
        }

        /// <summary>
        /// Key events send the modifiers together with the key, so Ctrl+A reaches the renderer as
        /// ModifierCtrl plus the key value of A.
        /// </summary>
        protected override void OnKeyDown(Melmedex.UI.Toolkit.KeyEventArgs args) 
        {
            if (!_disposed) {
              _renderer.KeyDown(GetKeyboardModifiers(args.Modifiers),
                                GetKeyboardKeys(args));
            }
            else {
               System.Console.WriteLine("SceneGraphChart.Window : renderer must be initialized before calling OnKeyDown!");
            }
            base.OnKeyDown(args);

            foreach (InputEventListener eventListener in _inputEventListeners)
            {
                eventListener.OnKeyDown(args);
            }
        }

        protected override void OnKeyUp(Melmedex.UI.Toolkit.KeyEventArgs args) 
        {
            if (!_disposed) {
              _renderer.KeyUp(GetKeyboardModifiers(args.Modifiers),
                              GetKeyboardKeys(args));
            }
            else {
               System.Console.WriteLine("SceneGraphChart.Window : renderer must be initialized before calling OnKeyUp!");
            }
            base.OnKeyUp(args);

            foreach (InputEventListener eventListener in _inputEventListeners)
            {
                eventListener.OnKeyUp(args);
            }
        }

        protected override void OnMouseDoubleClick(Melmedex.UI.Toolkit.MouseEventArgs args)
        {
            if (!_disposed)
            {
                _renderer.MouseDoubleClick( GetKeyboardModifiers(args.Modifiers), 
                                            GetMouseButtons(args),
                                            GetMousePosition(args));
            }
            else
            {
                System.Console.WriteLine("SceneGraphChart.Window : renderer must be initialized before calling OnMouseDoubleClick!");
            }
            base.OnMouseDoubleClick(args);

            foreach (InputEventListener eventListener in _inputEventListeners)
            {
                eventListener.OnMouseDoubleClick(args);
            }
        }

        /// <summary>
        /// Each toolkit modifier bit maps to one Components flag, with Menu standing for Alt;
        /// Control|Shift gives ModifierCtrl|ModifierShift, and no modifier keys give ModifierNone.
        /// </summary>
        static SceneGraphChart.Components.Modifier GetKeyboardModifiers(Melmedex.UI.Toolkit.Keys keys)
        {
            Components.Modifier modifiers = Components.Modifier.ModifierNone;

            if ((keys & Melmedex.UI.Toolkit.Keys.Control) == Melmedex.UI.Toolkit.Keys.Control)
            {
                modifiers |= Components.Modifier.ModifierCtrl;
            }
            if ((keys & Melmedex.UI.Toolkit.Keys.Menu) == Melmedex.UI.Toolkit.Keys.Menu)
            {
                modifiers |= Components.Modifier.ModifierAlt;
            }
            if ((keys & Melmedex.UI.Toolkit.Keys.Shift) == Melmedex.UI.Toolkit.Keys.Shift)
            {
                modifiers |= Components.Modifier.ModifierShift;
            }

            return modifiers;
        }

        static Components.Key GetKeyboardKeys(Melmedex.UI.Toolkit.KeyEventArgs args)
        {
            Components.Key key = new Components.Key();
            // The toolkit key value is passed through unchanged, so both sides must use the same
            // key codes.
            key.key = args.KeyValue;
            return key;
        }

        /// <summary>
        /// Components.Pos is a struct filled field by field; both fields are set before it is
        /// returned.
        /// </summary>
        static SceneGraphChart.Components.Pos GetMousePosition(Melmedex.UI.Toolkit.MouseEventArgs args) 
        {
            SceneGraphChart.Components.Pos p;
            p.x = args.X;
            p.y = args.Y;
            return p;
        }

        /// <summary>
        /// Compares args.Button for equality, so at most one Components button is set per event;
        /// any button other than left, right or middle yields 0.
        /// </summary>
        static SceneGraphChart.Components.MouseButton GetMouseButtons(Melmedex.UI.Toolkit.MouseEventArgs args) 
        {
            SceneGraphChart.Components.MouseButton b = 0;
            if( args.Button == Melmedex.UI.Toolkit.MouseButton.Left ) {
               b |= Components.MouseButton.MouseLeft;
            }
            if( args.Button == Melmedex.UI.Toolkit.MouseButton.Right ) {
               b |= Components.MouseButton.MouseRight;
            }
            if( args.Button == Melmedex.UI.Toolkit.MouseButton.Middle ) {
               b |= Components.MouseButton.MouseMiddle;
            }
            return b;
        }

        private class UnregisterInputEventListener : IDisposable
        {
            /// <summary>
            /// A token made with this constructor holds no set, so its Dispose does nothing.
            /// </summary>
            public UnregisterInputEventListener()
            {
            }

            public UnregisterInputEventListener(Melmedex.Utilities.Collections.Set<InputEventListener> listeners, InputEventListener item)
            {
                _toRemove = item;
                _inputEventListeners = listeners;
            }

            public void Dispose()
            {
                // Clearing both fields after removal turns a second Dispose into a no-op, so it
                // cannot remove the same listener once it has been registered again.
                if (_inputEventListeners != null)
                {
                    _inputEventListeners.Remove(_toRemove);
                    _inputEventListeners = null;
                    _toRemove = null;
                }
            }

            InputEventListener _toRemove;
            Melmedex.Utilities.Collections.Set<InputEventListener> _inputEventListeners;
        }

        internal void SetCursor(Melmedex.UI.Toolkit.Cursor cursor)
        {
            // With no listeners, the control sets its own cursor; once any listener is registered,
            // the listeners receive the cursor and the control's Cursor is left as it is.
            if (_inputEventListeners.Count == 0)
            {
                Cursor = cursor;
            }
            else
            {
                foreach (InputEventListener eventListener in _inputEventListeners)
                {
                    eventListener.OnCursorChange(cursor);
                }
            }
        }
        
        Renderer _renderer;
        bool _disposed = false;

        /// <summary>
        /// Zero until the first OnPaint records the control's handle.
        /// </summary>
        IntPtr _handle = IntPtr.Zero;

        /// <summary>
        /// Allows event listeners monitor Window events by registering an InputEventListener.
        /// </summary>
        Melmedex.Utilities.Collections.Set<InputEventListener> _inputEventListeners = new Melmedex.Utilities.Collections.Set<InputEventListener>();
    }
}
