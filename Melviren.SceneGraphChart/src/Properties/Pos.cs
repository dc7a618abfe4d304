/*
 * Holds an immutable pixel position and converts it to and from the Components.Pos interop value,
 * with VectorSpecIndex giving X index 0 and Y index 1.
 */
using System;
using Melviren.SceneGraphChart.DataSpecs;

namespace Melviren.SceneGraphChart.Properties
{
    /// <summary>
    /// A position in pixels.
    /// </summary>
    [VectorSpec(typeof(int))]
    public class Pos
    {
        private readonly int _x;
        private readonly int _y;

        public Pos(int x, int y)
        {
            _x = x;
            _y = y;
        }

        internal Pos(Melviren.SceneGraphChart.Components.Pos value)
            : this(value.x, value.y)
        {
        }

        [VectorSpecIndex(0)]
        public int X { get { return _x; } }

        [VectorSpecIndex(1)]
        public int Y { get { return _y; } }

        /// <summary>
        /// Builds a new interop value on every read, copying the two fields.
        /// </summary>
        internal Melviren.SceneGraphChart.Components.Pos ToInteropType
        {
            get
            {
                Melviren.SceneGraphChart.Components.Pos value;
                value.x = _x;
                value.y = _y;
                return value;
            }
        }

        internal void FreeInteropType(Melviren.SceneGraphChart.Components.Pos value)
        {
        }

        public override String ToString()
        {
            // Writes "x,y" with no spaces, so (12, -3) gives "12,-3".
            return String.Format("{0},{1}", _x, _y);
        }
    }
}
