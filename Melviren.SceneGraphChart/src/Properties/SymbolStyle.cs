/*
 * Declares a composite node property with no properties of its own; both constructors only pass
 * the parent, a property holder or another composite property, and the label on to
 * CompositeProperty.
 */
namespace Melviren.SceneGraphChart.Properties
{
    using Melviren.SceneGraphChart.Attributes;
    using Melviren.SceneGraphChart.Components;

    [SceneNodeCompositePropertyDecl]
    public class SymbolStyle : CompositeProperty
    {
        internal SymbolStyle(IProperties p_parent, string p_label) : base(p_parent, p_label)
        {
        }
        internal SymbolStyle(CompositeProperty p_parent, string p_label) : base(p_parent, p_label)
        {
        }
    }
}
