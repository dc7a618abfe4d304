using System;

namespace Melviren.SceneGraphChart.Properties
{
    /// <summary>
    /// The qualified, dotted name of a node property, such as "lineStyle.width". Two names are equal
    /// when their text is equal.
    /// </summary>
    public class PropertyName
    {
        private readonly string _name;

        public PropertyName(string p_name)
        {
            _name = p_name;
        }

        public static bool operator ==(PropertyName a, PropertyName b)
        {
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return ReferenceEquals(a, b);
            return a._name == b._name;
        }

        public static bool operator !=(PropertyName a, PropertyName b)
        {
            return !(a == b);
        }

        public override bool Equals(Object o)
        {
            return o is PropertyName && this == (PropertyName)o;
        }

        public override int GetHashCode()
        {
            return _name == null ? 0 : _name.GetHashCode();
        }

        public override String ToString()
        {
            return _name;
        }
    }
}
