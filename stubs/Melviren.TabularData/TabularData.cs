// Replacement for the maker's tabular-data library (Melviren.TabularData), which cannot be had: the variable data
// interfaces the add-in reads, and one creatable iterator over given values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Melviren.TabularData
{
    /// <summary>Components per value less one; both names stand for scalar data.</summary>
    public enum Dimensions
    {
        DIMENSIONS_0 = 0,
        kScalar = 0
    }

    public enum DatamType
    {
        TYPE_DOUBLE,
        TYPE_QUANTITY,
        TYPE_STRING
    }

    public interface IVariableInfo
    {
        Dimensions DataDimension { get; }
        DatamType DataType { get; }
        string Unit { get; }
    }

    /// <summary>Iterates a variable's values, the components of each value in turn.</summary>
    public interface IVariableDataIter
    {
        void Reset();
        IEnumerable<T> ToEnumerable<T>(Func<object, T> converter);
    }

    public static class Coerce
    {
        public static Func<object, double> DoubleConverter(DatamType type)
        {
            if (type != DatamType.TYPE_DOUBLE)
                throw new InvalidCastException(string.Format("{0} data cannot be read as double.", type));
            return value => Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A variable over given values.</summary>
    public class VariableValues : IVariableDataIter, IVariableInfo
    {
        private readonly List<object> _values;
        private int _position;

        public VariableValues(IEnumerable<object> values, DatamType type, string unit, Dimensions dimension = Dimensions.kScalar)
        {
            _values = values.ToList();
            DataType = type;
            Unit = unit;
            DataDimension = dimension;
        }

        public Dimensions DataDimension { get; private set; }
        public DatamType DataType { get; private set; }
        public string Unit { get; private set; }

        public void Reset()
        {
            _position = 0;
        }

        public IEnumerable<T> ToEnumerable<T>(Func<object, T> converter)
        {
            for (; _position < _values.Count; ++_position)
                yield return converter(_values[_position]);
        }
    }
}
