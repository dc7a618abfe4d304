/*
 * Static entry point to the native image comparison. Two image paths, a jitter value and a
 * diff-image path are passed to the component library, and its double result is returned
 * unchanged.
 */
using System;
using System.Runtime.InteropServices;

namespace Melviren.SceneGraphChart
{
  public class ImageCompare
  {
    public static double CompareImages(string p_first, string p_second, uint p_jitter, string p_diffImage)
    {
      return Melviren_SceneGraph_CompareImages(p_first, p_second, p_jitter, p_diffImage);
    }

    /// <summary>
    /// Each path is marshalled as a BSTR through the interop assembly's custom marshaler. The
    /// jitter is sent as an unsigned 32-bit value, and the result is read as an 8-byte float.
    /// </summary>
    [DllImport("SceneGraphChart.Components.dll", CallingConvention = CallingConvention.StdCall)]
    [return: MarshalAs(UnmanagedType.R8)]
    private static extern double Melviren_SceneGraph_CompareImages([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Melviren.ComponentSystem.Interop.BSTRMarshaler, Melviren.ComponentSystem.Interop, Version=18.2.0.0, Culture=neutral, PublicKeyToken=10c0a3c2beb7d597")] string p_first, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Melviren.ComponentSystem.Interop.BSTRMarshaler, Melviren.ComponentSystem.Interop, Version=18.2.0.0, Culture=neutral, PublicKeyToken=10c0a3c2beb7d597")] string p_second, [MarshalAs(UnmanagedType.U4)] uint p_jitter, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Melviren.ComponentSystem.Interop.BSTRMarshaler, Melviren.ComponentSystem.Interop, Version=18.2.0.0, Culture=neutral, PublicKeyToken=10c0a3c2beb7d597")] string p_diffImage);
  }
}
