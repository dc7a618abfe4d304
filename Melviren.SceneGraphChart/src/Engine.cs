/*
 * Ties the native engine's lifetime to this object. The constructor boots the component library
 * with a configuration and an error handler, and Dispose shuts it down. In both cases a false
 * result from the native call is turned into an exception. The static helpers are thin wrappers
 * around the two native entry points.
 */
using System;
using System.Runtime.InteropServices;
using Melviren.SceneGraphChart.Components;


namespace Melviren.SceneGraphChart
{
  public class Engine : IDisposable
  {
    public Engine(IConfiguration p_config, IErrorHandler p_errorHandler)
    {
      var rv = Bootup(p_config, p_errorHandler);
      if(false == rv)
        throw new Exception("SceneGraph.Engine - failed to boot up.");
    }

    public void Dispose()
    {
      if(false == Shutdown())
        throw new Exception("SceneGraph.Engine - failed to shutdown correctly.");
    }

    private static bool Bootup(IConfiguration p_config, IErrorHandler p_errorHandler)
    {
      return Melviren_SceneGraph_Bootup(p_config, p_errorHandler);
    }

    private static bool Shutdown()
    {
      return Melviren_SceneGraph_Shutdown();
    }
    /// <summary>
    /// I1 marshals the native return value as a one-byte boolean.
    /// </summary>
    [DllImport("SceneGraphChart.Components.dll", CallingConvention = CallingConvention.StdCall)]
    [return: MarshalAs(UnmanagedType.I1)]
    private static extern bool Melviren_SceneGraph_Bootup([MarshalAs(UnmanagedType.IUnknown)] object p_iConfiguration, [MarshalAs(UnmanagedType.IUnknown)] object p_iErrorHandler);

    [DllImport("SceneGraphChart.Components.dll", CallingConvention = CallingConvention.StdCall)]
    [return: MarshalAs(UnmanagedType.I1)]
    private static extern bool Melviren_SceneGraph_Shutdown();
  }
}
