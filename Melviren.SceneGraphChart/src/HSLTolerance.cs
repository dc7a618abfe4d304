/*
 * A sequential, explicitly marshalled record of hue, saturation and lightness tolerances, white,
 * black and gray points and an unsigned jitter value. As with HSLError, field order and MarshalAs
 * types fix the native layout, so fields must not be reordered or retyped.
 */
using ComponentSystem = Melviren.ComponentSystem;
using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.DataSpecs;
using Melviren.SceneGraphChart.Nodes;
using System.Runtime.InteropServices;

namespace Melviren.SceneGraphChart
{
    [StructLayout(LayoutKind.Sequential)]
    public struct HSLTolerance
    {
        [MarshalAs(UnmanagedType.R8)]
        public double hTolerance;

        [MarshalAs(UnmanagedType.R8)]
        public double sTolerance;

        [MarshalAs(UnmanagedType.R8)]
        public double lTolerance;

        [MarshalAs(UnmanagedType.R8)]
        public double whitePoint;

        [MarshalAs(UnmanagedType.R8)]
        public double blackPoint;

        [MarshalAs(UnmanagedType.R8)]
        public double grayPoint;

        [MarshalAs(UnmanagedType.U4)]
        public uint jitter;
    }
}
