using System.Collections;
using System.Collections.Generic;
using Melviren.ComponentSystem;
using Melviren.ComponentSystem.Interop;
using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Nodes;

namespace Melviren.SceneGraphChart {
/// <summary>
/// Wraps an IQueryNodePath and turns its string paths into NodePath values and native nodes into
/// Node objects.
/// </summary>
public class QueryByNodePath
{
	///
	/// <summary>
	///   Identifies if a given node path is "live", that is, contains
	///   an instance of the node type in it.
	///   e.g. IsLiveNode("/Compound0/Polyline0") would return true if the model tree was
	///        Compound[0](a polyline)
	/// </summary>
	///
	public bool IsLiveNode(NodePath path)
	{
		// An undefined path is reported as not live without asking the query.
		if (!path.IsDefined)
			return false;

		bool isLive;
		_query.IsLivePath(path.Path, out isLive);
		return isLive;
	}
	
	///
	/// <summary>
	///   Takes a given NodePath in the visual model and returns the node at the end of the path. 
	///   The extents of the NodePath must be live nodes i.e. IsLiveNode(NodePath p) must return true
	///   e.g. NodePath("/Compound[0]/Polyline0") can be used as input for a Polyline which is a child
	///   of a Compound node
	/// </summary>
	///
	public Node GetNodeByPath(NodePath path, NodeFactory factory)
	{
		if (!path.IsDefined)
			return null;

		INode node;
		_query.GetNodeByPath(path.Path, out node);
		
		// A path that resolves to nothing gives null, and the factory is never called with a null
		// node.
		if (node == null)
			return null;

		return factory.Create(node);
	}

	/// <summary>
	///   Retrieves a list of nodepaths that point to instances of the given node type
	///   e.g. IQueryNodePath("/Compound0/Polyline0" represents the path to a Polyline object
	///   in the model tree. 
	/// </summary>
	public IEnumerable<NodePath> GetNodePaths(Node node)
	{
		// Lazy: the native query only runs when the sequence is first enumerated, and a null
		// result yields an empty sequence.
		IListCpp strpaths;
		
		_query.GetInstancePaths(node.Model,
		                        out strpaths);


		if(strpaths == null)
			yield break;

		foreach(string str in new ListCpp<string>(strpaths))
		{
			yield return new NodePath(str);
		}
	}
	
	public IEnumerable<NodePath> GetNodePaths<T>(IEnumerable<T> nodes) where T: Node
	{
		// All models are packed into one native list so the paths come from a single
		// GetMultiInstancePaths call.
		ListCpp<INode> cppnodes = new ListCpp<INode>();
		
		foreach(T node in nodes)
			cppnodes.Add(node.Model);

		
		IListCpp strpaths;

		_query.GetMultiInstancePaths(cppnodes.Component,
		                        out strpaths);


		if(strpaths == null)
			yield break;

		foreach(string str in new ListCpp<string>(strpaths))
		{
			yield return new NodePath(str);
		}
	}
	
	/// <summary>
	/// T is never used. Every pair of ancestor and node path is tested, so a node path is yielded
	/// once for each ancestor path that it lies under.
	/// </summary>
	public IEnumerable<NodePath> GetNodePaths<T>(Node ancestor, Node node)
	{
		var ancestorPaths = GetNodePaths(ancestor);
		// Both sequences are lazy, so the inner one runs its native query again for each ancestor
		// path.
		var nodePaths = GetNodePaths(node);
		
		foreach(var ancestorPath in ancestorPaths) {
			foreach(var nodePath in nodePaths) {
				if(IsAncestorPath(ancestorPath.Path, nodePath.Path)) {
					yield return nodePath;
				}
			}
		}	
	}
	
	public bool GetParentPath(NodePath path, out NodePath parent)
	{
		if(path.IsDefined) {
			string parentPath;
			_query.GetParentInstancePath(path.Path,
			                             out parentPath);
			// An empty parent path means there is no parent, such as at the root, and is reported
			// as false.
			if(parentPath.Length != 0) {
				parent = new NodePath(parentPath);
				return true;
			}
		}
		parent = new NodePath();
		return false;
	}
	
	/// <summary>
	/// A prefix test up to a separator: "3.1" counts as the ancestor of "3.1.4" but not of "3.14".
	/// Equal strings are not ancestors.
	/// </summary>
	private bool IsAncestorPath(string ancestor, string node) {
		if(ancestor.Length < node.Length && node[ancestor.Length] == '.') {
			int length = ancestor.Length;
			for(int i = length - 1; i >= 0; i--) {
				if(ancestor[i] != node[i])
					return false;
			}
			return true;
		}
		return false;
	}
	
	internal QueryByNodePath(IQueryNodePath query)
	{
		_query = query;
	}

	private IQueryNodePath _query;
	
}
}
