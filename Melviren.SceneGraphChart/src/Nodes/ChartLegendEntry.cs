/*
 * Exposes a legend entry node's four boolean drawing flags and its three single-node references
 * (style, data, axis) as typed members over the node's property map and reference slots. Each flag
 * member resolves its key through GetQualifiedPropertyName and then calls PropertyMap, with no
 * value kept in the object, so every read goes back to the map. The flag getters and setters share
 * one guard sequence: the key must exist, then it must hold a bool, before the value is read or
 * written. The reference properties store nothing locally either; they go through GetRefItems,
 * AttachToRef and ClearFromRef on each access.
 */
namespace Melviren.SceneGraphChart.Nodes
{
    using Melviren.SceneGraphChart.Attributes;
    using Melviren.SceneGraphChart.Properties;
    using System;

    /// <summary>
    /// The four bool keys and three reference names declared here are the same string literals the
    /// members below pass to GetQualifiedPropertyName, GetRefItems, AttachToRef and ClearFromRef,
    /// so renaming one side alone breaks the lookup at run time rather than at compile time.
    /// </summary>
    [SceneNodeDecl(BranchOrLeaf.Branch)]
    [SceneNodeProperty(typeof(bool), "drawLine")]
    [SceneNodeProperty(typeof(bool), "drawSymbol")]
    [SceneNodeProperty(typeof(bool), "drawFill")]
    [SceneNodeProperty(typeof(bool), "drawLabel")]
    [SceneNodeReference(typeof(VariableRenderStyle), NodeReferenceType.Ref, "style")]
    [SceneNodeReference(typeof(VariableData), NodeReferenceType.Ref, "data")]
    [SceneNodeReference(typeof(AxisBase), NodeReferenceType.Ref, "axis")]
    public class ChartLegendEntry : LegendEntryBase
    {
        /// <summary>
        /// This class adds no fields; every member reads and writes through the wrapped model node
        /// by way of the base class.
        /// </summary>
        internal ChartLegendEntry(Melviren.SceneGraphChart.Components.INode p_modelNode) : base(p_modelNode)
        {
        }

        /// <summary>
        /// Builds a new PropertyName from the qualified key on each call, so two calls give
        /// distinct objects made from the same string.
        /// </summary>
        public PropertyName DrawLineName
        {
            get
            {
                return new PropertyName(base.GetQualifiedPropertyName("drawLine"));
            }
        }

        /// <summary>
        /// Passes only the qualified key to ResetProperty; unlike the DrawLine accessors there is
        /// no existence or type check here, so any failure for an unknown key comes from the
        /// property map itself.
        /// </summary>
        public void DrawLineReset()
        {
            base.PropertyMap.ResetProperty(base.GetQualifiedPropertyName("drawLine"));
        }

        /// <summary>
        /// The answer comes from the out parameter of IsPropertyDefined; no existence check is made
        /// first, unlike the DrawLine getter.
        /// </summary>
        public bool DrawLineIsDefined
        {
            get
            {
                bool bDefined;
                base.PropertyMap.IsPropertyDefined(base.GetQualifiedPropertyName("drawLine"), out bDefined);
                return bDefined;
            }
        }

        /// <summary>
        /// Passes only the key to TouchProperty; no value is read or written here and the checks
        /// done by DrawLine are skipped.
        /// </summary>
        public void DrawLineForceModified()
        {
            base.PropertyMap.TouchProperty(base.GetQualifiedPropertyName("drawLine"));
        }

