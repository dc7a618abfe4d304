/*
 * Holds an immutable four-component double vector, with VectorSpecIndex giving X, Y, Z and W
 * indices 0 to 3, and prints it as "x,y,z,w". It has no equality members, so two instances with
 * the same components compare by reference and are unequal.
 */
using System;
using Melviren.SceneGraphChart.DataSpecs;

namespace Melviren.SceneGraphChart.Properties
{
    [VectorSpec(typeof(double))]
    public class Vector4
    {
        private readonly double _x;
        private readonly double _y;
        private readonly double _z;
        private readonly double _w;

        public Vector4(double x, double y, double z, double w)
        {
            _x = x;
            _y = y;
            _z = z;
            _w = w;
        }

        [VectorSpecIndex(0)]
        public double X { get { return _x; } }

        [VectorSpecIndex(1)]
        public double Y { get { return _y; } }

        [VectorSpecIndex(2)]
        public double Z { get { return _z; } }

        [VectorSpecIndex(3)]
        public double W { get { return _w; } }

        /// <summary>
        /// "x,y,z,w", the form the developer window parses back.
        /// </summary>
        public override String ToString()
        {
            // Uses the current culture; under a point decimal separator (1, 0, 0, 0.5) prints as
            // "1,0,0,0.5".
            return String.Format("{0},{1},{2},{3}", _x, _y, _z, _w);
        }
    }
}
