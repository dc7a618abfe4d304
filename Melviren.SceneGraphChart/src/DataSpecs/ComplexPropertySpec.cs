using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Melmedex.Core;
using Melmedex.Core.DataSpecs;

namespace Melviren.SceneGraphChart.DataSpecs
{
    /// <summary>
    /// This attribute is used to identify immutable scene graph node types, or other immutable types
    /// exposed through ComplexPropertySpecs. Example components include the SolidModel
    /// (which in practice can not be instantiated from the front end), and the VectorSpec types.
    ///
    /// For immutable complex types, the ComplexPropertySpec will
    /// use member attribute specs to create a DataSpec for each member attribute property.
    /// This means that when one or more member spec attributes is exposed on an immutable
    /// complex type, the data presented to the front end includes the names of those
    /// properties and their values. This is useful in some cases, such as the SolidModel,
    /// where retrieving and restoring the source file contents through serialization
    /// is simpler than defining a complete set of properties for a dynamically
    /// generated complex type.
    ///
    /// On instantiations from the front end, the ComplexPropertySpec will check for
    /// a constructor tagged with the ImmutableTypeConstructor attribute, invoking it to
    /// create the new type instance instead of using the parameterless constructor.
    ///
    /// The immutable constructor parameter attributes and their corresponding member
    /// attribute specs must exactly correspond.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor, AllowMultiple = false)]
    public class ImmutableTypeConstructorAttribute : Attribute
    {
        /// <summary>
        /// Maps each constructor parameter name to its position in the argument list, in the order
        /// given to the attribute.
        /// </summary>
        public readonly Dictionary<string, int> PropertyMap;

        public ImmutableTypeConstructorAttribute(params string[] p_properties)
        {
            var propertyMap = new Dictionary<string, int>();
            for (int i = 0; i < p_properties.Length; i++)
            {
                // Dictionary.Add throws ArgumentException on a duplicate name, so a name can
                // appear only once. For ("x", "y", "z") the map is x→0, y→1, z→2.
                propertyMap.Add(p_properties[i], i);
            }
            PropertyMap = propertyMap;
        }
    }

    /// <summary>
    /// This attribute is utilized to tag attribute types which should generate
    /// a new <see cref="ComplexPropertySpec"/> instead of a <see cref="StructSpec"/>
    /// when converted into a <see cref="DataSpecs.DataSpec"/> during data specification capture.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct, AllowMultiple=false)]
    public class ComplexPropertySpecAttribute : TypeSpecAttribute
    {
        public ComplexPropertySpecAttribute()
        {
            SpecType = typeof(ComplexPropertySpec);
        }
    }

    /// <summary>
    /// A <see cref="DataSpec"/> for a complex property object.
    /// 
    /// This type of object is returned for attribute types which
    /// tag themselves using a <see cref="ComplexPropertySpecAttribute"/>.
    /// (Typically this type of object is returned for members
    /// of scene node types, which do not directly map to 
    /// scene node properties but do map to one or more 
    /// sub-properties on nodes)
    /// </summary>
    public class ComplexPropertySpec : TypeSpec, INodeComplexPropertySpec
    {
        #region Private and Construction
        // responsible for ensuring that the system type does not
        // have any cyclic references.
        private bool _isBuilding;

        // has this spec been built?
        private bool _isBuilt;

        /// <summary>
        /// Guards building the members, so concurrent callers see either no members or the complete
        /// set.
        /// </summary>
        private object buildLock = new object();
        #endregion Private and Construction

        /// <summary>
        /// Construct a new <see cref="ComplexPropertySpec"/> instance with the given declared type.
        /// </summary>
        /// <param name="p_declaredType"></param>
        public ComplexPropertySpec(Type p_declaredType)
            : base(p_declaredType)
        {
            // Immutability is detected first, because only then is the constructor looked up. That
            // lookup builds the members during construction.
            CheckImmutable(p_declaredType);
            if (HasImmutableDeclaredType)
            {
                DetermineImmutableConstructor();
            }
        }

        /// <summary>
        /// Ensure that this scene type is fully built.
        /// </summary>
        protected override void EnsureBuilt()
        {
            lock (buildLock)
            {
                // Monitor locks are re-entrant on the same thread. The _isBuilding flag stops a
                // nested call from starting a second build while the first is still running.
                if ((!_isBuilding) && (!_isBuilt))
                {
                    _isBuilding = true;

                    InitializeMembers(SystemType);

                    _isBuilt = true;
                    _isBuilding = false;
                }
            }
        }

