using System;
using System.Reflection;
using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Device;
using Melviren.SceneGraphChart.Nodes;

namespace Melviren.SceneGraphChart
{
	///<summary>
	///  Renders a given scene map
	///</summary>
	public class Renderer
	{
		/// <summary>
		/// Initialize runs before any interface is taken from the device. All later calls go
		/// through casts of the same object.
		/// </summary>
		public Renderer(Components.IDevice window)
		{
			if (window == null)
				throw new NullReferenceException("Renderer cannot be initialized with a null window!");
			window.Initialize();
			
			_device = window;
			_renderer = window as ISceneRenderer;
			_eventHandler = window as IEventHandler;
			_nodePathQuery = new QueryByNodePath(window as IQueryNodePath);
			_nodePathModify = new ModifyByNodePath(_nodePathQuery);
			_selection = new SelectionSetEditor(window as ISelectionSet);
			// The setter registers with _renderer, so it must run after _renderer is assigned.
			UnitsConverter = new FrameworkUnits(true);

			// The proxy sends native modification events to OnNodeEvent and to any
			// ModificationCallback set later.
			_modificationCallbackProxy = new ModificationCallbackProxy(new EventHandler(RaiseNodeEvent));
			_renderer.RegisterModificationHandler(_modificationCallbackProxy);
		}

		//Event callback mechanism
		///<summary>
		///  Events
		///</summary>
		internal void RaiseNodeEvent(object p_sender, EventArgs p_args)
		{
			// Copying to a local keeps a handler removed on another thread from leaving a null
			// delegate between the check and the call.
			var nodeEvent = OnNodeEvent;
			if (nodeEvent != null) {
				nodeEvent(p_sender, p_args);
			}
		}
		public event EventHandler OnNodeEvent;

		//Attributes
		internal ISceneRenderer SceneRenderer
		{
			get { return _renderer; }
		}
		
		public Size Size
		{
			get { return _surfaceSize; }
		}
		
		public DeviceInfo DeviceInfo
		{
			get {
				if(_deviceInfo == null)
					_deviceInfo = new DeviceInfo(this);
				return _deviceInfo;
			}
		}
		
		//When Disposed.

		public void Dispose()
		{
			// The first call nulls _device, so later calls return here and do nothing.
			if (_device == null)
				return;

			// The root is unbound before the device is uninitialized, while the renderer is still
			// usable.
			Unbind();
			_device.Uninitialize();
			_device = null;
			_renderer = null;
			_eventHandler = null;
			_nodePathQuery = null;
			_nodePathModify = null;
			_selection = null;
		}

		//Attach to a frame queue
		///<summary>
		///  Attach to a frame queue
		///</summary>
		///<remarks>
		///  Renderer.ContextCallback = null -- would detach the root node in a frame queue
		///</remarks>
		public IContextCallback ContextCallback
		{
			set
			{
				if (value != null)
				{
					_renderer.RegisterCallbackHandler(value);
				}
				else
				{
					_renderer.UnregisterCallbackHandler();
				}
			}
		}
		
		//Register a boundary based local modification callback
		public IModificationCallback ModificationCallback
		{
			set { _modificationCallbackProxy.ModificationCallback = value; }
		}

		// Pass a callback method for UnitsConverter.
		public IUnitsConverter UnitsConverter
		{
			set
			{
				// Guards the assignment made inside the constructor, and any use after Dispose.
				if (_renderer == null)
					return;

				if (value != null) {
					_renderer.RegisterUnitsConverter(value);
				} else {
					_renderer.UnregisterUnitsConverter();
				}
			}
		}
		
		//Pass a callback object to handle native ui.
		///<summary>
		///  Pass a callback object that handles requests for native
		///  ui services (i.e. INteractiveTool int)
		///</summary>
		public IUICallback UICallback
		{
			set
			{
				if (value != null)
				{
					_eventHandler.RegisterUICallback(value);
				}
				else
				{
					_eventHandler.UnregisterUICallback();
				}
			}
		}

		///<summary>
		///  Attach to a given schema source (i.e.
		///  to apply legend coloring.
		///</summary>
		public void ApplySchema(ISchema schema)
		{
			if (schema == null)
				throw new System.ArgumentNullException("A valid schema must be applied");
			_renderer.ApplySchema(schema);
		}

		public SelectionSetEditor Selection
		{
			get { return _selection; }
		}

