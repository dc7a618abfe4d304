/*
 * Abstract, read-only leaf base for internal event arguments; it adds nothing to NodeEventArgs.
 */
namespace Melviren.SceneGraphChart.Events
{
    [Melviren.SceneGraphChart.Attributes.SceneNodeDecl(Melviren.SceneGraphChart.Attributes.BranchOrLeaf.Leaf)]
    [Melviren.SceneGraphChart.Attributes.SceneClassAccessDecl(Melviren.SceneGraphChart.Attributes.SceneClassAccess.ReadOnly)]
    public abstract class InternalEventArgs : NodeEventArgs
    {
        /// <summary>
        /// Its only constructor is internal and just passes the node on to NodeEventArgs.
        /// </summary>
        internal InternalEventArgs(Melviren.SceneGraphChart.Components.INode p_nodeArgs)
            : base(p_nodeArgs)
        {
        }
    }
}
