using Melviren.SceneGraphChart.DataSpecs;
using Melmedex.Core.DataSpecs;
using System.Runtime.InteropServices;

namespace Melviren.SceneGraphChart.Properties
{
    /// <summary>
    /// A quantity unit combines a (physical) quantity name
    /// and its active unit specified by a string
    /// </summary>
    [ComplexPropertySpec]
    public struct QuantityUnit
    {
        private string _quantity;
        private string _unit;

        /// <summary>
        /// Immutable type constructor
        /// </summary>
        [ImmutableTypeConstructor("QuantityName", "Unit")]
        public QuantityUnit(string quantity, string unit)
        {
            // Whitespace and null both become empty strings, so a constructed instance never holds
            // null, though a default struct still does.
            _quantity = string.IsNullOrWhiteSpace(quantity) ? "" : quantity;
            _unit = string.IsNullOrWhiteSpace(unit) ? "" : unit;
        }

        /// <summary>
        /// Name of the quantity
        /// </summary>
        [Spec]
        public string QuantityName
        {
            get
            {
                return _quantity;
            }
        }

        /// <summary>
        /// Unit for the quantity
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
        /// Compose a comma separated string
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0},{1}", QuantityName, Unit);
        }

        /// <summary>
        /// Copies native BSTRs into managed strings without freeing them; the caller keeps
        /// ownership of the native pointers.
        /// </summary>
        internal QuantityUnit(Components.QuantityUnit quantity)
            : this(Marshal.PtrToStringBSTR(quantity.quantity),
                    Marshal.PtrToStringBSTR(quantity.unit))
        {
        }

        /// <summary>
        /// Each read allocates two new BSTRs; every result must be passed once to FreeInteropType,
        /// or the native memory leaks.
        /// </summary>
        internal Components.QuantityUnit ToInteropType
        {
            get
            {
                Components.QuantityUnit value;
                value.quantity = Marshal.StringToBSTR(QuantityName);
                value.unit = Marshal.StringToBSTR(Unit);
                return value;
            }
        }

        /// <summary>
        /// Frees the pointers inside the given copy only; calling it twice on the same value frees
        /// the same BSTRs twice.
        /// </summary>
        internal void FreeInteropType(Components.QuantityUnit value)
        {
            Marshal.FreeBSTR(value.quantity);
            Marshal.FreeBSTR(value.unit);
        }
    }
}
