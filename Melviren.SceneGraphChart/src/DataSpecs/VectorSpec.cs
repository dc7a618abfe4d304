using System;
using System.Diagnostics.Contracts;
using Melviren.SceneGraphChart.Properties;
using Melmedex.Core;
using Melmedex.Core.DataSpecs;

namespace Melviren.SceneGraphChart.DataSpecs
{
    /// <summary>
    /// This attribute can be used to indicate the index of a vector
    /// component in a scene node property. The scene node property
    /// DataSpec must be tagged with a VectorTypeSpec property that
    /// will allow it to be directly correlated with a complex
    /// property spec's immutable constructor via a parameter
    /// of matching name and spec data type. See the related documentation
    /// on ImmutableTypeConstructorAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class VectorSpecIndexAttribute : Attribute
    {
        private int _index;

        public int Index { get { return _index; }}
            
        public VectorSpecIndexAttribute(int p_index)
        {
            // Negative indices are rejected when the attribute is constructed, so an attribute
            // with a negative index throws as soon as it is read by reflection.
            if (p_index < 0)
            {
                throw (new FormatException(String.Format(
                    "VectorSpecIndexAttribute: Invalid index! Specifies vector index {0}, but indices must be >= 0.", 
                    p_index)));
            }
            _index = p_index;
        }
    }

    /// <summary>
    /// A typespec available as a vector1,vector2,vector3,vector4 generic argument to allow for efficient encoding/decoding of scene node type properties
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class VectorSpecAttribute : TypeSpecAttribute
    {
        internal static Type MakeVectorSpecType(Type p_elementType)
        {
            // Builds the closed type VectorSpec<T> for the given element type; for example, float
            // gives VectorSpec<float>.
            Type generic = typeof(VectorSpec<>);
            Type[] args = new Type[] { p_elementType };
            return generic.MakeGenericType(args);
        }

        public VectorSpecAttribute(Type p_elementType)
        {
            SpecType = MakeVectorSpecType(p_elementType);
        }
    }
}
