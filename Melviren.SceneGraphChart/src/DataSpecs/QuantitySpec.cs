/*
 * QuantitySpec maps between a one-argument generic quantity type and the core Quantity type. The
 * constructor caches the declared type, its generic definition, its value argument and the core
 * Quantity type. ConvertToImplementationType reads Value and Unit by reflection from any instance
 * of the same generic definition and builds a Quantity from them. ConvertToDeclaredType goes back
 * through a (Value, Unit) constructor call. Setting a member is always refused, and the spec
 * always reports itself as immutable.
 */
using System;
using System.Reflection;
using Melmedex.Core;
using Melmedex.Core.DataSpecs;
using Melmedex.Core.Units;

namespace Melviren.SceneGraphChart.DataSpecs
{
    public class QuantitySpec<QuantityType> : NumberSpec<QuantityType>, INodeComplexPropertySpec
    {
        public System.Type QuantityDeclaredType { get { return _quantityDeclaredType; } }
        public System.Type QuantityGenericType { get { return _genericType; } }
        public System.Type QuantityValueType { get { return _quantityValueType; } }

        public System.Type CoreQuantityType { get { return _coreQuantityType; } }

        public QuantitySpec()
        {
            _quantityDeclaredType = typeof(QuantityType);
            _coreQuantityType = typeof (Melmedex.Core.Units.Quantity);
            // GetGenericTypeDefinition throws if QuantityType is not a constructed generic type;
            // for X<double>, the definition is X<> and the value type is double.
            _genericType = QuantityDeclaredType.GetGenericTypeDefinition();
            _quantityValueType = QuantityDeclaredType.GetGenericArguments()[0];
            // A generic value argument such as X<List<int>> is rejected at construction.
            if (QuantityValueType.IsGenericType)
            {
                throw (new NotSupportedException(String.Format(
                    "QuantitySpec<{0}>: QuantitySpec does not support generic value types {1} ",
                    QuantityDeclaredType, QuantityValueType)));
            }
        }

        public override object ConvertToImplementationType(object p_value, IExecutionContext p_context)
        {
            if (p_value != null)
            {
                Type valueType = p_value.GetType();
                if (valueType.IsGenericType && (valueType.GetGenericTypeDefinition() == QuantityGenericType))
                {
                    // Value must convert to a double and Unit read as a string, or an
                    // InvalidCastException is thrown.
                    double val = Convert.ToDouble(InvokeGetMember(valueType, p_value, "Value"));
                    string unit = (string)InvokeGetMember(valueType, p_value, "Unit");
                    return new Melmedex.Core.Units.Quantity(val, unit);
                }
            }
            // Null and values of any other type fall through to NumberSpec's conversion.
            return base.ConvertToImplementationType(p_value, p_context);
        }

        protected override object ConvertToDeclaredType(Type p_memberType, object p_value, object p_forObject)
        {
            // Only the core Quantity member type is handled; Value and Unit are passed in that
            // order, so the declared type needs a public constructor taking them positionally.
            if (p_memberType == CoreQuantityType)
            {
                var quant = p_value as Quantity;
                var args = new object[] {quant.Value, quant.Unit};
                return Activator.CreateInstance(QuantityDeclaredType, args);
            }
            throw (new FormatException(String.Format("QuantitySpec<{0}>: ConvertToDeclaredType: Unexpected type {1}",
                QuantityDeclaredType, p_memberType)));
        }

        protected object InvokeGetMember(Type p_type, object p_obj, string p_memberName)
        {
            try
            {
                // The name is resolved as either a public instance property or a public instance
                // field.
                return p_type.InvokeMember(p_memberName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.GetField, null, p_obj, null);
            }
            catch (MissingMemberException e)
            {
                throw (new MemberNotFoundException(p_type, p_memberName, e));
            }
            catch (TargetInvocationException e)
            {
                // A TargetInvocationException with no inner exception is rethrown as is; one with
                // an inner exception falls through to the FormatException below.
                if (e.InnerException == null)
                {
                    throw;
                }
            }
            throw (new FormatException(String.Format("QuantitySpec<{0}>: Unexpected error while querying member {1} on an instance of type {2}", 
                QuantityDeclaredType, p_memberName, p_type)));
        }


        // handling immutable types - see StructSpec's HostIsImmutable() method.
        public object SetImmutableDeclaredObjectProperty(object p_declaredObject, string p_memberPath, object p_propertyValue)
        {
            // Quantities are changed only by building a new one, so every member set is refused
            // whatever the path.
            throw (new NotSupportedException(String.Format(
                "QuantitySpec<{0}>: Setting member {1} of an immutable quantity is not supported.",
                QuantityDeclaredType, p_memberPath)));
        }

        public bool HasImmutableDeclaredType
        {
            get
            {
                // True for every QuantityType.
                return true;
            }
        }
        /// <summary>
        /// These four fields are assigned only in the constructor and are read through the
        /// properties above.
        /// </summary>
        private System.Type _quantityDeclaredType;
        private System.Type _genericType;
        private System.Type _quantityValueType;
        private System.Type _coreQuantityType;
    }
}
