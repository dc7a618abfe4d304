using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Attributes;

namespace Melviren.SceneGraphChart.Events
{
    /// <summary> Node level event arguments, events specific to a node, such as show/hide.</summary>
    [SceneClassAccessDecl(SceneClassAccess.ReadOnly)]
    [SceneNodeDecl(BranchOrLeaf.Leaf)]
    public abstract class NodeEventArgs : SceneEventArgs
    {
        internal NodeEventArgs(INode p_nodeArgs)
            : base(p_nodeArgs)
        {
        }
    }
}
