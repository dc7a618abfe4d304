/*
 * Implements the component's control factory, so the native engine can ask the host to open new
 * scene graph windows. Register hands a new instance to the native library, and Unregister hands
 * it null. Each creation request is queued to the UI thread. There, a SceneGraphView is built
 * around a Renderer for the given device and registered in the active workspace at the requested
 * size. Closing that view unregisters it and disposes it.
 */
using System;
using System.Runtime.InteropServices;
using View = Melmedex.UI.Views.View;
using Melviren.SceneGraphChart.View;

namespace Melviren.SceneGraphChart
{
  internal class ControlFactory : Melviren.SceneGraphChart.Components.IControlFactory
  {
    internal static void Register()
    {
      var factory = new ControlFactory();
      Melviren_SceneGraph_RegisterControlFactory(factory);
    }

    internal static void Unregister()
    {
      // Registering null marshals as a null interface, which removes the factory from the engine.
      Melviren_SceneGraph_RegisterControlFactory(null);
    }

    public void CreateTopLevelControl(Melviren.SceneGraphChart.Components.IDevice p_device, Melviren.SceneGraphChart.Components.Size p_size)
    {
      Melmedex.UI.UIManager.Instance.InvokeAsync("SceneGraph: Create Top Level Control", () => { 
        Melmedex.UI.UIManager.AssertIsUIThread("Cannot construct new Top Level Scene Control outside of the UI thread");
        // Shared across all factory instances. With a workspace named "Main", the first view is
        // named "Main.Popout.1".
        int uniqueId = System.Threading.Interlocked.Increment(ref _uniqueId);
        Melmedex.UI.Workspaces.Workspace activeWorkspace = Melmedex.UI.UIManager.Instance.GetActiveWorkspace();
        var renderer = new Renderer(p_device);
        var sceneGraphView = new SceneGraphView(activeWorkspace.Name + ".Popout." + uniqueId.ToString(), renderer, SceneGraphView.CreationFlags.Default);
        // The category string is the enum member's own name. The width and height are cast to int.
        activeWorkspace.RegisterCustomerView(Enum.GetName(typeof(Melmedex.UI.Views.ViewCategory), Melmedex.UI.Views.ViewCategory.SceneGraph), sceneGraphView, new Melmedex.UI.Toolkit.Drawing.Point(0, 0), new Melmedex.UI.Toolkit.Drawing.Size((int)p_size.width, (int)p_size.height), true);
        sceneGraphView.ViewClosed += sceneGraphView_ViewClosed;
      });
    }

    /// <summary>
    /// The view is removed from its workspace by name before it is disposed.
    /// </summary>
    private void sceneGraphView_ViewClosed(object sender, Melmedex.UI.Toolkit.EventArgs args) {
      if(!(sender is SceneGraphView))
        throw new Exception("Got ViewClosed event from a non-scenegraph view in a sg view handler.");
      SceneGraphView view = sender as SceneGraphView;
      view.Workspace.UnregisterCustomerView(view.Name);
      view.Dispose();
    }

    static ControlFactory()
    {
      _uniqueId = 0;
    }

    /// <summary>
    /// The factory object is passed to native code as an IUnknown interface pointer.
    /// </summary>
    [DllImport("SceneGraphChart.Components.dll", CallingConvention = CallingConvention.StdCall)]
    private static extern void Melviren_SceneGraph_RegisterControlFactory([MarshalAs(UnmanagedType.IUnknown)] object p_iControlFactory);

    readonly string _baseName = "SceneGraph.View";
    private static int _uniqueId;
  }
}
