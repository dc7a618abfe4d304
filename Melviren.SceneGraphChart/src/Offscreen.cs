/*
 * Creates an offscreen rendering device. A window is set up with the requested frame buffer size
 * and with software or hardware rendering, then wrapped in a renderer that this object owns and
 * disposes.
 */
using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Properties;

namespace Melviren.SceneGraphChart
{
  public class Offscreen : IDevice, System.IDisposable
  {
    public Offscreen(bool p_useSoftwareRenderer, Melviren.SceneGraphChart.Properties.Size p_frameBufferSize)
    {
      Components.Window window = new Components.Window();
      DeviceFormatRequest request = default(DeviceFormatRequest);
      Components.Size size;
      size.width = p_frameBufferSize.Width;
      size.height = p_frameBufferSize.Height;
      request.initialSize = size;
      request.offscreen = true;
      request.software = p_useSoftwareRenderer;
      window.InitializeFormat(request);
      _renderer = new Renderer(window);
    }

    private Renderer _renderer;
    public void Dispose()
    {
      // Clears the field after disposing, so later calls do nothing and Renderer then returns
      // null.
      if (_renderer != null)
      {
        _renderer.Dispose();
        _renderer = null;
      }
    }

    public Renderer Renderer
    {
      get
      {
        return _renderer;
      }
    }
  }
}
