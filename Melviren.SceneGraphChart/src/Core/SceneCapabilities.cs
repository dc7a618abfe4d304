/*
 * SceneCapabilities wraps a model node and exposes six typed settings: four bool and two float,
 * matching its SceneNodeProperty attributes. Each setting gets the same five members: a
 * PropertyName, a reset, a defined check, a force-modified touch and a typed value accessor. Every
 * member first turns its short name into a qualified one through GetQualifiedPropertyName and then
 * works through PropertyMap. Only the value accessors check the property before use: an unknown
 * name is written to the console and raises UnknownProperty, and a type mismatch raises
 * InvalidPropertyType. SceneGraph is a branch node that adds nothing beyond its constructor.
 */
using Melviren.SceneGraphChart.Attributes;
using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Properties;
using System;
using Melviren.SceneGraphChart.Nodes;
namespace Melviren.SceneGraphChart.Core
{
#region GENERATED CODE
    /// <summary>
    /// The string literals used in every accessor below must match these declared names and types
    /// exactly, since each accessor looks its property up by that literal at run time.
    /// </summary>
    [SceneNodeProperty(typeof(float), "silhouetteEnhancementFactor")]
    [SceneNodeProperty(typeof(bool), "enableTranslucencyHandling")]
    [SceneNodeProperty(typeof(float), "translucencyFactor")]
    [SceneNodeProperty(typeof(bool), "deferredRendering")]
    [SceneNodeDecl(BranchOrLeaf.Leaf)]
    [SceneNodeProperty(typeof(bool), "fallbackMode")]
    [SceneNodeProperty(typeof(bool), "enableWidgetAnimation")]
    public class SceneCapabilities : Node
    {
        #region Generated from Capabilities
        /// <summary>
        /// The constructor is internal, so only code in this assembly can create these wrappers;
        /// PropertyMap and GetQualifiedPropertyName are not declared in this class and so come from
        /// Node or its bases.
        /// </summary>
        internal SceneCapabilities(INode p_modelNode)
            : base(p_modelNode)
        {
        }
#region GENERATED CODE
        public PropertyName DeferredRenderingName
        {
            // A new PropertyName is built on every read from the qualified name, so callers can
            // refer to this property without repeating the string literal.
            get { return new PropertyName(GetQualifiedPropertyName("deferredRendering")); }
        }
        
        /// <summary>
        /// Unlike the value accessor, reset does no existence or type check, so what happens for an
        /// unknown name is left entirely to PropertyMap.ResetProperty.
        /// </summary>
        public void DeferredRenderingReset()
        { PropertyMap.ResetProperty(GetQualifiedPropertyName("deferredRendering")); }
        
        public bool DeferredRenderingIsDefined
        {
            // The answer comes back through the out parameter; any return value of
            // IsPropertyDefined is ignored.
            get { bool val_; PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("deferredRendering"), out val_); return val_; }
        }

        /// <summary>
        /// TouchProperty is called with no value, so the property is marked through PropertyMap
        /// without this code changing what it holds.
        /// </summary>
        public void DeferredRenderingForceModified()
        { PropertyMap.TouchProperty(GetQualifiedPropertyName("deferredRendering")); }

        public bool DeferredRendering
        {
            // getter
            get
            {
                string pName = GetQualifiedPropertyName("deferredRendering");
                // Existence is checked before type, so a missing property always reports
                // UnknownProperty rather than InvalidPropertyType; the console line is written
                // just before the throw.
                if (!PropertyMap.IsProperty(pName)) {
                    Console.WriteLine("Node does not contain a property with name {0}", pName);
                    throw (new UnknownProperty(pName));
                }
                // Reading a property stored under another type stops here, before GetPropertyBool
                // is reached.
                if (!PropertyMap.IsPropertyTypeBool(pName)) {
                    throw(new InvalidPropertyType(pName, typeof(bool)));
                }
                // The value is delivered through the out parameter rather than as a return value.
                bool val_; PropertyMap.GetPropertyBool(pName, out val_);
                return val_;
            }

            // setter
            set
            {
                // The setter repeats the getter's two checks in the same order, so a bool is only
                // written to a name that exists and already holds a bool.
                string pName = GetQualifiedPropertyName("deferredRendering");
                if (!PropertyMap.IsProperty(pName)) {
                    Console.WriteLine("Node does not contain a property with name {0}", pName);
                    throw (new UnknownProperty(pName));
                }
                if (!PropertyMap.IsPropertyTypeBool(pName)) {
                    throw(new InvalidPropertyType(pName, typeof(bool)));
                }
                PropertyMap.SetPropertyBool(pName, value);
             }
        }
        
 // property

        public PropertyName EnableTranslucencyHandlingName
        {
            // Same pattern as DeferredRenderingName, keyed by "enableTranslucencyHandling".
            get { return new PropertyName(GetQualifiedPropertyName("enableTranslucencyHandling")); }
        }
        
        public void EnableTranslucencyHandlingReset()
        { PropertyMap.ResetProperty(GetQualifiedPropertyName("enableTranslucencyHandling")); }
        
