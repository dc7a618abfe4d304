using Melmedex.Core;
using Melmedex.Core.DataSpecs;
using Melmedex.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Melviren.SceneGraphChart.DataSpecs
{
    ///<summary>
    /// Attribute used to describe classes with a single generic type argument that may be represented as a format supported by  <see cref="VectorSpecAttribute"/>.
    ///
    /// <para> Classes decorated with this attribute must define one or more generic arguments. By default GenericVectorAttribute
    /// generates a <see cref="VectorSpecAttribute"/> for the first generic argument of the class, which 
    /// is then used to read/write data in the data appropriate to the vector type. Note, this attribute is 
    /// applied to <see cref="Melmedex.Core.DataSpecs.PortSpecAttribute"/> instances as well.</para>
    /// 
    /// <para>In the case where more than one generic argument is present, users may specify a particular template argument by name, using the [GenericVectorAttribute("T")] syntax. </para>
    ///</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class GenericVectorSpecAttribute : TypeSpecAttribute
    {
        /// <summary>
        /// Holds the generic parameter name given to the constructor; an empty name means "infer
        /// from the single type argument".
        /// </summary>
        private string _typeArgName;
        /// <summary>
        /// Caches the resolved parameter position on the attribute instance, so the name is looked
        /// up only on the first CreateDataSpec call.
        /// </summary>
        private int? _position = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p_typeArgName"> The name of a generic type parameter  </param>
        public GenericVectorSpecAttribute(string p_typeArgName = "")
        {
            _typeArgName = p_typeArgName;
        }

        /// <summary>
        /// Resolves SpecType lazily from the generic arguments of the decorated type, then defers
        /// to the base. A SpecType that is already set is kept, and a non-generic type with no
        /// SpecType reaches the InvalidOperationException below.
        /// </summary>
        public override DataSpec CreateDataSpec(TypeSpec p_parentTypeSpec, Type p_type)
        {
            if (SpecType == null && p_type.IsGenericType)
            {
                // The name lookup runs only when a name was given and nothing is cached yet. A
                // name that is not found throws here rather than falling back to the
                // single-argument rule.
                if (!_position.HasValue && !string.IsNullOrEmpty(_typeArgName))
                {
                    var genericTypeDef = p_type.GetGenericTypeDefinition();
                    _position = FindGenericTypeArgument(genericTypeDef, _typeArgName);
                    if (!_position.HasValue)
                    {
                        var strArgNames = ListGenericArgumentNames(p_type.GetGenericTypeDefinition());
                        throw new System.ArgumentException(
                            string.Format(
                                "GenericVectorAttribute: Cannot find specified generic position {0}, in generic type {1}. Available argument names are: {2}",
                                _typeArgName, genericTypeDef, strArgNames));
                    }
                }
                // Reads the closed type arguments of the concrete type. The cached position
                // indexes into these, because GenericParameterPosition on the definition matches
                // their order.
                var typeArgs = p_type.GetGenericArguments();
                // Only try for the shortcut of unary vector types.
                if (_position.HasValue)
                {
                    SpecType = VectorSpecAttribute.MakeVectorSpecType(typeArgs[_position.Value]);
                }
                else if (typeArgs.Length == 1)
                {
                    SpecType = VectorSpecAttribute.MakeVectorSpecType(typeArgs[0]);
                }
                else
                {
                    // More than one type argument and no name: the choice is ambiguous, so the
                    // message lists the candidate names.
                    var strArgNames = ListGenericArgumentNames(p_type.GetGenericTypeDefinition());
                    throw new System.ArgumentException(
                        string.Format(
                            "GenericVectorAttribute: Cannot infer type for generic type {0}, please specify template parameter name to indicate one of:{1}",
                            p_type, strArgNames));
                }
            }

            // Reached for non-generic types with no SpecType set by other means.
            if (SpecType == null)
            {
                throw new System.InvalidOperationException(string.Format(
                                "GenericVectorAttribute: Cannot determine suitable SpecType from {0}",p_type ));
            }

            return base.CreateDataSpec(p_parentTypeSpec, p_type);

        }

        /// <summary>
        /// Returns the zero-based position of the generic parameter named p_name, or null when no
        /// parameter has that name. Names are compared case-sensitively.
        /// </summary>
        public static int? FindGenericTypeArgument(Type p_genericTypeDefinition, string p_name)
        {
            var genericArgs = p_genericTypeDefinition.GetGenericArguments();

            int? foundIndex = null;
            foreach (var arg in genericArgs)
            {
                if (arg.Name == p_name)
                {
                    foundIndex = arg.GenericParameterPosition;
                    break; // required due to complex comparison over "for" test statement.
                }
            }
            return foundIndex;
        }

        /// <summary>
        /// Builds a comma-separated list of the parameter names for error messages, e.g. "TKey,
        /// TValue". A type with no parameters gives an empty string.
        /// </summary>
        public static string ListGenericArgumentNames(Type p_genericTypeDefinition)
        {
            var genericArgs = p_genericTypeDefinition.GetGenericArguments();

            string results = "";
            var isFirst = true;
            foreach (var arg in genericArgs)
            {
                if (isFirst)
                {
                    results += arg.Name;
                }
                else
                {
                    results += ", " + arg.Name;
                }
                isFirst = false;
            }
            return results;
        }
    }

    ///<summary>
    /// Specification class for a vector of values.</summary>
    /// <remarks>We need to support certain methods in the Transaction process - e.g. creating an instance, of the Declared Type. 
    /// This is a problem for the type spec due to the underlying type being a parameter in user space.
    /// Because we have have converted a user type to 1 or more types where the Declared and Impl have no (?) connection
    /// through the type system, we use this as a general spec for the collection, which acts as a proxy for the vector and its members,
    /// We use meta information explicitly within the Vector Spec class itself plus additional helper methods to bridge the gap
    /// between the vector type as it appears in data (Impl), in our meta data model (Dictionary of Name,Value pairs)
    /// and in declared type form, as a .NET type (by reflection based construction, e.g. "new T(index0, "index1)")</remarks>
    public class VectorSpec<VectorElementType> : TypeSpec, INodeComplexPropertySpec
    {
        /// <summary> Member Index dictionary maps from property/field names to vector indices.  </summary>
        private Dictionary<string, int> _elements = new Dictionary<string, int>();
        /// <summary> Underlying element's system/CLR type</summary>
        private Type _elementType = typeof(VectorElementType);
        public Type ElementType
        {
            get { return _elementType; }
        }
        /// <summary> Underlying element's DataSpec.</summary>
        private DataSpec _elementSpec = SpecFactory.CreateDataSpec(typeof(VectorElementType));
        public DataSpec ElementSpec
        {
            get { return _elementSpec; }
        }
        /// <summary> Flagged if all the properties are readonly indicating immutability.
        /// The declared type may still be mutable at one or more properties, so this does not gurantee immutability.
        /// </summary>
        private bool _immutableElements = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p_vectorType">The declared vector type</param>
        public VectorSpec(Type p_vectorType)
            : base(p_vectorType)
        {
            // Initialize and validate declared type
            InitializeElements();
            CheckConstructor();
        }

        /// <summary>
        /// Requires a public constructor taking exactly one ElementType argument per vector index.
        /// ArrayToVectorType depends on it to rebuild instances, so a missing constructor fails
        /// here, at spec creation, rather than at conversion time.
        /// </summary>
        protected void CheckConstructor()
        {
            var ctorParamTypes = new Type[_elements.Count];
            for (int i = 0; i < ctorParamTypes.Length; i++)
            {
                // Every parameter has the same type, so the constructor is matched by count alone.
                ctorParamTypes[i] = ElementType;
            }
            var ctorFound = false;
            try
            {
                var ctor = base.SystemType.GetConstructor(ctorParamTypes);
                if (ctor != null)
                {
                    ctorFound = true;
                }
            }
            catch
            {
                ctorFound = false;
            }
            if (!ctorFound)
            {
                throw new System.FormatException(
                    string.Format("VectorSpec<{0}>: Declared type {0} must have a constructor that accepts {2} parameters of type {1}. E.g. for 2 indices: SomeType({1} index0, {1} index1)",
                    SystemType, ElementType, _elements.Count));
            }
        }

        /// <summary>
        /// Maps each [VectorSpecIndex] property to its index and registers a member spec for it.
        /// Types, duplicates, an empty set and gaps are all rejected here.
        /// </summary>
        protected void InitializeElements()
        {
            var vectorIndexInUse = new SortedDictionary<int, string>();
            int totalIndices = 0;

            var props = base.SystemType.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (var prop in props)
            {
                // One property may carry several index attributes; each attribute claims its own
                // index.
                var elementAttribs = prop.GetCustomAttributes(typeof(VectorSpecIndexAttribute), false) as VectorSpecIndexAttribute[];
                if (elementAttribs.Length > 0)
                {
                    // Sanity checks.
                    if (prop.PropertyType != ElementType)
                    {
                        throw new System.FormatException(
                            string.Format("VectorSpec<{0}>: Property {1} must have the same underlying type as the VectorSpec's ElementType: Found {2}, but require {3}",
                            SystemType, prop.Name, prop.PropertyType, ElementType));
                    }

                    if (!prop.CanRead)
                    {
                        throw new System.FormatException(
                            string.Format("VectorSpec<{0}>: Property {1} of {2} must be readable",
                            SystemType, prop.Name, SystemType));
                    }
                    // A single read-only indexed property marks the whole vector immutable, so
                    // SetObjectMemberValue refuses writes and callers must rebuild through the
                    // constructor.
                    if (!prop.CanWrite)
                    {
                        _immutableElements = true;
                    }

                    
                    foreach (var attrib in elementAttribs)
                    {
                        // Each index may be claimed only once across all properties, so the sum
                        // check below sees distinct values.
                        if (vectorIndexInUse.ContainsKey(attrib.Index))
                        {
                            var inUseByProp = vectorIndexInUse[attrib.Index];
                            throw new System.FormatException(
                            string.Format("VectorSpec<{0}>: Property {1} specifies vector index {2}, which already in use by property {3}.",
                                SystemType, prop.Name, attrib.Index, inUseByProp));
                        }
                        vectorIndexInUse.Add(attrib.Index, prop.Name);

                        // Sum the properites indices, so we can perform a check for gaps.
                        totalIndices += attrib.Index; // 0,1,2 = 0+1+2 = 3

                        // Dictionary.Add throws on a duplicate property name, which happens when
                        // one property carries two index attributes.
                        _elements.Add(prop.Name, attrib.Index);
                        var elemSpec = SpecFactory.CreateDataSpec(ElementType);
                        AddMember(prop.Name, elemSpec);
                    }
                }
            }

            if (_elements.Count == 0)
            {
                throw new System.FormatException(
                        string.Format("VectorSpec<{0}>: Generic type must have properties decorated with [VectorSpecElement(index)]", SystemType));
            }

            // The SortedDictionary keys arrive in ascending order, as CheckForSparsity requires.
            CheckForSparsity(new List<int>(vectorIndexInUse.Keys), totalIndices);
        }

        /// <summary> Checks for sparsity. Indices must be in a complete set from 0 to N-1. e.g. (0,1 is valid, 0,2 is not).</summary>
        /// <param name="p_sortedIndices">List of indices which are assumed to sorted.</param>
        /// <param name="p_indexSum">Optional parameter to save rework in calculating the sum.</param>
        protected void CheckForSparsity(List<int> p_sortedIndices, int? p_indexSum = null)
        {
            // Check for sparsity - e.g. defining index 0, 2, 3 but no index 1, instead of 0, 1, 2 or 0, 2, 1.
            int idealSumOfSequence = p_sortedIndices.Count * (p_sortedIndices.Count - 1) / 2;
            // The sum test relies on distinct non-negative indices. With those, n indices add up
            // to n(n-1)/2 only if they are exactly 0..n-1; for example 0,1,2 gives 3 but 0,2,3
            // gives 5.
            if (!p_indexSum.HasValue)
            {
                p_indexSum = 0;
                foreach (var index in p_sortedIndices)
                {
                    p_indexSum += index;
                }
            }

            if (p_indexSum != idealSumOfSequence)
            {
                // Indices were sparse.
                var definedList = new List<int>();
                var missingIndices = new List<int>();

                int prevIndex = -1;
                foreach (var index in p_sortedIndices)
                {
                    // Builds the report for the error message only: "defined" lists the indices
                    // that extend a contiguous run, and "missing" lists the gaps before each jump.
                    if (prevIndex == index - 1)
                    {
                        definedList.Add(index);
                    }
                    else
                    {
                        for (int missingIndex = prevIndex + 1; missingIndex != index; missingIndex++)
                        {
                            missingIndices.Add(missingIndex);
                        }
                    }
                    prevIndex = index;
                }

                var definedStr = EnumerableToString(definedList);
                var missingStr = EnumerableToString(missingIndices);

                throw new System.FormatException(
                        string.Format("VectorSpec<{0}>: Sparse index definition detected, defined {1} but missing {2}. " +
                        "Generic type must have properties decorated [VectorSpecElement(index)], and that together define (unordered) elements of a complete interval (e.g. 0,2,1 or 0,1,2 are OK but not 0,2,4)",
                        SystemType, definedStr, missingStr));
            }
        }

        /// <summary>
        /// Formats items as "(a, b, c)"; an empty sequence gives "()".
        /// </summary>
        protected static string EnumerableToString<T>(IEnumerable<T> p_list)
        {
            string result = "(";
            var first = true;
            foreach (var item in p_list)
            {
                if (first)
                {
                    result += Convert.ToString(item);
                }
                else
                {
                    result += ", " + Convert.ToString(item);
                }
                first = false;
            }
            result += ")";
            return result;
        }

        //
        //  Custom methods for MelvirenAttribFuncMgr
        //
        public override object ConvertToImplementationType(object p_value, IExecutionContext p_context)
        {
            // Check to see if the value is already in Impl type, we can skip coercion step if it is.
            if (p_value != null && SystemType.IsAssignableFrom(p_value.GetType()))
            {
                // An instance of the declared type is read member by member into a name-to-value
                // map.
                var resultMap = new Dictionary<string, object>();
                foreach (var kvp in _elements)
                {
                    var value = InvokeGetMember(p_value, kvp.Key);
                    resultMap.Add(kvp.Key, (VectorElementType)DataSpec.ChangeType(value, ElementType));
                }
                return resultMap;
            }
            // Check to see if the value is a generic List.
            else if (p_value is List<VectorElementType>)
            {
                var generalList = p_value as List<VectorElementType>;
                // The list length must equal the element count, because list positions are used
                // directly as vector indices.
                if (generalList.Count != _elements.Count)
                {
                    throw new System.FormatException(
                        string.Format("VectorSpec<{0}>: ConvertToImplementationType: Source List must have same number of elements. Expecting {1}, but got {2}",
                        p_value.GetType(), _elements.Count, generalList.Count));
                }
                var resultMap = new Dictionary<string, object>();
                foreach (var kvp in _elements)
                {
                    resultMap.Add(kvp.Key, (VectorElementType)DataSpec.ChangeType(generalList[kvp.Value], ElementType));
                }
                return resultMap;
            }
            // Handle as special case for string, as params list separated by comma required for scripting.
            else if (p_value is string)
            {
                var elements = new List<VectorElementType>();
                // Script strings are split into elements, and each element is converted by the
                // element spec. Too few elements are refused.
                var scriptList = ScriptSyntaxHelper.ConvertStringToList(p_value as string);
                foreach (var element in scriptList)
                {
                   elements.Add((VectorElementType)DataSpec.ChangeType(ElementSpec.ConvertToImplementationType(element,p_context), ElementType));
                }
                if (elements.Count < _elements.Count)
                {
                    throw new System.FormatException(
                        string.Format("VectorSpec<{0}>: ConvertToImplementationType: Script string has too few elements. Expecting {1}, but got {2}",
                        SystemType, _elements.Count, elements.Count));
                }
                var resultMap = new Dictionary<string, object>();
                foreach (var kvp in _elements)
                {
                    resultMap.Add(kvp.Key, elements[kvp.Value]);
                }
                return resultMap;
            }
            // Handle case for Array.
            else if (p_value is Array)
            {
                var elements = new List<VectorElementType>();
                var vectorArray = (Array)p_value;
                foreach (var element in vectorArray)
                {
                    elements.Add((VectorElementType)DataSpec.ChangeType(ElementSpec.ConvertToImplementationType(element, p_context), ElementType));
                }

                var resultMap = new Dictionary<string, object>();
                foreach (var kvp in _elements)
                {
                    resultMap.Add(kvp.Key, elements[kvp.Value]);
                }
                return resultMap;
            }

            return base.ConvertToImplementationType(p_value, p_context);
        }

        /// <summary>
        /// Converts a name-to-value map back into the declared type by placing each value at its
        /// vector index. Null and same-type values pass through unchanged.
        /// </summary>
        protected override object ConvertToDeclaredType(Type p_memberType, object p_value, object p_forObject)
        {
            // If we are dealing with a null value, or have an existing instance of 
            // the correct type, we can just pass the result back through.
            if (p_value == null || (SystemType == p_value.GetType()))
                return p_value;

            // If we have a map
            if (p_memberType == typeof(Dictionary<string, object>))
            {
                var map = p_value as Dictionary<string, object>;
                var arrayOfValues = new VectorElementType[_elements.Count];
                foreach (var kvp in _elements)
                {
                    // The map must contain every element name with a value already of
                    // VectorElementType; a missing key or another type throws.
                    arrayOfValues[kvp.Value] = (VectorElementType)map[kvp.Key];
                }

                return ArrayToVectorType(arrayOfValues);
            }


            return base.ConvertToDeclaredType(p_memberType, p_value, p_forObject);
        }

        /// <summary>
        /// Calls the N-argument constructor that CheckConstructor verified, passing the elements in
        /// index order.
        /// </summary>
        protected object ArrayToVectorType(VectorElementType[] p_array)
        {
            // convert array to object[].
            var arrayAsObj = new object[p_array.Length];
            for (int i = 0; i < p_array.Length; i++)
            {
                arrayAsObj[i] = p_array[i];
            }

            // This conversion to object[] must be conducted prior to calling CreateInstance()
            // in order to avoid ambiguity between EITHER passing the object[] directly to CreateInstance
            // version of the API or interpreting it as a paramter to the CreateInstance() constructor call.
            // By converting it to object[] prior to the call we avoid interpreting it as the *constructor args* vs the object creation call.
            return Activator.CreateInstance(SystemType, arrayAsObj);
        }

        /// <summary>Overrides the default for TypeSpec since immutable classes may be generated. </summary>
        public override void SetObjectMemberValue(object p_obj, string p_memberPath, object p_value, PropertyInclusionMode p_inclusionMode)
        {
            // Immutable vectors cannot be changed in place; SetImmutableDeclaredObjectProperty
            // returns a replacement instead.
            if (HasImmutableDeclaredType)
            {
                throw new System.InvalidOperationException(string.Format(
                    "VectorSpec<{0}>: Error, cannot set property {1}: declared type {2} is immutable or has one or more read-only properties. Use constructor based modifications.",
                                        SystemType, p_memberPath, SystemType));
            }
            base.SetObjectMemberValue(p_obj, p_memberPath, p_value, p_inclusionMode);
        }

        protected object InvokeGetMember(object p_obj, string p_memberName)
        {
            try
            {
                return SystemType.InvokeMember(
                    p_memberName,
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.GetField
                    , null, p_obj, null);
            }
            catch (MissingMemberException mme)
            {
                // Transport Exception Via Core rather than using directly:
                throw new Melmedex.Core.DataSpecs.MemberNotFoundException(SystemType, p_memberName, mme);
            }
            catch (TargetInvocationException tie)
            {
                // A TargetInvocationException with an inner exception is swallowed here and turned
                // into the generic FormatException below.
                if (tie.InnerException == null)
                {
                    throw tie;
                }
            }
            throw new System.FormatException(
                        string.Format("VectorSpec<{0}>: Unknown error while querying member {1}",
                        SystemType, p_memberName));
        }


        // Support for immutable VectorSpec Declared Type ( think, eg. Vector2I) 
        public bool HasImmutableDeclaredType
        {
            get { return _immutableElements; }
        }

        /// <summary>Sets properties of immutable declared types using reflection, uses constructor call and result is returned.</summary>
        /// The reason this works is because the caller must replace the p_declaredObject with the value returned by this method.
        /// So because we never have to modify the passed in immutable declared type ( a collection such as List or Vector3 ),
        /// we can always return a new copy and the overall result is the same.
        /// <param name="p_declaredObject">May be null</param>
        /// <param name="p_memberPath">TBD</param>
        /// <param name="p_propertyValue">TBD</param>
        /// <remarks>Update the declared type via reflection and return the result. 
        /// The resultant declared type object MUST replace the p_declaredObject within the context of the call.That is to say, we never perform an in-place modification anymore. It's always a (new) replacement of the value of p_declaredObject</remarks>
        public object SetImmutableDeclaredObjectProperty(object p_declaredObject, string p_memberPath, object p_propertyValue)
        {
            // Passes a null context. Only the first path segment is used; any remaining path is
            // ignored. A null declared object starts from default elements.
            var dict = ConvertToImplementationType(p_declaredObject, null) as Dictionary<string, object>
                ?? _elements.Keys.ToDictionary(k => k, k => (object)default(VectorElementType));
            string fieldName = null;
            string remainingPath = null;

            if (StructSpec.ParseMemberPath(p_memberPath, out fieldName, out remainingPath))
            {
                // The field must be a vector element. The new value replaces the map entry as
                // given, so it must already be of VectorElementType for the rebuild to succeed.
                if (dict.ContainsKey(fieldName) && _elements.ContainsKey(fieldName))
                {
                    dict[fieldName] = p_propertyValue;
                }
                else
                {
                    throw new System.InvalidOperationException(
                        string.Format("VectorSpec<{0}>: Cannot find field while querying member {1} in path {2}",
                        SystemType, fieldName, p_memberPath));
                }
            }
            else
            {
                throw new System.InvalidOperationException(string.Format("VectorSpec<{0}>: Could not parse path {1}",
                                            SystemType, p_memberPath));
            }

            // Passing the dictionary type selects the map branch, which builds a new instance;
            // callers must use the returned object.
            return ConvertToDeclaredType(dict.GetType(), dict);
        }


    }

}
