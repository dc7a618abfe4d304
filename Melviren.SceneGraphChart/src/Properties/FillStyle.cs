/*
 * Gives typed access to three fill settings kept in the shared property map of an owning node:
 * "style" as a FillPattern, and "color" and "base" as colors. Each value is addressed by a
 * qualified name that the CompositeProperty base builds from this object's label and the setting's
 * own label. Every value accessor first checks that the name exists, then that its stored type
 * matches, and only then reads or writes the map. The Name, Reset, IsDefined and ForceModified
 * members pass the same qualified name straight to the map without those checks.
 */
namespace Melviren.SceneGraphChart.Properties
{
    using Melviren.SceneGraphChart.Attributes;
    using Melviren.SceneGraphChart.Nodes;
    using Melviren.SceneGraphChart.Components;
    using Melmedex.Utilities;

    /// <summary>
    /// The labels declared here ("base", "style", "color") are the same literals the members below
    /// pass to GetQualifiedPropertyName, so renaming one means changing both places.
    /// </summary>
    [SceneNodeProperty(typeof(Melmedex.Utilities.Color), "base")]
    [SceneNodeCompositePropertyDecl]
    [SceneNodeProperty(typeof(Melviren.SceneGraphChart.Components.FillPattern), "style")]
    [SceneNodeProperty(typeof(Melmedex.Utilities.Color), "color")]
    public class FillStyle : CompositeProperty
    {
        /// <summary>
        /// Builds a fill style attached directly to a property owner; the base class keeps the
        /// parent and label used to qualify every setting name.
        /// </summary>
        internal FillStyle(IProperties p_parent, string p_label) : base(p_parent, p_label)
        {
        }
        /// <summary>
        /// Builds a fill style nested inside another composite, so qualified names are formed
        /// through that parent composite.
        /// </summary>
        internal FillStyle(CompositeProperty p_parent, string p_label) : base(p_parent, p_label)
        {
        }
        /// <summary>
        /// Wraps the qualified name of the "style" setting in a new PropertyName on every call,
        /// without checking that the map holds it.
        /// </summary>
        public PropertyName StyleName
        {
            get
            {
                return new PropertyName(this.GetQualifiedPropertyName("style"));
            }
        }
        /// <summary>
        /// Hands the qualified name to the map's ResetProperty; no existence or type check is made
        /// here.
        /// </summary>
        public void StyleReset()
        {
            base.PropertyMap.ResetProperty(base.GetQualifiedPropertyName("style"));
        }
        /// <summary>
        /// The answer comes from the out argument of IsPropertyDefined. Unlike the Style accessor,
        /// this does not call IsProperty first.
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
        /// Calls TouchProperty on the map for the "style" name without changing the stored value.
        /// </summary>
        public void StyleForceModified()
        {
            base.PropertyMap.TouchProperty(base.GetQualifiedPropertyName("style"));
        }
        /// <summary>
        /// Reads and writes the FillPattern stored under the qualified "style" name.
        /// </summary>
        public Melviren.SceneGraphChart.Components.FillPattern Style
        {
            get
            {
                string name = base.GetQualifiedPropertyName("style");
                // The existence check comes before the type check, so a missing name raises
                // UnknownProperty (after a console message) rather than InvalidPropertyType.
                if (!base.PropertyMap.IsProperty(name))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(name);
                }
                // A name that exists but holds another type raises InvalidPropertyType carrying
                // the expected FillPattern type.
                if (!base.PropertyMap.IsPropertyTypeFillPattern(name))
                {
                    throw new Melviren.SceneGraphChart.Nodes.Node.InvalidPropertyType(name, typeof(Melviren.SceneGraphChart.Components.FillPattern));
                }
                Melviren.SceneGraphChart.Components.FillPattern result;
                base.PropertyMap.GetPropertyFillPattern(name, out result);
                return result;
            }
            // Both checks run before SetPropertyFillPattern, so a failing call throws without
            // writing anything to the map.
            set
            {
                string name = base.GetQualifiedPropertyName("style");
                if (!base.PropertyMap.IsProperty(name))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(name);
                }
                if (!base.PropertyMap.IsPropertyTypeFillPattern(name))
                {
                    throw new Melviren.SceneGraphChart.Nodes.Node.InvalidPropertyType(name, typeof(Melviren.SceneGraphChart.Components.FillPattern));
                }
                base.PropertyMap.SetPropertyFillPattern(name, value);
            }
        }
        public PropertyName ColorName
        {
            get
            {
                return new PropertyName(this.GetQualifiedPropertyName("color"));
            }
        }
        public void ColorReset()
        {
            base.PropertyMap.ResetProperty(base.GetQualifiedPropertyName("color"));
        }
        public bool ColorIsDefined
        {
            get
            {
                bool p_defined;
                base.PropertyMap.IsPropertyDefined(base.GetQualifiedPropertyName("color"), out p_defined);
                return p_defined;
            }
        }
        public void ColorForceModified()
        {
            base.PropertyMap.TouchProperty(base.GetQualifiedPropertyName("color"));
        }
        /// <summary>
        /// Same check-then-access pattern as Style, but with a type conversion in both directions.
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
                // The getter is declared as Melmedex Color, but the store's out parameter is the
                // Components Color, hence the two different types in this accessor.
                Melviren.SceneGraphChart.Components.Color color;
                base.PropertyMap.GetPropertyColor(name, out color);
                // The store keeps its own Color struct, so each read builds a new Melmedex Color
                // from its red, green, blue and alpha fields; changing the returned object does
                // not write back.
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
                // Copies the four float channels RedF, GreenF, BlueF and AlphaF into the store's
                // own color type, one field per channel, before writing it under the qualified
                // name.
                Melviren.SceneGraphChart.Components.Color color = new Melviren.SceneGraphChart.Components.Color();
                color.red = value.RedF;
                color.green = value.GreenF;
                color.blue = value.BlueF;
                color.alpha = value.AlphaF;
                base.PropertyMap.SetPropertyColor(name, color);
            }
        }
        /// <summary>
        /// Wraps the qualified "base" name in a new PropertyName; no lookup in the map is made.
        /// </summary>
        public PropertyName BaseName
        {
            get
            {
                return new PropertyName(this.GetQualifiedPropertyName("base"));
            }
        }
        /// <summary>
        /// Passes the "base" name to ResetProperty without an existence check.
        /// </summary>
        public void BaseReset()
        {
            base.PropertyMap.ResetProperty(base.GetQualifiedPropertyName("base"));
        }
        /// <summary>
        /// Reports the out value of IsPropertyDefined for "base"; it does not run the IsProperty
        /// check that the Base accessor does.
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
        /// Touches the "base" entry in the map without assigning a value.
        /// </summary>
        public void BaseForceModified()
        {
            base.PropertyMap.TouchProperty(base.GetQualifiedPropertyName("base"));
        }
        /// <summary>
        /// Works the same way as Color, but under the "base" label; both getters build a new
        /// Melmedex Color on each read.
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
                // Converts through the float channel properties exactly as the Color setter does,
                // after both checks have passed.
                Melviren.SceneGraphChart.Components.Color color = new Melviren.SceneGraphChart.Components.Color();
                color.red = value.RedF;
                color.green = value.GreenF;
                color.blue = value.BlueF;
                color.alpha = value.AlphaF;
                base.PropertyMap.SetPropertyColor(name, color);
            }
        }
    }
}