        public bool EnableTranslucencyHandlingIsDefined
        {
            // Result is taken from the out parameter, as with the other defined checks.
            get { bool val_; PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("enableTranslucencyHandling"), out val_); return val_; }
        }

        public void EnableTranslucencyHandlingForceModified()
        { PropertyMap.TouchProperty(GetQualifiedPropertyName("enableTranslucencyHandling")); }

        public bool EnableTranslucencyHandling
        {
            // getter
            get
            {
                string pName = GetQualifiedPropertyName("enableTranslucencyHandling");
                // Same existence-then-type sequence as DeferredRendering; for example, if this
                // name held a float, the getter would throw InvalidPropertyType with typeof(bool).
                if (!PropertyMap.IsProperty(pName)) {
                    Console.WriteLine("Node does not contain a property with name {0}", pName);
                    throw (new UnknownProperty(pName));
                }
                if (!PropertyMap.IsPropertyTypeBool(pName)) {
                    throw(new InvalidPropertyType(pName, typeof(bool)));
                }
                bool val_; PropertyMap.GetPropertyBool(pName, out val_);
                return val_;
            }

            // setter
            set
            {
                string pName = GetQualifiedPropertyName("enableTranslucencyHandling");
                // Both checks run before every write, so a failed check leaves the stored value
                // unchanged.
                if (!PropertyMap.IsProperty(pName)) {
                    Console.WriteLine("Node does not contain a property with name {0}", pName);
                    throw (new UnknownProperty(pName));
                }
                if (!PropertyMap.IsPropertyTypeBool(pName)) {
                    throw(new InvalidPropertyType(pName, typeof(bool)));
                }
                PropertyMap.SetPropertyBool(pName, value);
             }
        }
        
 // property

        public PropertyName FallbackModeName
        {
            get { return new PropertyName(GetQualifiedPropertyName("fallbackMode")); }
        }
        
        public void FallbackModeReset()
        { PropertyMap.ResetProperty(GetQualifiedPropertyName("fallbackMode")); }
        
        public bool FallbackModeIsDefined
        {
            // Defined check for "fallbackMode", read through the out parameter.
            get { bool val_; PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("fallbackMode"), out val_); return val_; }
        }

        public void FallbackModeForceModified()
        { PropertyMap.TouchProperty(GetQualifiedPropertyName("fallbackMode")); }

        public bool FallbackMode
        {
            // getter
            get
            {
                string pName = GetQualifiedPropertyName("fallbackMode");
                // Unknown names are logged and then raise UnknownProperty, exactly as for the
                // other bool settings.
                if (!PropertyMap.IsProperty(pName)) {
                    Console.WriteLine("Node does not contain a property with name {0}", pName);
                    throw (new UnknownProperty(pName));
                }
                if (!PropertyMap.IsPropertyTypeBool(pName)) {
                    throw(new InvalidPropertyType(pName, typeof(bool)));
                }
                bool val_; PropertyMap.GetPropertyBool(pName, out val_);
                return val_;
            }

            // setter
            set
            {
                string pName = GetQualifiedPropertyName("fallbackMode");
                // Setter guards mirror the getter's, so read and write fail in the same cases.
                if (!PropertyMap.IsProperty(pName)) {
                    Console.WriteLine("Node does not contain a property with name {0}", pName);
                    throw (new UnknownProperty(pName));
                }
                if (!PropertyMap.IsPropertyTypeBool(pName)) {
                    throw(new InvalidPropertyType(pName, typeof(bool)));
                }
                PropertyMap.SetPropertyBool(pName, value);
             }
        }
        
 // property

        public PropertyName EnableWidgetAnimationName
        {
            get { return new PropertyName(GetQualifiedPropertyName("enableWidgetAnimation")); }
        }
        
        public void EnableWidgetAnimationReset()
        { PropertyMap.ResetProperty(GetQualifiedPropertyName("enableWidgetAnimation")); }
        
        public bool EnableWidgetAnimationIsDefined
        {
            // Defined check for "enableWidgetAnimation", read through the out parameter.
            get { bool val_; PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("enableWidgetAnimation"), out val_); return val_; }
        }

        public void EnableWidgetAnimationForceModified()
        { PropertyMap.TouchProperty(GetQualifiedPropertyName("enableWidgetAnimation")); }

        public bool EnableWidgetAnimation
        {
            // getter
            get
            {
                string pName = GetQualifiedPropertyName("enableWidgetAnimation");
                // Existence is checked first, then the bool type, before GetPropertyBool is
                // called.
                if (!PropertyMap.IsProperty(pName)) {
                    Console.WriteLine("Node does not contain a property with name {0}", pName);
                    throw (new UnknownProperty(pName));
                }
                if (!PropertyMap.IsPropertyTypeBool(pName)) {
                    throw(new InvalidPropertyType(pName, typeof(bool)));
                }
                bool val_; PropertyMap.GetPropertyBool(pName, out val_);
                return val_;
            }

            // setter
            set
            {
                string pName = GetQualifiedPropertyName("enableWidgetAnimation");
                // No write happens unless both checks pass.
                if (!PropertyMap.IsProperty(pName)) {
                    Console.WriteLine("Node does not contain a property with name {0}", pName);
                    throw (new UnknownProperty(pName));
                }
                if (!PropertyMap.IsPropertyTypeBool(pName)) {
                    throw(new InvalidPropertyType(pName, typeof(bool)));
                }
                PropertyMap.SetPropertyBool(pName, value);
             }
        }
        
 // property

        public PropertyName TranslucencyFactorName
        {
            get { return new PropertyName(GetQualifiedPropertyName("translucencyFactor")); }
        }
        
        public void TranslucencyFactorReset()
        { PropertyMap.ResetProperty(GetQualifiedPropertyName("translucencyFactor")); }
        
        public bool TranslucencyFactorIsDefined
        {
            get { bool val_; PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("translucencyFactor"), out val_); return val_; }
        }

        public void TranslucencyFactorForceModified()
        { PropertyMap.TouchProperty(GetQualifiedPropertyName("translucencyFactor")); }

		/// <summary>
		/// Float settings follow the bool pattern but use the float variants of PropertyMap's
		/// check, get and set calls.
		/// </summary>
		public float TranslucencyFactor
        {
        	// getter
			get 
			{
				string pName = GetQualifiedPropertyName("translucencyFactor");
				if (!PropertyMap.IsProperty(pName)) {
					Console.WriteLine("Node does not contain a property with name {0}", pName);
					throw (new UnknownProperty(pName));
				}
				// A bool stored under this name is rejected here with InvalidPropertyType carrying
				// typeof(float).
				if (!PropertyMap.IsPropertyTypeFloat(pName)) {
					throw (new InvalidPropertyType(pName, typeof(float)));
				}
				float val_; PropertyMap.GetPropertyFloat(pName, out val_);
				return val_;
			}

			 // setter
			 set
			 {
				string pName = GetQualifiedPropertyName("translucencyFactor");
				if (!PropertyMap.IsProperty(pName)) {
					Console.WriteLine("Node does not contain a property with name {0}", pName);
					throw (new UnknownProperty(pName));
				}
				// The setter applies the same float type check before SetPropertyFloat, so a bool
				// slot is never overwritten with a float.
				if (!PropertyMap.IsPropertyTypeFloat(pName)) {
					throw (new InvalidPropertyType(pName, typeof(float)));
				}
				PropertyMap.SetPropertyFloat(pName, value);
			 }
        }
        
 // property

        public PropertyName SilhouetteEnhancementFactorName
        {
            get { return new PropertyName(GetQualifiedPropertyName("silhouetteEnhancementFactor")); }
        }
        
        public void SilhouetteEnhancementFactorReset()
        { PropertyMap.ResetProperty(GetQualifiedPropertyName("silhouetteEnhancementFactor")); }
        
        public bool SilhouetteEnhancementFactorIsDefined
        {
            // Defined check for "silhouetteEnhancementFactor", read through the out parameter.
            get { bool val_; PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("silhouetteEnhancementFactor"), out val_); return val_; }
        }

        public void SilhouetteEnhancementFactorForceModified()
        { PropertyMap.TouchProperty(GetQualifiedPropertyName("silhouetteEnhancementFactor")); }

		public float SilhouetteEnhancementFactor
        {
        	// getter
			get 
			{
				string pName = GetQualifiedPropertyName("silhouetteEnhancementFactor");
				if (!PropertyMap.IsProperty(pName)) {
					Console.WriteLine("Node does not contain a property with name {0}", pName);
					throw (new UnknownProperty(pName));
				}
				// Same float type guard as TranslucencyFactor.
				if (!PropertyMap.IsPropertyTypeFloat(pName)) {
					throw (new InvalidPropertyType(pName, typeof(float)));
				}
				float val_; PropertyMap.GetPropertyFloat(pName, out val_);
				return val_;
			}

			 // setter
			 set
			 {
				string pName = GetQualifiedPropertyName("silhouetteEnhancementFactor");
				if (!PropertyMap.IsProperty(pName)) {
					Console.WriteLine("Node does not contain a property with name {0}", pName);
					throw (new UnknownProperty(pName));
				}
				if (!PropertyMap.IsPropertyTypeFloat(pName)) {
					throw (new InvalidPropertyType(pName, typeof(float)));
				}
				// The value is written only after both checks pass.
				PropertyMap.SetPropertyFloat(pName, value);
			 }
        }
        
#endregion
        #endregion GENERATED FROM Capabilities
    }
    /// <summary>
    /// SceneGraph is declared a branch, unlike the leaf above, and declares no properties of its
    /// own.
    /// </summary>
    [SceneNodeDecl(BranchOrLeaf.Branch)]
    public class SceneGraph : Node
    {
        #region Generated from Graph
        /// <summary>
        /// Like SceneCapabilities, it only hands the model node to Node and can only be created
        /// inside this assembly.
        /// </summary>
        internal SceneGraph(INode p_model)
            : base(p_model)
        {
        }
        #endregion GENERATED FROM Graph
    }
#endregion
}
