/*
 * Node subclass declared as a leaf that adds no properties; its internal constructor only passes
 * the model node to the Node base.
 */
using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Properties;
using Melmedex.Utilities;

namespace Melviren.SceneGraphChart.Nodes
{
    [Melviren.SceneGraphChart.Attributes.SceneNodeDecl(Melviren.SceneGraphChart.Attributes.BranchOrLeaf.Leaf)]
	public class Anonymous :	Node   
	{
        internal Anonymous(Melviren.SceneGraphChart.Components.INode p_modelNode)
            : base(p_modelNode)
        {
        }
	}
}
