/*
 * A sequential, explicitly marshalled record of average hue, saturation and lightness errors, a
 * pixel count and a pixel error. The field order and MarshalAs types fix its native layout, so
 * reordering or retyping a field changes it.
 */
using ComponentSystem = Melviren.ComponentSystem;
using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.DataSpecs;
using Melviren.SceneGraphChart.Nodes;
using System.Runtime.InteropServices;

namespace Melviren.SceneGraphChart
{
    [StructLayout(LayoutKind.Sequential)]
    public struct HSLError
    {
        [MarshalAs(UnmanagedType.R8)]
        public double hAverageError;

        [MarshalAs(UnmanagedType.R8)]
        public double sAverageError;

        [MarshalAs(UnmanagedType.R8)]
        public double lAverageError;

        [MarshalAs(UnmanagedType.U4)]
        public uint pixelCount;

        [MarshalAs(UnmanagedType.R8)]
        public double pixelError;
    }
}
