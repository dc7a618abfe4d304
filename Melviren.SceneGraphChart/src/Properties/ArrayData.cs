/*
 * Collects one coordinate component of variable data into a list of doubles and exposes it as an
 * enumerable with a count. The constructor rewinds the data iterator, converts each value to
 * double with the converter chosen for the data type, and keeps only the values at the requested
 * position within each tuple.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Melviren.TabularData;
namespace Melviren.SceneGraphChart.Properties
{
    public class ArrayData : IEnumerable<double>
    {
        public class ScalarDataExpected: Exception
        {
            public ScalarDataExpected() : base("Only scalar data expected in this constructor!")
            {
            }
        }
        public class InvalidDataType : Exception
        {
            public InvalidDataType() : base("Providing quantity or string values is not allowed!")
            {
            }
        }
        public enum Component
        {
            X,
            Y,
            Z
        }
        List<double> _array;
        
        /// <summary>
        /// The chained constructor runs first with Component.X, so the iterator is already rewound
        /// and fully read before the scalar-dimension check can throw ScalarDataExpected.
        /// </summary>
        public ArrayData(IVariableDataIter p_iter, IVariableInfo p_info)
            : this(p_iter, p_info, Component.X)
        {
            if (p_info.DataDimension != Dimensions.DIMENSIONS_0)
                throw new ScalarDataExpected();
        }
        public ArrayData(IVariableDataIter p_iter, IVariableInfo p_info,Component p_dataComponent)
        {
            if (p_iter == null || p_info == null)
                throw new NullReferenceException("Invalid data iter or info defined!");

            // Quantity and string data are rejected before any read, so the iterator is not
            // touched in that case.
            if(p_info.DataType == DatamType.TYPE_QUANTITY || p_info.DataType == DatamType.TYPE_STRING)
            {
                throw new InvalidDataType();
            }
            _array = new List<double>();

            // The position counter d cycles from 0 to dim and then wraps to 0. For example, if dim
            // is 2, the values are grouped in threes, and with Component.Y (1) the values at
            // indices 1, 4 and 7 are kept.
            int dim = (int)p_info.DataDimension;
            int d = 0;
            // Rewinds the iterator so the component positions line up with the start of the data
            // even if it was read before.
            p_iter.Reset();
            foreach(double data in p_iter.ToEnumerable<double>(Coerce.DoubleConverter(p_info.DataType)))
            {
                if (d == (int)p_dataComponent)
                    _array.Add(data);

                d = (d == dim ? 0 : d+1);
            }
        }
        public int Count
        {
            get { return _array.Count; }
        }
        public IEnumerator<double> GetEnumerator()
        {
            return _array.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _array.GetEnumerator();
        }
    }
}