        /// <summary>
        /// Nothing is cached, so a value written to the same key through the property map by other
        /// code is seen on the next read.
        /// </summary>
        public bool DrawLine
        {
            get
            {
                bool rValue;
                string propertyName = base.GetQualifiedPropertyName("drawLine");
                // Existence is checked before type so that a missing key is reported as
                // UnknownProperty rather than InvalidPropertyType; the console line is written
                // only on this path, just before throwing.
                if (!base.PropertyMap.IsProperty(propertyName))
                {
                    Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Node.UnknownProperty(propertyName);
                }
                // A key that exists but holds another type throws InvalidPropertyType naming bool
                // as the expected type, and nothing is read.
                if (!base.PropertyMap.IsPropertyTypeBool(propertyName))
                {
                    throw new Node.InvalidPropertyType(propertyName, typeof(bool));
                }
                // Reached only after both checks pass, so GetPropertyBool is called only for an
                // existing bool key.
                base.PropertyMap.GetPropertyBool(propertyName, out rValue);
                return rValue;
            }
            set
            {
                bool rValue;
                string propertyName = base.GetQualifiedPropertyName("drawLine");
                // The setter repeats the getter's guards, so assigning to a missing or non-bool
                // key throws before SetPropertyBool is called and no write is attempted.
                if (!base.PropertyMap.IsProperty(propertyName))
                {
                    Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Node.UnknownProperty(propertyName);
                }
                if (!base.PropertyMap.IsPropertyTypeBool(propertyName))
                {
                    throw new Node.InvalidPropertyType(propertyName, typeof(bool));
                }
                // The copy into rValue only forwards the value; SetPropertyBool receives exactly
                // the assigned bool.
                rValue = value;
                base.PropertyMap.SetPropertyBool(propertyName, rValue);
            }
        }

        public PropertyName DrawSymbolName
        {
            get
            {
                return new PropertyName(base.GetQualifiedPropertyName("drawSymbol"));
            }
        }

        public void DrawSymbolReset()
        {
            base.PropertyMap.ResetProperty(base.GetQualifiedPropertyName("drawSymbol"));
        }

        public bool DrawSymbolIsDefined
        {
            get
            {
                bool bDefined;
                base.PropertyMap.IsPropertyDefined(base.GetQualifiedPropertyName("drawSymbol"), out bDefined);
                return bDefined;
            }
        }

        public void DrawSymbolForceModified()
        {
            base.PropertyMap.TouchProperty(base.GetQualifiedPropertyName("drawSymbol"));
        }

        /// <summary>
        /// Same pattern as DrawLine with the drawSymbol key: existence check, then bool type check,
        /// then GetPropertyBool or SetPropertyBool.
        /// </summary>
        public bool DrawSymbol
        {
            get
            {
                bool rValue;
                string propertyName = base.GetQualifiedPropertyName("drawSymbol");
                if (!base.PropertyMap.IsProperty(propertyName))
                {
                    Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Node.UnknownProperty(propertyName);
                }
                if (!base.PropertyMap.IsPropertyTypeBool(propertyName))
                {
                    throw new Node.InvalidPropertyType(propertyName, typeof(bool));
                }
                base.PropertyMap.GetPropertyBool(propertyName, out rValue);
                return rValue;
            }
            set
            {
                bool rValue;
                string propertyName = base.GetQualifiedPropertyName("drawSymbol");
                if (!base.PropertyMap.IsProperty(propertyName))
                {
                    Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Node.UnknownProperty(propertyName);
                }
                if (!base.PropertyMap.IsPropertyTypeBool(propertyName))
                {
                    throw new Node.InvalidPropertyType(propertyName, typeof(bool));
                }
                rValue = value;
                base.PropertyMap.SetPropertyBool(propertyName, rValue);
            }
        }

        public PropertyName DrawFillName
        {
            get
            {
                return new PropertyName(base.GetQualifiedPropertyName("drawFill"));
            }
        }

        public void DrawFillReset()
        {
            base.PropertyMap.ResetProperty(base.GetQualifiedPropertyName("drawFill"));
        }

        public bool DrawFillIsDefined
        {
            get
            {
                bool bDefined;
                base.PropertyMap.IsPropertyDefined(base.GetQualifiedPropertyName("drawFill"), out bDefined);
                return bDefined;
            }
        }

        public void DrawFillForceModified()
        {
            base.PropertyMap.TouchProperty(base.GetQualifiedPropertyName("drawFill"));
        }

        /// <summary>
        /// Same guarded bool access as DrawLine, keyed on drawFill.
        /// </summary>
        public bool DrawFill
        {
            get
            {
                bool rValue;
                string propertyName = base.GetQualifiedPropertyName("drawFill");
                if (!base.PropertyMap.IsProperty(propertyName))
                {
                    Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Node.UnknownProperty(propertyName);
                }
                if (!base.PropertyMap.IsPropertyTypeBool(propertyName))
                {
                    throw new Node.InvalidPropertyType(propertyName, typeof(bool));
                }
                base.PropertyMap.GetPropertyBool(propertyName, out rValue);
                return rValue;
            }
            set
            {
                bool rValue;
                string propertyName = base.GetQualifiedPropertyName("drawFill");
                if (!base.PropertyMap.IsProperty(propertyName))
                {
                    Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Node.UnknownProperty(propertyName);
                }
                if (!base.PropertyMap.IsPropertyTypeBool(propertyName))
                {
                    throw new Node.InvalidPropertyType(propertyName, typeof(bool));
                }
                rValue = value;
                base.PropertyMap.SetPropertyBool(propertyName, rValue);
            }
        }