        /// <summary>
        /// Initialize members on this scene type.
        /// </summary>
        /// <param name="p_declaredType"></param>
        protected void InitializeMembers(Type p_declaredType)
        {
            // Only public instance properties and fields become members. Properties are processed
            // first, so with AddMember's first-wins rule a property beats a field of the same
            // name.
            var props = p_declaredType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (var pi in props)
            {
                ProcessMember(pi, pi.PropertyType);
            }

            var fields = p_declaredType.GetFields(BindingFlags.Instance | BindingFlags.Public);
            foreach (var fi in fields)
            {
                ProcessMember(fi, fi.FieldType);
            }
        }

        /// <summary>
        /// Process a member of this scene node type and its type as might have been specialized (e.g. Components.Position)
        /// If the member has a spec attribute tagging the member, see if its datatype has also tagged itself with a
        /// spec attribute to customize the way the type is transported - if so, let the data type's tagging information
        /// have priority. If not, use the member's tagging information.
        /// </summary>
        /// <param name="p_member"></param>
        /// <param name="p_dataType"></param>
        protected void ProcessMember(MemberInfo p_member, Type p_dataType)
        {
            // Member attributes are searched with inherit true, while the data type's own
            // attributes below are not inherited. A spec on a base class of the data type is
            // therefore ignored.
            var specAttrs = p_member.GetCustomAttributes(typeof(SpecAttribute), true) as SpecAttribute[];
            if ((specAttrs != null) && (specAttrs.Length > 0))
            {
                // A spec attribute on the member's data type takes priority over the member's own,
                // but only when the member itself carries a spec attribute. Untagged members are
                // skipped entirely.
                var typeAttrs = p_dataType.GetCustomAttributes(typeof(SpecAttribute), false) as SpecAttribute[];
                if ((typeAttrs != null) && (typeAttrs.Length > 0))
                {
                    // Exactly one spec attribute is accepted; two or more throw rather than
                    // choosing one.
                    if (typeAttrs.Length == 1)
                    {
                        // the type of this member has to be respected (e.g. property Components.Position can be presented
                        // as Vector3, but if the Component decorates itself with a TypeSpecAttribute, that has to take priority).
                        AddMember(p_member.Name, typeAttrs[0].CreateDataSpec(p_dataType));
                    }
                    else
                    {
                        var speclist = ListSpecNames(typeAttrs);
                        throw (new NotSupportedException(String.Format(
                            "ComplexPropertySpec: multiple spec attributes on class types are not yet supported. Attached specs on property type {0} are {1}",
                            p_dataType, speclist)));
                    }
                }
                else
                {
                    if (specAttrs.Length == 1)
                    {
                        AddMember(p_member.Name, specAttrs[0].CreateDataSpec(p_dataType));
                    }
                    else
                    {
                        var speclist = ListSpecNames(specAttrs);
                        throw (new NotSupportedException(String.Format(
                            "ComplexPropertySpec: multiple spec attributes on class types are not yet supported. Attached specs on property type {0} are {1}",
                            p_dataType, speclist)));
                    }
                }
            }
        }

        /// <summary>
        /// Generate a list of spec attributes for a given source object
        /// </summary>
        /// <param name="p_specs"></param>
        /// <returns></returns>
        protected static string ListSpecNames(SpecAttribute[] p_specs)
        {
            // Produces a comma-separated list of attribute type names, for example
            // "VectorSpecAttribute, ComplexPropertySpecAttribute", used in error messages.
            var first = true;
            var list = "";
            foreach (var s in p_specs)
            {
                if (first)
                {
                    list += s.GetType().Name;
                }
                else
                {
                    list = list + ", " + s.GetType().Name;
                }
                first = false;
            }
            return list;
        }

        /// <summary>
        /// Convert the value associated with this (declared type) into the implementation
        /// type. Assumption:
        ///   1) no formal enforcement of immutable properties yet. The scene node structure
        ///      defines a number of mutable complex property types currently.
        ///   2) if the declared type is an interface type, InvokeMember behavior with the
        ///      "Set" switch will work properly, possibly with the I_ prefix to indicate the
        ///      declared member is allowed to be set.
        /// </summary>
        /// <param name="p_value"></param>
        /// <param name="p_context"></param>
        /// <returns></returns>
        public override object ConvertToImplementationType(object p_value, IExecutionContext p_context)
        {
            // Values of the declared type are broken down into a dictionary of member name to
            // converted value. Any other value falls through to the base conversion.
            if (p_value != null && SystemType.IsAssignableFrom(p_value.GetType()))
            {
                var deconstructedValue = new Dictionary<string, object>();
                foreach (var m in GetMembers())
                {
                    // if the member's specification is the same as a declared dictionary type
                    // as a ComplexSpec - it does not follow special declared structure rules -
                    // we don't descend into that type here.
                    if (typeof(IDictionary<string, DataSpec>).IsAssignableFrom(m.Value.GetType()))
                    {
                        IDictionary<string, DataSpec> indict = m.Value as IDictionary<string, DataSpec>;
                        var tempContainer = new Dictionary<string, object>();
                        foreach (var element in indict)
                        {
                            var temp = MakeMemberPath(m.Key, element.Key);
                            var memberValue = InvokeGetMemberIncludingPrivatePersistentOnly(
                                p_value.GetType(), p_value, temp, element.Value);
                            tempContainer.Add(element.Key,
                                              element.Value.ConvertToImplementationType(
                                                  memberValue, p_context));
                        }
                        deconstructedValue.Add(m.Key, tempContainer);
                    }
                    else
                    {
                        var memberValue = InvokeGetMemberIncludingPrivatePersistentOnly(
                            p_value.GetType(), p_value, m.Key, m.Value);
                        deconstructedValue.Add(m.Key, m.Value.ConvertToImplementationType(memberValue, p_context));
                    }
                }

                return deconstructedValue;
            }

            return base.ConvertToImplementationType(p_value, p_context);
        }

