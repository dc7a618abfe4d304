using Melviren.SceneGraphChart.Nodes;
using System.Collections.Generic;
using System;

namespace Melviren.SceneGraphChart
{
  /// <summary>
  /// Tree edits addressed by NodePath; every method returns null when the path no longer resolves
  /// to live nodes.
  /// </summary>
  public class ModifyByNodePath
  {
    private QueryByNodePath _query;

    internal ModifyByNodePath(QueryByNodePath query)
    {
      this._query = query;
    }

    //  Insert a new node above an existing node in the scene graph.  The new node can be one of the parent node types or a node type
    //  that supports structure changing.
    //
    //    N
    //   / \            F             insertionPoint - path to node P
    //  P   K        ------->          factory - object to create NodeT instances
    //  |                               NodeT - type of the node to insert
    public NodeT InsertAbove<NodeT>(ref NodePath insertionPoint, NodeFactory factory) where NodeT : Node
    {
      //  The insertionPoint instance is of the type SceneGraphChartPath.  Instances of SceneGraphChartPath are immutable so it is not
      //  possible to alter the node path to within this method.  The path will be altered by this operation as nodes are moved down the
      //  tree to insert a new node.  Attempting to use the incorrect path may lead to run time execeptions.
      NodePath parentPath;
      // A path with no parent (the root) cannot have a node inserted above it.
      if (!_query.GetParentPath(insertionPoint, out parentPath))
        return null;

      Node forInsertionParent = _query.GetNodeByPath(parentPath, factory);
      if (forInsertionParent == null)
        return null;  //  not enough info in the path, the initial parent may have been deleted

      Node forInsertion = _query.GetNodeByPath(insertionPoint, factory);
      if (forInsertion == null)
        return null;  //  not enough info in the path, the forInsertion may have been deleted

      // The new node is created under the original parent before the target is moved, so the
      // target is never left without a parent.
      NodeT newNode = factory.Create<NodeT>(forInsertionParent);
      forInsertionParent.Detach(forInsertion);
      newNode.Attach(forInsertion);

      //  Update the insertion point to the new node that will be updated.
      bool pathUpdated = false;
      // The target may be reachable by several paths; only the one passing through the new node is
      // the right replacement.
      foreach (NodePath pathToEnd in _query.GetNodePaths(forInsertion))
      {
        if (_query.GetParentPath(pathToEnd, out parentPath) && _query.GetNodeByPath(parentPath, factory) == newNode)
        {
          insertionPoint = pathToEnd;
          pathUpdated = true;
          break;
        }
      }

      // Reaching here means the move left no path through the new node, and the caller's path
      // would point at the wrong place.
      if (!pathUpdated)
      {
        throw new System.Exception("ModifyByNodePath - insertionPoint path cannot be updated!");
      }

      return newNode;
    }

    //  Insert a new node below an existing node in the scene graph.  The new node must be a parent node type.
    //
    //  P             insertionPoint - path to node P
    //  |     ->        factory - object to create NodeT instances
    //  C             NodeT - type of the node to insert
    public NodeT InsertBelow<NodeT>(ref NodePath insertionPoint, NodeFactory factory) where NodeT : Node
    {
      // Unlike InsertAbove, no parent lookup is needed, so the root can take a node below it.
      Node node = _query.GetNodeByPath(insertionPoint, factory);
      if (node == null)
        return null;  //  not enough info in the path, the original node may have been deleted

      //  The node deletes it's child nodes when the Clear method is called.  This code needs to retain a reference
      //  to the child nodes first.
      List<Node> existingChildren = new List<Node>(node);
      node.Clear();
      // The new node becomes the only child of the original node and takes over all its former
      // children in their old order.
      NodeT parent = factory.Create<NodeT>(node);
      foreach (Node child in existingChildren)
      {
        parent.Attach(child);
      }
      return parent;
    }

    //  Remove a node from the scene graph and delete it.
    //
    //  P                     forRemoval - path of node to remove and delete
    //  |         ->            factory - object that can create a node instance
    //  R
    public Node RemoveNode(NodePath forRemoval, NodeFactory factory)
    {
      NodePath parentPath;
      // The root has no parent to detach from, so it cannot be removed.
      if (!_query.GetParentPath(forRemoval, out parentPath))
        return null;

      Node removalParent = _query.GetNodeByPath(parentPath, factory);
      if (removalParent == null)
        return null;  //  not enough info in the path, the initial parent may have been deleted

      Node removalNode = _query.GetNodeByPath(forRemoval, factory);
      if (removalNode == null)
        return null;  //  not enough info in the path, the node removal may have been deleted

      // Only the link to this parent is cut; the removed node keeps its own children.
      removalParent.Detach(removalNode);

      return removalNode;
    }

    //  Remove a node from the scene graph, saving the children by moving them to the parent, then delete the removed node.
    //
    //  P                       forRemoval - path to node to remove and delete
    //  |         ->              factory - object that can create a node instance
    //  R
    //  |
    //  C1
    public Node RemoveNodeReparentChildren(NodePath forRemoval, NodeFactory factory)
    {
      NodePath parentPath;
      if (!_query.GetParentPath(forRemoval, out parentPath))
        return null;

      // Removing the root is refused here for the same reason as in RemoveNode.
      Node forRemovalParent = _query.GetNodeByPath(parentPath, factory);
      if (forRemovalParent == null)
        return null;  //  not enough info in the path, the initial parent may have been deleted

      Node forRemovalNode = _query.GetNodeByPath(forRemoval, factory);
      if (forRemovalNode == null)
        return null;  //  not enough info in the path, the child nodes may have been deleted

      //  The node deletes it's child nodes when the Clear method is called.  This code needs to retain a reference
      //  to the child nodes first.
      List<Node> forRemovalChildren = new List<Node>(forRemovalNode);
      // The children are cleared before the detach so they are no longer held by the removed node
      // when reattached to the parent.
      forRemovalNode.Clear();
      forRemovalParent.Detach(forRemovalNode);
      foreach (Node child in forRemovalChildren)
      {
        // Children are appended after the parent's existing children, not at the removed node's
        // former position.
        forRemovalParent.Attach(child);
      }

      return forRemovalNode;
    }
  }
}
