/*
 * Runs a caller-supplied action on every node of type T below a root node, optionally narrowed by
 * a filter. Apply wraps the action in a FindNodes inspector, and Process walks the tree
 * depth-first, passing each node through one shared Reflector before descending into its children,
 * so a parent is handled before its children. FindNodes reacts only to DoBegin and ignores the
 * property, composite and reference callbacks.
 */
using System;

using Melviren.SceneGraphChart.View;
using Melviren.SceneGraphChart.Nodes;

namespace Melviren.SceneGraphChart.Testing
{
	public class SceneManipulators
	{
		private Node _rootNode;

		public SceneManipulators(Node rootNode)
		{
			if (rootNode == null)
			{
				throw new ArgumentNullException("Root Node cannot be null.");
			}

			_rootNode = rootNode;
		}

		/// <summary>
		/// Apply a delegate to child nodes of a specific type. This skips unmatched nodes.
		/// </summary>
		public delegate void ApplyDel<T>(T current);

		/// <summary>
		/// Decides whether or not to apply a delegate to a set of nodes in some heirarchy.
		/// </summary>
		public delegate bool IsIncludedDel(Node current);

		/// <summary>
		/// Each node passes through Reflector.Inspect, so a node whose type lacks scene tags throws
		/// NodeAccessUnsupported and stops the walk, even if the filter would have skipped it.
		/// </summary>
		public void Apply<T>(ApplyDel<T> apply, IsIncludedDel includedFilter = null)
			where T : Node
		{
			if (apply == null)
			{
				throw new ArgumentNullException("Some operation must be provided.");
			}

			FindNodes<T> inspector = new FindNodes<T>(apply, includedFilter);
			Reflector<Node> reflector = new Reflector<Node>(inspector);

			Process<T>(_rootNode, reflector);
		}

		private void Process<T>(Node current, Reflector<Node> reflector)
		{
			reflector.Inspect(current);
			// Children come from enumerating the node itself; recursion depth equals tree depth.
			foreach (Node child in current)
			{
				Process<T>(child, reflector);
			}
		}

		private class FindNodes<T> : IInspector<Node>
			where T : Node
		{
			private IsIncludedDel _includeFilter;
			private ApplyDel<T> _apply;

			public FindNodes(ApplyDel<T> apply, IsIncludedDel includedFilter)
			{
				if (apply == null)
				{
					throw new ArgumentNullException("Some operation must be provided.");
				}

				_apply = apply;

				if (includedFilter == null)
				{
					// The type test always comes first, so a caller's filter only ever receives
					// nodes that are T.
					_includeFilter = (x) => x is T;
				}
				else
				{
					_includeFilter = (x) => (x is T) && includedFilter(x);
				}
			}

			public override void DoBegin(Node node)
			{
				if (_includeFilter(node))
				{
					// The action runs inside DoBegin, before Reflector builds any property
					// delegates for this node.
					_apply(node as T);
				}
			}

			public override void DoEnd()
			{
			}

			public override void DoCompositeBegin(string name)
			{
			}

			public override void DoCompositeEnd()
			{
			}

			public override void DoUnmanagedProperty(string name, Type valueType, ResetPropertyValue resetter, IsPropertyDefined isdefined)
			{
			}

			public override void DoProperty(string name, Type valueType, GetPropertyValue getter, SetPropertyValue setter, ResetPropertyValue resetter, IsPropertyDefined isdefined)
			{
			}

			public override void DoReference(string name, Type refType, GetPropertyValue getter, SetPropertyValue setter)
			{
			}

			public override void DoReferenceList(string name, Type valueType, EditReferenceList attacher, EditReferenceList detacher, ClearReferenceList clearRefList, GetReferenceList getRefList)
			{
			}
		}
	}
}
