/*
 * Gives typed access to six line settings of an owning node's property map: "style" as a
 * LinePattern, "width" as a float, "color" and "base" as colors, and "antiAlias" as a bool. The
 * base CompositeProperty joins this object's label with each setting label to form the key that
 * every member uses. Each value accessor runs two checks in fixed order, first IsProperty and then
 * the type test, and only then calls the matching typed get or set on the map. The Name, Reset,
 * IsDefined and ForceModified helpers send that key to the map directly. Colors are converted
 * between the Melmedex type and the store's Components type on every read and write.
 */
namespace Melviren.SceneGraphChart.Properties
{
    using Melviren.SceneGraphChart.Attributes;
    using Melviren.SceneGraphChart.Nodes;
    using Melviren.SceneGraphChart.Components;
    using Melmedex.Utilities;

    /// <summary>
    /// These labels match the literals passed to GetQualifiedPropertyName below; the declared types
    /// match the type tests each accessor performs, for example float for "width" and
    /// IsPropertyTypeFloat.
    /// </summary>
    [SceneNodeProperty(typeof(Melviren.SceneGraphChart.Components.LinePattern), "style")]
    [SceneNodeProperty(typeof(float), "width")]
    [SceneNodeCompositePropertyDecl]
    [SceneNodeProperty(typeof(Melmedex.Utilities.Color), "color")]
    [SceneNodeProperty(typeof(Melmedex.Utilities.Color), "base")]
    [SceneNodeProperty(typeof(bool), "antiAlias")]
    public class LineStyle : CompositeProperty
    {
        /// <summary>
        /// Attaches the line style directly to a property owner; the parent and label kept by the
        /// base class qualify every setting name below.
        /// </summary>
        internal LineStyle(IProperties p_parent, string p_label) : base(p_parent, p_label)
        {
        }
        /// <summary>
        /// Nests the line style inside another composite, so its keys are qualified through that
        /// parent.
        /// </summary>
        internal LineStyle(CompositeProperty p_parent, string p_label) : base(p_parent, p_label)
        {
        }
        /// <summary>
        /// Returns a new PropertyName for the qualified "style" key on every call; the map is not
        /// consulted.
        /// </summary>
        public PropertyName StyleName
        {
            get
            {
                return new PropertyName(this.GetQualifiedPropertyName("style"));
            }
        }
        /// <summary>
        /// Sends the key to ResetProperty with no existence or type check, unlike the Style
        /// accessor.
        /// </summary>
        public void StyleReset()
        {
            base.PropertyMap.ResetProperty(base.GetQualifiedPropertyName("style"));
        }
        /// <summary>
        /// The result is whatever IsPropertyDefined writes to its out argument; IsProperty is not
        /// called first.
        /// </summary>
        public bool StyleIsDefined
        {
            get
            {
                bool p_defined;
                base.PropertyMap.IsPropertyDefined(base.GetQualifiedPropertyName("style"), out p_defined);
                return p_defined;
            }
        }
        /// <summary>
        /// Marks the "style" entry through TouchProperty while leaving its value unchanged.
        /// </summary>
        public void StyleForceModified()
        {
            base.PropertyMap.TouchProperty(base.GetQualifiedPropertyName("style"));
        }
        /// <summary>
        /// Reads and writes the LinePattern stored under the qualified "style" key.
        /// </summary>
        public Melviren.SceneGraphChart.Components.LinePattern Style
        {
            get
            {
                string name = base.GetQualifiedPropertyName("style");
                // A missing key writes a console message and raises UnknownProperty; because this
                // check comes first, the type check is never reached for a missing key.
                if (!base.PropertyMap.IsProperty(name))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(name);
                }
                // An existing key holding a different type raises InvalidPropertyType with
                // LinePattern as the expected type.
                if (!base.PropertyMap.IsPropertyTypeLinePattern(name))
                {
                    throw new Melviren.SceneGraphChart.Nodes.Node.InvalidPropertyType(name, typeof(Melviren.SceneGraphChart.Components.LinePattern));
                }
                Melviren.SceneGraphChart.Components.LinePattern result;
                base.PropertyMap.GetPropertyLinePattern(name, out result);
                return result;
            }
            // Both checks finish before SetPropertyLinePattern runs, so a rejected assignment
            // leaves the map untouched.
            set
            {
                string name = base.GetQualifiedPropertyName("style");
                if (!base.PropertyMap.IsProperty(name))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(name);
                }
                if (!base.PropertyMap.IsPropertyTypeLinePattern(name))
                {
                    throw new Melviren.SceneGraphChart.Nodes.Node.InvalidPropertyType(name, typeof(Melviren.SceneGraphChart.Components.LinePattern));
                }
                base.PropertyMap.SetPropertyLinePattern(name, value);
            }
        }
        /// <summary>
        /// Builds a new PropertyName from the qualified "color" key without any lookup.
        /// </summary>
        public PropertyName ColorName
        {
            get
            {
                return new PropertyName(this.GetQualifiedPropertyName("color"));
            }
        }
        /// <summary>
        /// Resets "color" in the map with no existence check.
        /// </summary>
        public void ColorReset()
        {
            base.PropertyMap.ResetProperty(base.GetQualifiedPropertyName("color"));
        }
        /// <summary>
        /// Reports the out result of IsPropertyDefined for "color" and skips the IsProperty test.
        /// </summary>
        public bool ColorIsDefined
        {
            get
            {
                bool p_defined;
                base.PropertyMap.IsPropertyDefined(base.GetQualifiedPropertyName("color"), out p_defined);
                return p_defined;
            }
        }
        /// <summary>
        /// Touches the "color" entry without writing a value.
        /// </summary>
        public void ColorForceModified()
        {
            base.PropertyMap.TouchProperty(base.GetQualifiedPropertyName("color"));
        }
        /// <summary>
        /// Follows the same two checks as Style, then converts between the Melmedex and Components
        /// color types.
        /// </summary>
        public Melmedex.Utilities.Color Color
        {
            get
            {
                string name = base.GetQualifiedPropertyName("color");
                if (!base.PropertyMap.IsProperty(name))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(name);
                }
                if (!base.PropertyMap.IsPropertyTypeColor(name))
                {
                    throw new Melviren.SceneGraphChart.Nodes.Node.InvalidPropertyType(name, typeof(Melmedex.Utilities.Color));
                }
                Melviren.SceneGraphChart.Components.Color color;
                base.PropertyMap.GetPropertyColor(name, out color);
                // Each read creates a new Melmedex Color from the store's Components Color fields,
                // so edits to the result are not saved.
                return new Melmedex.Utilities.Color(color.red, color.green, color.blue, color.alpha);
            }
            set
            {
                string name = base.GetQualifiedPropertyName("color");
                if (!base.PropertyMap.IsProperty(name))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(name);
                }
                if (!base.PropertyMap.IsPropertyTypeColor(name))
                {
                    throw new Melviren.SceneGraphChart.Nodes.Node.InvalidPropertyType(name, typeof(Melmedex.Utilities.Color));
                }
                // Fills the store's color from the float channels RedF, GreenF, BlueF and AlphaF
                // of the assigned value, then writes it in a single SetPropertyColor call.
                Melviren.SceneGraphChart.Components.Color color = new Melviren.SceneGraphChart.Components.Color();
                color.red = value.RedF;
                color.green = value.GreenF;
                color.blue = value.BlueF;
                color.alpha = value.AlphaF;
                base.PropertyMap.SetPropertyColor(name, color);
            }
        }
        /// <summary>
        /// Wraps the qualified "base" key in a new PropertyName.
        /// </summary>
        public PropertyName BaseName
        {
            get
            {
                return new PropertyName(this.GetQualifiedPropertyName("base"));
            }
        }
        /// <summary>
        /// Resets "base" without the checks the Base accessor performs.
        /// </summary>
        public void BaseReset()
        {
            base.PropertyMap.ResetProperty(base.GetQualifiedPropertyName("base"));
        }
        /// <summary>
        /// Returns the out value of IsPropertyDefined for "base".
        /// </summary>
        public bool BaseIsDefined
        {
            get
            {
                bool p_defined;
                base.PropertyMap.IsPropertyDefined(base.GetQualifiedPropertyName("base"), out p_defined);
                return p_defined;
            }
        }
        /// <summary>
        /// Touches the "base" entry through TouchProperty.
        /// </summary>
        public void BaseForceModified()
        {
            base.PropertyMap.TouchProperty(base.GetQualifiedPropertyName("base"));
        }
        /// <summary>
        /// Same conversion as Color, under the "base" label; every read returns a newly built
        /// Melmedex Color.
        /// </summary>
        public Melmedex.Utilities.Color Base
        {
            get
            {
                string name = base.GetQualifiedPropertyName("base");
                if (!base.PropertyMap.IsProperty(name))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(name);
                }
                if (!base.PropertyMap.IsPropertyTypeColor(name))
                {
                    throw new Melviren.SceneGraphChart.Nodes.Node.InvalidPropertyType(name, typeof(Melmedex.Utilities.Color));
                }
                Melviren.SceneGraphChart.Components.Color color;
                base.PropertyMap.GetPropertyColor(name, out color);
                return new Melmedex.Utilities.Color(color.red, color.green, color.blue, color.alpha);
            }
            set
            {
                string name = base.GetQualifiedPropertyName("base");
                if (!base.PropertyMap.IsProperty(name))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(name);
                }
                if (!base.PropertyMap.IsPropertyTypeColor(name))
                {
                    throw new Melviren.SceneGraphChart.Nodes.Node.InvalidPropertyType(name, typeof(Melmedex.Utilities.Color));
                }
                // Copies each float channel of the value into a new store color before writing it
                // under "base".
                Melviren.SceneGraphChart.Components.Color color = new Melviren.SceneGraphChart.Components.Color();
                color.red = value.RedF;
                color.green = value.GreenF;
                color.blue = value.BlueF;
                color.alpha = value.AlphaF;
                base.PropertyMap.SetPropertyColor(name, color);
            }
        }
        /// <summary>
        /// Returns a new PropertyName for the qualified "width" key.
        /// </summary>
        public PropertyName WidthName
        {
            get
            {
                return new PropertyName(this.GetQualifiedPropertyName("width"));
            }
        }
        /// <summary>
        /// Resets "width" with no existence or type check.
        /// </summary>
        public void WidthReset()
        {
            base.PropertyMap.ResetProperty(base.GetQualifiedPropertyName("width"));
        }
        /// <summary>
        /// Reports the out result of IsPropertyDefined for "width".
        /// </summary>
        public bool WidthIsDefined
        {
            get
            {
                bool p_defined;
                base.PropertyMap.IsPropertyDefined(base.GetQualifiedPropertyName("width"), out p_defined);
                return p_defined;
            }
        }
        /// <summary>
        /// Touches "width" so the map treats it as changed without a new value.
        /// </summary>
        public void WidthForceModified()
        {
            base.PropertyMap.TouchProperty(base.GetQualifiedPropertyName("width"));
        }
        /// <summary>
        /// Stores the width as a plain float under the qualified "width" key.
        /// </summary>
        public float Width
        {
            get
            {
                string name = base.GetQualifiedPropertyName("width");
                if (!base.PropertyMap.IsProperty(name))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(name);
                }
                // The type test is IsPropertyTypeFloat, matching the float declared for "width" in
                // the attributes.
                if (!base.PropertyMap.IsPropertyTypeFloat(name))
                {
                    throw new Melviren.SceneGraphChart.Nodes.Node.InvalidPropertyType(name, typeof(float));
                }
                float result;
                base.PropertyMap.GetPropertyFloat(name, out result);
                return result;
            }
            // Apart from the two checks, no range check is made here, so zero or negative widths
            // are passed to SetPropertyFloat unchanged.
            set
            {
                string name = base.GetQualifiedPropertyName("width");
                if (!base.PropertyMap.IsProperty(name))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(name);
                }
                if (!base.PropertyMap.IsPropertyTypeFloat(name))
                {
                    throw new Melviren.SceneGraphChart.Nodes.Node.InvalidPropertyType(name, typeof(float));
                }
                base.PropertyMap.SetPropertyFloat(name, value);
            }
        }
        /// <summary>
        /// Returns a new PropertyName for the qualified "antiAlias" key.
        /// </summary>
        public PropertyName AntiAliasName
        {
            get
            {
                return new PropertyName(this.GetQualifiedPropertyName("antiAlias"));
            }
        }
        /// <summary>
        /// Resets "antiAlias" with no existence or type check.
        /// </summary>
        public void AntiAliasReset()
        {
            base.PropertyMap.ResetProperty(base.GetQualifiedPropertyName("antiAlias"));
        }
        /// <summary>
        /// Reports the out result of IsPropertyDefined for "antiAlias"; IsProperty is not
        /// consulted.
        /// </summary>
        public bool AntiAliasIsDefined
        {
            get
            {
                bool p_defined;
                base.PropertyMap.IsPropertyDefined(base.GetQualifiedPropertyName("antiAlias"), out p_defined);
                return p_defined;
            }
        }
        /// <summary>
        /// Touches "antiAlias" without assigning a value.
        /// </summary>
        public void AntiAliasForceModified()
        {
            base.PropertyMap.TouchProperty(base.GetQualifiedPropertyName("antiAlias"));
        }
        /// <summary>
        /// Reads and writes the bool stored under the qualified "antiAlias" key, using the same
        /// check order as the other accessors.
        /// </summary>
        public bool AntiAlias
        {
            get
            {
                string name = base.GetQualifiedPropertyName("antiAlias");
                if (!base.PropertyMap.IsProperty(name))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(name);
                }
                // A key that exists but is not a bool raises InvalidPropertyType naming bool.
                if (!base.PropertyMap.IsPropertyTypeBool(name))
                {
                    throw new Melviren.SceneGraphChart.Nodes.Node.InvalidPropertyType(name, typeof(bool));
                }
                bool result;
                base.PropertyMap.GetPropertyBool(name, out result);
                return result;
            }
            // Both checks run before SetPropertyBool, so a failing assignment throws and nothing
            // is written.
            set
            {
                string name = base.GetQualifiedPropertyName("antiAlias");
                if (!base.PropertyMap.IsProperty(name))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(name);
                }
                if (!base.PropertyMap.IsPropertyTypeBool(name))
                {
                    throw new Melviren.SceneGraphChart.Nodes.Node.InvalidPropertyType(name, typeof(bool));
                }
                base.PropertyMap.SetPropertyBool(name, value);
            }
        }
    }
}
