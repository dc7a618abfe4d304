using Melviren.SceneGraphChart.Components;

namespace Melviren.SceneGraphChart.Events
{
    /// <summary> Events from nodes used to indicate non-descript actions/events caused by another agent.  Large
    /// numbers of actions can cause significant processing delays and lead to delays in scripting command results,
    /// clearing of selection, etc so it is best to restrict large number of these events. </summary>
    [Attributes.SceneNodeDecl(Attributes.BranchOrLeaf.Leaf)]
    [Attributes.SceneClassAccessDecl(Attributes.SceneClassAccess.ReadOnly)]
    public sealed class AnonymousEventArgs : SceneEventArgs
    {
        internal AnonymousEventArgs(INode p_nodeArgs)
            : base(p_nodeArgs)
        {
        }
    }
}
