/*
 * Holds an immutable pair of struct values, a minimum and a maximum, which only the constructor
 * sets.
 */
using Melviren.SceneGraphChart.DataSpecs;
using Melmedex.Core.DataSpecs;

namespace Melviren.SceneGraphChart.Properties
{
    [ComplexPropertySpec()]
    public struct MinMax<T> where T : struct
    {
        private T min;

        private T max;

        [Spec()]
        public T Min
        {
            get
            {
                return this.min;
            }
        }

        [Spec()]
        public T Max
        {
            get
            {
                return this.max;
            }
        }

        /// <summary>
        /// The pair is stored as given, with no check that min does not exceed max.
        /// </summary>
        [ImmutableTypeConstructor("Min", "Max")]
        public MinMax(T min, T max)
        {
            this.min = min;
            this.max = max;
        }

        /// <summary>
        /// Joins both values with a bare comma, e.g. new MinMax&lt;int&gt;(2, 5) gives "2,5".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0},{1}", this.min, this.max);
        }
    }
}