		public QueryByNodePath QueryByPath
		{
			get { return _nodePathQuery; }
		}

		public ModifyByNodePath ModifyByPath
		{
			get { return _nodePathModify; }
		}

		public IDisposable TransactionBoundary
		{
			// Each read creates a new boundary, which the caller must dispose.
			get { return new TransactionBoundary(); }
		}
		
		public void WatchNodeForDeletion(Node p_node)
		{
			_renderer.WatchNodeForDeletion(p_node.Model);
		}

		//Renderer methods

		///<summary>
		///  Launch SceneMap Engine for a given root node
		///</summary>
		public void Bind(Node rootNode, Core.SceneCapabilities capabilities)
		{
			// The managed root is kept so QueryBoundRootNode can return it without a native call.
			_boundRootNode = rootNode;
			_renderer.Bind(rootNode.Model, capabilities.Model);
		}
		
		public Node QueryBoundRootNode()
		{
			return _boundRootNode;
		}

		///<summary>
		///  Ends rendering (cleans up memory/state)
		///</summary>
		public void Unbind()
		{
			_boundRootNode = null;
			_renderer.Unbind();
		}
		
		public void BindLocale(Core.Locale p_locale)
		{
			_renderer.BindLocale(p_locale.Model);
		}
		
		public void RegisterRendererFactory(IBoostSharedPtr p_factory)
		{
			_renderer.RegisterRendererFactory(p_factory);
		}

		// calback to query if device version, features are supported
		internal Feature QueryDeviceFeatures()
		{
			DeviceFeatures deviceFeatures;
			_device.GetDeviceFeatures(out deviceFeatures);

			//Use Reflection to get all the different FieldInfo structures
			//and Convert them to a collection of Device.Feature enums
			Feature theFeature = Feature.None;
			// Each public bool field of DeviceFeatures must share its name with a Feature member.
			// A set flag with no match throws.
			var fields = deviceFeatures.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
			foreach(FieldInfo fieldInfo in fields) {
				bool featureValue = (bool)fieldInfo.GetValue(deviceFeatures);
				if(featureValue) {
					try {
						// Enum.Parse throws ArgumentException for an unknown name.
						Feature feature = (Feature)Enum.Parse(typeof(Feature), fieldInfo.Name);
						theFeature |= feature;
					} catch(ArgumentException) {
						throw new NotImplementedException("Unhandled Components.DeviceFeatures field: " + fieldInfo.Name);
					}
				}
			}

			return theFeature;
		}

		internal Device.Version QueryDeviceVersion(VersionId p_versionId)
		{
			DeviceVersionId deviceVersionId;

			switch(p_versionId) {
				case VersionId.OpenGL:
					deviceVersionId = DeviceVersionId.DeviceVersionOpenGL;
					break;
				case VersionId.GLSL:
					deviceVersionId = DeviceVersionId.DeviceVersionGLSL;
					break;
				default:
					throw new NotImplementedException("Unhandled Device.VersionId: " + p_versionId);
			}
			DeviceVersion deviceVersion;
			_device.GetDeviceVersion(deviceVersionId, out deviceVersion);
			// Only the major, minor and patch fields are copied from the native version.
			return new Device.Version(deviceVersion.major, deviceVersion.minor, deviceVersion.patch);
		}
		
		internal Vendor QueryDeviceVendor()
		{
			DeviceVendor deviceVendor;
			_device.GetDeviceVendor(out deviceVendor);
			Vendor? vendor;
			switch(deviceVendor) {
				case DeviceVendor.DeviceVendorAMD:
					vendor = Vendor.AMD;
					break;
				case DeviceVendor.DeviceVendorNVIDIA:
					vendor = Vendor.NVIDIA;
					break;
				case DeviceVendor.DeviceVendorMESA:
					vendor = Vendor.MESA;
					break;
				case DeviceVendor.DeviceVendorUnknown:
					vendor = Vendor.Unknown;
					break;
				default:
					throw new NotImplementedException("Unhandled Components.DeviceVendor: " + deviceVendor);
			}
			if(vendor.HasValue == false)
				throw new InvalidOperationException("Vendor query is null!");

			return (Vendor)vendor;
		}


