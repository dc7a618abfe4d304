/*
 * Compares two images in HSL space through the native component library, with either a
 * caller-supplied or a default set of tolerances. The native call fills an HSLError structure
 * passed by reference, and that structure is what the caller receives.
 */
using System;
using System.Runtime.InteropServices;

namespace Melviren.SceneGraphChart
{
  public class ImageCompareHSL
  {
    public static HSLError CompareImages(string p_first, string p_second, HSLToleranceClass p_tolerance, string p_diffImage)
    {
      HSLError error = new HSLError();
      // Only the filled-in error structure is returned; the native call's double result is not.
      Melviren_SceneGraph_CompareImagesHSL(p_first, p_second, p_tolerance.Tolerance, p_diffImage, ref error);
      return error;
    }

    public static HSLError CompareImages(string p_first, string p_second, string p_diffImage)
    {
      HSLError error = new HSLError();
      // A new HSLToleranceClass supplies the default tolerances, for example a hue tolerance of
      // 0.05 and a jitter of 2.
      HSLToleranceClass tolerance = new HSLToleranceClass();
      Melviren_SceneGraph_CompareImagesHSL(p_first, p_second, tolerance.Tolerance, p_diffImage, ref error);
      return error;
    }

    /// <summary>
    /// The tolerance is passed by value. The error is passed by ref, so the native side writes
    /// directly into the caller's structure.
    /// </summary>
    [DllImport("SceneGraphChart.Components.dll", CallingConvention = CallingConvention.StdCall)]
    [return: MarshalAs(UnmanagedType.R8)]
    private static extern double Melviren_SceneGraph_CompareImagesHSL(
      [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Melviren.ComponentSystem.Interop.BSTRMarshaler, Melviren.ComponentSystem.Interop, Version=18.2.0.0, Culture=neutral, PublicKeyToken=10c0a3c2beb7d597")]
      string
      p_first,
      [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Melviren.ComponentSystem.Interop.BSTRMarshaler, Melviren.ComponentSystem.Interop, Version=18.2.0.0, Culture=neutral, PublicKeyToken=10c0a3c2beb7d597")]
      string
      p_second,
      HSLTolerance
      p_tolerance,
      [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Melviren.ComponentSystem.Interop.BSTRMarshaler, Melviren.ComponentSystem.Interop, Version=18.2.0.0, Culture=neutral, PublicKeyToken=10c0a3c2beb7d597")]
      string
      p_diffImage,
      ref HSLError
      p_error);
  }
}