        public PropertyName DrawLabelName
        {
            get
            {
                return new PropertyName(base.GetQualifiedPropertyName("drawLabel"));
            }
        }

        public void DrawLabelReset()
        {
            base.PropertyMap.ResetProperty(base.GetQualifiedPropertyName("drawLabel"));
        }

        public bool DrawLabelIsDefined
        {
            get
            {
                bool bDefined;
                base.PropertyMap.IsPropertyDefined(base.GetQualifiedPropertyName("drawLabel"), out bDefined);
                return bDefined;
            }
        }

        public void DrawLabelForceModified()
        {
            base.PropertyMap.TouchProperty(base.GetQualifiedPropertyName("drawLabel"));
        }

        /// <summary>
        /// Same guarded bool access as DrawLine, keyed on drawLabel; the four flags use separate
        /// keys, so setting one here never writes another.
        /// </summary>
        public bool DrawLabel
        {
            get
            {
                bool rValue;
                string propertyName = base.GetQualifiedPropertyName("drawLabel");
                if (!base.PropertyMap.IsProperty(propertyName))
                {
                    Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Node.UnknownProperty(propertyName);
                }
                if (!base.PropertyMap.IsPropertyTypeBool(propertyName))
                {
                    throw new Node.InvalidPropertyType(propertyName, typeof(bool));
                }
                base.PropertyMap.GetPropertyBool(propertyName, out rValue);
                return rValue;
            }
            set
            {
                bool rValue;
                string propertyName = base.GetQualifiedPropertyName("drawLabel");
                if (!base.PropertyMap.IsProperty(propertyName))
                {
                    Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Node.UnknownProperty(propertyName);
                }
                if (!base.PropertyMap.IsPropertyTypeBool(propertyName))
                {
                    throw new Node.InvalidPropertyType(propertyName, typeof(bool));
                }
                rValue = value;
                base.PropertyMap.SetPropertyBool(propertyName, rValue);
            }
        }

        /// <summary>
        /// Single-reference view of the style slot: the getter returns the first item GetRefItems
        /// yields, or null when it yields none, and any further items are ignored.
        /// </summary>
        public VariableRenderStyle Style
        {
            get
            {
                // The loop returns on its first iteration, so it acts as a first-or-null lookup
                // without enumerating the rest.
                foreach (VariableRenderStyle item in this.GetRefItems<VariableRenderStyle>("style"))
                {
                    return item;
                }
                return null;
            }
            set
            {
                // Assigning null is how the slot is emptied: it calls ClearFromRef instead of
                // passing null to AttachToRef.
                if (value == null)
                {
                    this.ClearFromRef("style");
                }
                else
                {
                    this.AttachToRef("style", value);
                }
            }
        }

        /// <summary>
        /// Same first-or-null read and clear-on-null write as Style, over the data slot typed as
        /// VariableData.
        /// </summary>
        public VariableData Data
        {
            get
            {
                foreach (VariableData item in this.GetRefItems<VariableData>("data"))
                {
                    return item;
                }
                return null;
            }
            set
            {
                if (value == null)
                {
                    this.ClearFromRef("data");
                }
                else
                {
                    this.AttachToRef("data", value);
                }
            }
        }

        /// <summary>
        /// Same first-or-null read and clear-on-null write as Style, over the axis slot typed as
        /// AxisBase.
        /// </summary>
        public AxisBase Axis
        {
            get
            {
                foreach (AxisBase item in this.GetRefItems<AxisBase>("axis"))
                {
                    return item;
                }
                return null;
            }
            set
            {
                if (value == null)
                {
                    this.ClearFromRef("axis");
                }
                else
                {
                    this.AttachToRef("axis", value);
                }
            }
        }
    }
}
