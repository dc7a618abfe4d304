/*
 * Holds an immutable pair of doubles, with VectorSpecIndex giving X index 0 and Y index 1, and
 * prints it as "x,y".
 */
using System;
using Melviren.SceneGraphChart.DataSpecs;

namespace Melviren.SceneGraphChart.Properties
{
    [VectorSpec(typeof(double))]
    public class Vector2
    {
        private readonly double _x;
        private readonly double _y;

        public Vector2(double x, double y)
        {
            _x = x;
            _y = y;
        }

        [VectorSpecIndex(0)]
        public double X { get { return _x; } }

        [VectorSpecIndex(1)]
        public double Y { get { return _y; } }

        /// <summary>
        /// "x,y", the form the developer window parses back.
        /// </summary>
        public override String ToString()
        {
            // String.Format uses the current culture: (1.5, 2) prints as "1.5,2" with a point
            // decimal separator but as "1,5,2" with a comma one.
            return String.Format("{0},{1}", _x, _y);
        }
    }
}