        // Only add new members - this is because we can merge specs using a straight union
        // of the underlying members.
        public override void AddMember(string name, DataSpec spec)
        {
            // The first spec added under a name is kept and later ones are ignored silently. This
            // lets specs be merged as a union of members.
            if (!Members.ContainsKey(name))
            {
                base.AddMember(name, spec);
            }
        }

        // immutable type support is provided through ComplexPropertySpec, and
        // oddly enough, StructSpec.
        #region ImmutableSupport Section

        private bool _hasImmutableDeclaredType = false;
        protected ConstructorInfo ImmutableConstructor = null;
        protected Dictionary<string, int> ImmutableConstructorParameterMap = null;

        // see if there are any vector specs that indicate
        // that this ComplexType' constructor should be used
        // instead of the parameterless constructor to instantiate
        // the declared type.
        protected void CheckImmutable(Type p_declaredType)
        {
            // The type counts as immutable if any public instance property tagged with a spec
            // attribute has no setter.
            _hasImmutableDeclaredType = false;
            var props = p_declaredType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (var pi in props)
            {
                var specAttrs = pi.GetCustomAttributes(typeof(SpecAttribute), true) as SpecAttribute[];
                // One read-only tagged property is enough; the remaining properties are still
                // scanned, but the result cannot change back to false.
                if ((!pi.CanWrite) && (specAttrs != null) && (specAttrs.Length > 0))
                {
                    _hasImmutableDeclaredType = true;
                }
            }
        }

        protected void DetermineImmutableConstructor()
        {
            // We compare constructor attribute values with the members contained within this complex
            // property spec - therefore we need to make sure that the members are built before we do this.
            EnsureBuilt();

            // Only public constructors are examined, and only one carrying exactly one
            // ImmutableTypeConstructor attribute is considered.
            var constructors = SystemType.GetConstructors();
            foreach (var cnstrctr in constructors)
            {
                var immutableCtorAttrs = cnstrctr.GetCustomAttributes(typeof (ImmutableTypeConstructorAttribute),
                                                                      false) as ImmutableTypeConstructorAttribute[];
                if ((immutableCtorAttrs != null) && (immutableCtorAttrs.Length == 1))
                {
                    ImmutableTypeConstructorAttribute immutAttr = immutableCtorAttrs[0];
                    // Now validate the constructor attribute against the arguments available in this instance,
                    // which we build in accordance with a) MemberSpecAttributes which are present, and b)
                    // DataSpecObjects which test the veracity of the objects propagated across to determine
                    // if they are allowable in a given context.
                    var immutableConstructorParameterNames = immutAttr.PropertyMap.Keys;
                    // Every name in the attribute must be a built member, otherwise this throws.
                    // The first qualifying tagged constructor wins. If no constructor is tagged,
                    // ImmutableConstructor stays null and setting later throws.
                    var allPropertiesPresent = Members.Keys.Intersect(immutableConstructorParameterNames);
                    if (allPropertiesPresent.Count() == immutAttr.PropertyMap.Count)
                    {
                        ImmutableConstructor = cnstrctr;
                        ImmutableConstructorParameterMap = immutAttr.PropertyMap;
                        return;
                    }
                    else
                    {
                        throw (new ArgumentException(String.Format(
                            "ComplexPropertyStruct: Cannot find constructor for immutable type {0}. The " +
                            "ImmutableTypeConstructor attribute does not specify all attributes.",
                            SystemType)));
                    }
                }
            }
        }

        // This method just dispatches to the internal method which computes the desired
        // "decorated" host value.
        public object SetImmutableDeclaredObjectProperty(object p_declaredObject, string p_memberPath,
                                                         object p_propertyValue)
        {
            if (ImmutableConstructor == null)
            {
                throw (new ArgumentException(
                    String.Format(
                        "ComplexPropertyStruct: No immutable constructor for immutable type {0}. Use the " +
                        "ImmutableTypeConstructor attribute to identify it.", SystemType)));
            }

