/*
 * Holds an immutable three-component double vector with value equality, conversion to and from the
 * Components.Vector3 interop value, and helpers for normalising, the cross product and the
 * rotation between two directions. PlanerAngle builds on Cross and Normalize and returns a
 * Quaternion whose A, B and C take the axis part and D the scalar part. Equality and hashing both
 * use the exact component values.
 */
using System;
using Melviren.SceneGraphChart.DataSpecs;

namespace Melviren.SceneGraphChart.Properties
{
    /// <summary>
    /// Immutable 3-D vector. Equality compares the three components.
    /// </summary>
    [VectorSpec(typeof(double))]
    public class Vector3
    {
        private readonly double _x;
        private readonly double _y;
        private readonly double _z;

        /// <summary>
        /// Leaves all three components at zero.
        /// </summary>
        public Vector3()
        {
        }

        public Vector3(double x, double y, double z)
        {
            _x = x;
            _y = y;
            _z = z;
        }

        internal Vector3(Melviren.SceneGraphChart.Components.Vector3 value)
            : this(value.x, value.y, value.z)
        {
        }

        [VectorSpecIndex(0)]
        public double X { get { return _x; } }

        [VectorSpecIndex(1)]
        public double Y { get { return _y; } }

        [VectorSpecIndex(2)]
        public double Z { get { return _z; } }

        /// <summary>
        /// Public static form of the internal constructor, usable from outside the assembly.
        /// </summary>
        public static Vector3 MelvirenV3toVector3(Melviren.SceneGraphChart.Components.Vector3 value)
        {
            return new Vector3(value);
        }

        public Melviren.SceneGraphChart.Components.Vector3 ToMelvirenVector3()
        {
            var value = new Melviren.SceneGraphChart.Components.Vector3();
            value.x = _x;
            value.y = _y;
            value.z = _z;
            return value;
        }

        /// <summary>
        /// Same as ToMelvirenVector3; each read builds a new interop value.
        /// </summary>
        internal Melviren.SceneGraphChart.Components.Vector3 ToInteropType
        {
            get { return ToMelvirenVector3(); }
        }

        internal void FreeInteropType(Melviren.SceneGraphChart.Components.Vector3 value)
        {
        }

        /// <summary>
        /// The vector scaled to length one; a zero vector is returned as it is.
        /// </summary>
        public static Vector3 Normalize(Vector3 p_value)
        {
            // Example: (3, 0, 4) has length 5 and becomes (0.6, 0, 0.8); a length of zero returns
            // the same instance and so avoids dividing by zero.
            double length = Math.Sqrt(p_value._x * p_value._x + p_value._y * p_value._y + p_value._z * p_value._z);
            return length == 0 ? p_value : new Vector3(p_value._x / length, p_value._y / length, p_value._z / length);
        }

        /// <summary>
        /// The shortest rotation that turns the unit vector p_from onto the unit vector p_to.
        /// </summary>
        public static Quaternion PlanerAngle(Vector3 p_from, Vector3 p_to)
        {
            // For unit vectors the dot product is the cosine of the angle between them.
            double dot = p_from._x * p_to._x + p_from._y * p_to._y + p_from._z * p_to._z;
            // Below -0.999999 (within about 0.08 degrees of opposite) the cross product and 1 +
            // dot are both near zero, so the general formula below would normalise a near-zero
            // quaternion.
            if (dot < -0.999999)
            {
                // Opposite directions: a half turn about any axis perpendicular to p_from.
                Vector3 axis = Math.Abs(p_from._x) < 0.9 ? Cross(p_from, new Vector3(1, 0, 0)) : Cross(p_from, new Vector3(0, 1, 0));
                // The axis is p_from crossed with the x axis, or with the y axis when |x| is 0.9
                // or more, so it cannot be near zero; for p_from (1, 0, 0) it is (0, 0, 1), giving
                // (0, 0, 1, 0), a half turn about z since D = 0.
                axis = Normalize(axis);
                return new Quaternion(axis._x, axis._y, axis._z, 0);
            }
            Vector3 cross = Cross(p_from, p_to);
            // The cross product has length sin θ and 1 + dot is 1 + cos θ, so normalising gives
            // the rotation by θ about the cross axis; from (1, 0, 0) to (0, 1, 0) this is (0, 0,
            // 1, 1) normalised to (0, 0, 0.7071, 0.7071), a quarter turn about z.
            return new Quaternion(cross._x, cross._y, cross._z, 1 + dot).Normalized;
        }

        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            // Right-handed order: Cross((1, 0, 0), (0, 1, 0)) is (0, 0, 1), and swapping the
            // arguments negates the result.
            return new Vector3(a._y * b._z - a._z * b._y, a._z * b._x - a._x * b._z, a._x * b._y - a._y * b._x);
        }

        public static bool operator ==(Vector3 a, Vector3 b)
        {
            // Two nulls are equal and one null is unequal; ReferenceEquals keeps this check from
            // calling the operator recursively.
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return ReferenceEquals(a, b);
            // Exact double comparison, so 0.1 + 0.2 and 0.3 differ, and a vector with a NaN
            // component is unequal to itself.
            return a._x == b._x && a._y == b._y && a._z == b._z;
        }

        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        public override bool Equals(Object o)
        {
            // A null or any non-Vector3 gives false.
            return o is Vector3 && this == (Vector3)o;
        }

        public override int GetHashCode()
        {
            // Multiplying by 397 and 7919 before XOR keeps swapped components such as (1, 2, 0)
            // and (2, 1, 0) from hashing alike as a plain XOR would; overflow wraps in the default
            // unchecked context.
            return _x.GetHashCode() ^ (_y.GetHashCode() * 397) ^ (_z.GetHashCode() * 7919);
        }

        /// <summary>
        /// "x,y,z", the form the developer window parses back.
        /// </summary>
        public override String ToString()
        {
            return String.Format("{0},{1},{2}", _x, _y, _z);
        }
    }
}
