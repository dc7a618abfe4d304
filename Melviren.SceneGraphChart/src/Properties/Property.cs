/*
 * Wraps a value of type T with an optional name; implicit conversions let a bare T be passed where
 * a property is expected (giving an empty name) and let the property be read back as T.
 */
namespace Melviren.SceneGraphChart.Properties
{
    public struct Property<T>
    {
        /// <summary>
        /// Held as object, so Get and the conversion to T cast it back on each read.
        /// </summary>
        internal object _value;
        string _name;

        internal Property(string name, T s)
        {
            _name = name;
            _value = s;
        }

        Property(T s)
        {
            _name = "";
            _value = s;
        }

        public T Get()
        {
            return (T)_value;
        }

        public static implicit operator T(Property<T> p)
        {
            return (T)p._value;
        }

        /// <summary>
        /// Unnamed property
        /// For internal use
        /// </summary>
        public static implicit operator Property<T>(T s)
        {
            return new Property<T>(s);
        }

        /// <summary>
        /// For internal logic
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }
    }
}