		///<summary>
		///  Saves the rendered scene to an image file
		///</summary>
		public void SaveImage(String outputFile, uint width, uint height, ImageFormat format)
		{
			// Any format other than Bmp is written as PNG.
			ImageType pType = ImageType.ImageTypePng;
			if (format == ImageFormat.Bmp)
				pType = ImageType.ImageTypeBmp;

			Size pSize;
			pSize.width = width;
			pSize.height = height;

			// Uses the device directly, not through _renderer or _eventHandler.
			var imageWriter = _device as IImageWriter;
			imageWriter.Write(outputFile, pType, pSize);
		}

		///<summary>
		///  Saves the rendered scene to a PNG image file
		///</summary>
		public void SaveImage(String outputFile, uint width, uint height)
		{
			SaveImage(outputFile, width, height, ImageFormat.Png);
		}

		// Save the SceneMap Window to an Image file at the current surface size
		public void SaveImage(String outputFile, ImageFormat format)
		{
			// _surfaceSize stays zero until the first Resize, so calling this earlier passes a 0
			// by 0 size.
			SaveImage(outputFile, _surfaceSize.width, _surfaceSize.height, format);
		}

		//Event forwards to IEventHandler
		///<summary>
		///  Repaint a given windows surface
		///  (currently only Win32 supports this functionality)
		///</summary>
		public void Paint(IntPtr p_windowHandle)
		{
			_eventHandler.OnPaint(p_windowHandle);
		}

		///<summary>
		///  Call when window surface is resized
		///</summary>
		public void Resize(int width, int height)
		{
			// Returns when either side is non-positive, so no empty or wrapped size reaches the
			// device.
			if (height <= 0 || width <= 0)
				return;

			_surfaceSize.width = (uint)width;
			_surfaceSize.height = (uint)height;
			_eventHandler.OnResize(_surfaceSize);
		}

		///<summary>
		///  Call when window surface takes focus
		///</summary>
		public void GotFocus()
		{
			_eventHandler.OnGotFocus();
		}

		///<summary>
		///  Call when window surface loses focus
		///</summary>
		public void LostFocus()
		{
			_eventHandler.OnLostFocus();
		}

		///<summary>
		///  Call when the mouse enters the window surface
		///</summary>
		public void MouseEnter()
		{
			_eventHandler.OnMouseEnter();
		}

		///<summary>
		///  Call when the mouse leaves the window surface
		///</summary>
		public void MouseLeave()
		{
			_eventHandler.OnMouseLeave();
		}

		///<summary>
		///  Call when the mouse key is depressed
		///</summary>
		public void MouseDown(Modifier modifiers, MouseButton buttons, Pos pos)
		{
			_eventHandler.OnMouseDown(modifiers, buttons, pos);
		}

		///<summary>
		///  Call when the mouse key is released
		///</summary>
		public void MouseUp(Modifier modifiers, MouseButton buttons, Pos pos)
		{
			_eventHandler.OnMouseUp(modifiers, buttons, pos);
		}

		///<summary>
		///  Call when the mouse moves on the window surface
		///</summary>
		public void MouseMove(Modifier modifiers, Pos pos)
		{
			_eventHandler.OnMouseMove(modifiers, pos);
		}

		///<summary>
		///  Call whenever the mouse wheel is touched
		///</summary>
		public void MouseWheelScroll(Modifier modifiers, Pos pos, int delta)
		{
			_eventHandler.OnMouseWheel(modifiers, pos, delta);
		}

		///<summary>
		///  Call whenever key is depressed
		///</summary>
		public void KeyDown(Modifier modifiers, Key key)
		{
			_eventHandler.OnKeyDown(modifiers, key);
		}

		///<summary>
		///  Call whenever key is releaesd
		///</summary>
		public void KeyUp(Modifier modifiers, Key key)
		{
			_eventHandler.OnKeyUp(modifiers, key);
		}

		///<summary>
		///  Call whenever mouse button is double clicked
		///</summary>
		public void MouseDoubleClick(Modifier modifiers, MouseButton buttons, Pos pos)
		{
			_eventHandler.OnMouseDoubleClick(modifiers, buttons, pos);
		}
		
		public enum ImageFormat { Bmp, Png };

		private Components.IDevice _device;
		private ISceneRenderer _renderer;
		private IEventHandler _eventHandler;
		private QueryByNodePath _nodePathQuery;
		private ModifyByNodePath _nodePathModify;
		private SelectionSetEditor _selection;
		private Size _surfaceSize;
		private Node _boundRootNode;
		private ModificationCallbackProxy _modificationCallbackProxy;
		private Device.DeviceInfo _deviceInfo;

	}
}
