/*
 * Declares a composite node property that adds nothing to CompositeProperty; its two constructors
 * hand the parent, either a property holder or a composite property, and the label to the base
 * class.
 */
namespace Melviren.SceneGraphChart.Properties
{
    using Melviren.SceneGraphChart.Attributes;
    using Melviren.SceneGraphChart.Components;

    [SceneNodeCompositePropertyDecl]
    public class TextStyle : CompositeProperty
    {
        internal TextStyle(IProperties p_parent, string p_label) : base(p_parent, p_label)
        {
        }
        internal TextStyle(CompositeProperty p_parent, string p_label) : base(p_parent, p_label)
        {
        }
    }
}
