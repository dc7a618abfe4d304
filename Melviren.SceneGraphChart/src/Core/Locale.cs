/*
 * A branch node whose declared properties are a language, a culture string and two composite
 * number formats, "preferred" and "invariant". Every accessor turns the short property name into a
 * qualified one with GetQualifiedPropertyName and works on the node's PropertyMap. Each property
 * has four helpers: a PropertyName, a reset, an is-defined query and a force-modified call. The
 * two composite properties are exposed as NumberFormat wrappers, which are created on first access
 * and then cached. The scalar getters and setters check that the property exists and has the
 * expected type before reading or writing it.
 */
using System;
using Melviren.SceneGraphChart.Attributes;
using Melviren.SceneGraphChart.Nodes;
using Melviren.SceneGraphChart.Core;
using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Properties;

namespace Melviren.SceneGraphChart.Core
{
    [SceneNodeDecl(BranchOrLeaf.Branch)]
    [SceneNodeProperty(typeof(LocaleLanguage), "language")]
    [SceneNodeProperty(typeof(string), "culture")]
    [SceneNodeCompositeProperty(typeof(NumberFormat), "preferred")]
    [SceneNodeCompositeProperty(typeof(NumberFormat), "invariant")]
    public class Locale : Node
    {
        /// <summary>
        /// Only code in this assembly can construct it; the INode model is handed to the Node base
        /// class.
        /// </summary>
        internal Locale(INode p_model) : base(p_model) { }
        /// <summary>
        /// Stays null until Preferred is first read.
        /// </summary>
        private NumberFormat _Preferred;

        public PropertyName PreferredName
        {
            get { 
                    // A new PropertyName is built on every call, so callers get separate
                    // instances.
                    return new PropertyName(GetQualifiedPropertyName("preferred"));
                }
        }
        public void PreferredReset()
        {
            // Resets through the map using the qualified name, never the short "preferred".
            PropertyMap.ResetProperty(GetQualifiedPropertyName("preferred"));
        }
        public bool PreferredIsDefined
        {
            get
            {
                bool isDefined;
                // The map reports the result through an out parameter, and the property returns
                // it.
                PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("preferred"), out isDefined);
				return isDefined;
            }
        }
        public void PreferredForceModified()
        {
            // Passes only the qualified name to TouchProperty and supplies no new value.
            PropertyMap.TouchProperty(GetQualifiedPropertyName("preferred"));
        }
        public NumberFormat Preferred
        {
            get { 
                // Lazy creation: the first read builds the wrapper, and every later read on this
                // Locale returns that same object.
                if (_Preferred == null) {
                    // The wrapper is given the shared PropertyMap and the short name "preferred",
                    // not the qualified one.
                    _Preferred = new NumberFormat(PropertyMap, "preferred");
                }
                return _Preferred;
            }
        }
        /// <summary>
        /// Backing cache for Invariant, following the same lazy pattern as _Preferred.
        /// </summary>
        private NumberFormat _Invariant;

        public PropertyName InvariantName
        {
            get { 
                    return new PropertyName(GetQualifiedPropertyName("invariant"));
                }
        }
        public void InvariantReset()
        {
            PropertyMap.ResetProperty(GetQualifiedPropertyName("invariant"));
        }
        public bool InvariantIsDefined
        {
            get
            {
                bool isDefined;
                PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("invariant"), out isDefined);
				return isDefined;
            }
        }
        public void InvariantForceModified()
        {
            PropertyMap.TouchProperty(GetQualifiedPropertyName("invariant"));
        }
        public NumberFormat Invariant
        {
            get { 
                if (_Invariant == null) {
                    // Built like Preferred, so both wrappers share this node's PropertyMap.
                    _Invariant = new NumberFormat(PropertyMap, "invariant");
                }
                return _Invariant;
            }
        }

        public PropertyName LanguageName
        {
            get { 
                    return new PropertyName(GetQualifiedPropertyName("language"));
                }
        }
        public void LanguageReset()
        {
            PropertyMap.ResetProperty(GetQualifiedPropertyName("language"));
        }
        public bool LanguageIsDefined
        {
            get
            {
                bool isDefined;
                PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("language"), out isDefined);
				return isDefined;
            }
        }
        public void LanguageForceModified()
        {
            PropertyMap.TouchProperty(GetQualifiedPropertyName("language"));
        }
        public LocaleLanguage Language
        {
            get
            {
                var propName = GetQualifiedPropertyName("language");
                // An unknown name first prints a console message and then throws UnknownProperty,
                // so the caller sees both.
                if(!PropertyMap.IsProperty(propName))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", propName);
                    throw new Node.UnknownProperty(propName);
                }
                // A name that exists but holds another type throws InvalidPropertyType with
                // LocaleLanguage as the expected type.
                if(!PropertyMap.IsPropertyTypeLocaleLanguage(propName))
                {
                    throw new Node.InvalidPropertyType(propName, typeof(LocaleLanguage));
                }
                LocaleLanguage language;
                // The value arrives through an out parameter and is returned as is.
                PropertyMap.GetPropertyLocaleLanguage(propName, out language);
                return language;
            }
            set
            {
                var propName = GetQualifiedPropertyName("language");
                // The setter repeats the getter's checks, so a missing or mistyped property fails
                // before anything is written.
                if(!PropertyMap.IsProperty(propName))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", propName);
                    throw new Node.UnknownProperty(propName);
                }
                if(!PropertyMap.IsPropertyTypeLocaleLanguage(propName))
                {
                    throw new Node.InvalidPropertyType(propName, typeof(LocaleLanguage));
                }
                PropertyMap.SetPropertyLocaleLanguage(propName, value);
            }
        }
        public PropertyName CultureName
        {
            get { 
                    return new PropertyName(GetQualifiedPropertyName("culture"));
                }
        }
        public void CultureReset()
        {
            PropertyMap.ResetProperty(GetQualifiedPropertyName("culture"));
        }
        public bool CultureIsDefined
        {
            get
            {
                bool isDefined;
                PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("culture"), out isDefined);
				return isDefined;
            }
        }
        public void CultureForceModified()
        {
            PropertyMap.TouchProperty(GetQualifiedPropertyName("culture"));
        }
        public string Culture
        {
            get
            {
                var propName = GetQualifiedPropertyName("culture");
                if(!PropertyMap.IsProperty(propName))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", propName);
                    throw new Node.UnknownProperty(propName);
                }
                // Same pattern as Language, with string as the expected type.
                if(!PropertyMap.IsPropertyTypeString(propName))
                {
                    throw new Node.InvalidPropertyType(propName, typeof(string));
                }
                string gc;
                PropertyMap.GetPropertyString(propName, out gc);
                return gc;
            }
            set
            {
                var propName = GetQualifiedPropertyName("culture");
                if(!PropertyMap.IsProperty(propName))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", propName);
                    throw new Node.UnknownProperty(propName);
                }
                if(!PropertyMap.IsPropertyTypeString(propName))
                {
                    throw new Node.InvalidPropertyType(propName, typeof(string));
                }
                // The value is written only after the existence and type checks have passed.
                PropertyMap.SetPropertyString(propName, value);
            }
        }
	}
}
