using System;
using Melviren.SceneGraphChart.DataSpecs;

namespace Melviren.SceneGraphChart.Properties
{
    /// <summary>
    /// Rotation quaternion: A, B and C are the vector part (x, y, z) and D is the scalar part (w).
    /// </summary>
    [VectorSpec(typeof(double))]
    public class Quaternion
    {
        private readonly double _a;
        private readonly double _b;
        private readonly double _c;
        private readonly double _d;

        public Quaternion(double a, double b, double c, double d)
        {
            _a = a;
            _b = b;
            _c = c;
            _d = d;
        }

        [VectorSpecIndex(0)]
        public double A { get { return _a; } }

        [VectorSpecIndex(1)]
        public double B { get { return _b; } }

        [VectorSpecIndex(2)]
        public double C { get { return _c; } }

        [VectorSpecIndex(3)]
        public double D { get { return _d; } }

        /// <summary>
        /// The quaternion scaled to length one.
        /// </summary>
        public Quaternion Normalized
        {
            get
            {
                double length = Math.Sqrt(_a * _a + _b * _b + _c * _c + _d * _d);
                return new Quaternion(_a / length, _b / length, _c / length, _d / length);
            }
        }

        /// <summary>
        /// Rotates p_vector by this (unit) quaternion.
        /// </summary>
        public Vector3 Apply(Vector3 p_vector)
        {
            var u = new Vector3(_a, _b, _c);
            double uv = u.X * p_vector.X + u.Y * p_vector.Y + u.Z * p_vector.Z;
            double uu = u.X * u.X + u.Y * u.Y + u.Z * u.Z;
            Vector3 uxv = Vector3.Cross(u, p_vector);
            double s = _d * _d - uu;
            return new Vector3(2 * uv * u.X + s * p_vector.X + 2 * _d * uxv.X,
                               2 * uv * u.Y + s * p_vector.Y + 2 * _d * uxv.Y,
                               2 * uv * u.Z + s * p_vector.Z + 2 * _d * uxv.Z);
        }

        /// <summary>
        /// "a,b,c,d", the form the developer window parses back.
        /// </summary>
        public override String ToString()
        {
            return String.Format("{0},{1},{2},{3}", _a, _b, _c, _d);
        }
    }
}
