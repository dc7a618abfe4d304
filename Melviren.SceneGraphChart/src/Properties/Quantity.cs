using Melviren.SceneGraphChart.DataSpecs;
using Melmedex.Core.DataSpecs;

namespace Melviren.SceneGraphChart.Properties
{
    /// <summary>
    /// A generic quantity with a specific unit
    /// </summary>
    [ComplexPropertySpec]
    public struct Quantity<T>
    {
        private T _value;
        private string _quantityName;
        private string _unit;

        /// <summary>
        /// Immutable type constructor
        /// </summary>
        [ImmutableTypeConstructor("Value", "QuantityName", "Unit")]
        public Quantity(T value, string quantityName, string unit)
        {
            // Nulls are stored as given, unlike QuantityUnit, which turns null or whitespace into
            // empty strings.
            _value = value;
            _quantityName = quantityName;
            _unit = unit;
        }

        /// <summary>
        /// Immutable type constructor
        /// </summary>
        [ImmutableTypeConstructor("Value", "Unit")]
        public Quantity(T value, string unit)
            : this(value, "", unit)
        {
        }

        /// <summary>
        /// Construct a quantity with a quantity unit
        /// </summary>
        public Quantity(T value, QuantityUnit quantity)
            : this(value, quantity.QuantityName, quantity.Unit)
        {
        }

        /// <summary>
        /// Value designated by the unit
        /// </summary>
        [Spec]
        public T Value
        {
            get
            {
                return _value;
            }
        }

        /// <summary>
        /// Quantity name
        /// For example length
        /// </summary>
        [Spec]
        public string QuantityName
        {
            get
            {
                return _quantityName;
            }
        }

        /// <summary>
        /// Unit name
        /// For example mm
        /// </summary>
        [Spec]
        public string Unit
        {
            get
            {
                return _unit;
            }
        }

        /// <summary>
        /// Compose a string {value},{quantityName},{unit}
        /// </summary>
        public override string ToString()
        {
            // Null members format as empty text; a comma inside a value or name makes the output
            // ambiguous to split.
            return string.Format("{0},{1},{2}", Value, QuantityName, Unit);
        }
    }
}