            // Holds the replacement for the one member named by the path. All other members are
            // filled in from the current object further down.
            var valuesForConstructor = new Dictionary<string, object>();
            string partName, partAncestors;
            if (ParseMemberPath(p_memberPath, out partName, out partAncestors))
            {
                // identify existing member - creating shallow copies of anything other than the member of interest
                var mbr = GetMember(partName);
                var existingObj = InvokeGetMemberIncludingPrivatePersistentOnly(p_declaredObject.GetType(),
                                                                                p_declaredObject, partName, mbr);

                // create the new value - be careful to follow semantics symmetrical with PropertySetOperation here, i.e.
                // method on the member if it has one, or direct set on the member.
                object newObj = null;
                bool knownProperty = false;
                // A nested path is first applied inside the member. If the member is itself
                // immutable it is rebuilt recursively; otherwise it is mutated in place and the
                // same object is reused.
                if (!String.IsNullOrEmpty(partAncestors))
                {
                    if (mbr is INodeComplexPropertySpec)
                    {
                        INodeComplexPropertySpec immut = mbr as INodeComplexPropertySpec;
                        if (immut.HasImmutableDeclaredType)
                        {
                            newObj = immut.SetImmutableDeclaredObjectProperty(existingObj, partAncestors, p_propertyValue);
                            knownProperty = true;
                        }
                    }
                    if (!knownProperty)
                    {
                        newObj = existingObj;
                        mbr.SetObjectMemberValueIncludingPersistentOnly(newObj, partAncestors, p_propertyValue);
                        knownProperty = true;
                    }
                }
                else
                {
                    // With no remaining path, the given value directly replaces this member.
                    newObj = p_propertyValue;
                    knownProperty = true;
                }

                if (knownProperty)
                {
                    // add to values
                    valuesForConstructor.Add(partName, newObj);
                }
                else
                {
                    // hmm - something appears to have gone wrong - cannot find definition for part
                    // within this host.
                    throw (new InvalidOperationException(
                                   String.Format(
                                       "ComplexPropertySpec: SetImmutableDeclaredObjectProperty: Cannot find property " +
                                       "in type {0} while querying member {1} in path {2}", SystemType, partName, p_memberPath)));
                }
            }
            else
            {
                // we have a "parse" issue in this host, assume p_memberPath referred to something we
                // dont know about, i.e. the path does not contain our spec.
                throw (new InvalidOperationException(
                               String.Format(
                                   "ComplexPropertySpec: SetImmutableDeclaredObjectProperty: Could not parse path {1} or type {0}",
                                   SystemType, p_memberPath)));
            }

            // decorated values - now reapply to the parent - this locks the property in - note that
            // in this case we invoke the constructor - that is fundamental for immutable properties.
            var paramArray = new object[ImmutableConstructorParameterMap.Count];
            // Every member must also be a key in the constructor map, or the index lookup below
            // throws KeyNotFoundException.
            foreach(var pName in Members.Keys)
            {
                if (!valuesForConstructor.ContainsKey(pName))
                {
                    valuesForConstructor[pName] = InvokeGetMemberIncludingPrivatePersistentOnly(
                            p_declaredObject.GetType(), p_declaredObject, pName, GetMember(pName));
                }
            }
            // Check for sparseness of known constructor parameters by adding indices
            // together, doing a gauss summation, and comparing their equality as a simple check.
            //
            // We would need to be right on the ball and use different strategies for detecting
            // sparseness if we ever allow negative indices or very large spreads of indices.
            {
                // Indices are shifted by one and summed, then compared with 1+2+...+n. For n = 3
                // parameters, indices 0, 1 and 2 sum to 1+2+3 = 6, and k = 4 gives 4*3/2 = 6.
                int k = ImmutableConstructorParameterMap.Count + 1;
                int expectedSum = (k*(k - 1))/2;
                int sum = 0;
                foreach (var propName in valuesForConstructor.Keys)
                {
                    // An index must be below the map count, or the write into paramArray throws
                    // IndexOutOfRangeException before the sum check is reached.
                    int pIndex = ImmutableConstructorParameterMap[propName];
                    paramArray[pIndex] = valuesForConstructor[propName];
                    sum += (pIndex + 1);
                }

                if (sum != expectedSum)
                {
                    throw (new InvalidOperationException(String.Format(
                        "ComplexPropertySpec: Sparsity check failure: Not all argument indices were specified.")));
                }
            }

            // A new instance is always returned, and the original object is not modified at this
            // level. Callers must store the result in place of the old value.
            return ImmutableConstructor.Invoke(paramArray);
        }

        public bool HasImmutableDeclaredType
        {
            get { return _hasImmutableDeclaredType; }
        }
        #endregion ImmutableSupport Section
    }
}
