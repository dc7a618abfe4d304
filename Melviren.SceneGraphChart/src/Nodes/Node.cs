/*
 * Wraps a model node from the component system as a managed scene graph node. Names, user tag,
 * children and named references are read and written through the held INode, and the same object
 * also serves as the property map behind the typed label and enabled accessors. Child and
 * reference lists come back as interop lists that are walked lazily, with each entry re-wrapped
 * through NodeFactory. Identity rests on the model id cached once in the constructor, which drives
 * equality, hashing and ordering with no further calls into the model. Event subscriptions are
 * forwarded to NodeEventObserver, keyed by this node and the event's argument type.
 */
using System.Collections.Generic;
using System.Collections;
using System;

using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Properties;
using Melviren.SceneGraphChart.Attributes;
using Melviren.SceneGraphChart.Events;
using Melviren.ComponentSystem;
using Melviren.ComponentSystem.Interop;

namespace Melviren.SceneGraphChart.Nodes
{
	[SceneNodeProperty(typeof(string), "label")]
	[SceneNodeProperty(typeof(bool), "enabled")]
	[SceneNodeEvent("OnNodeDeleted", typeof(NodeDeletedArgs))]
	[SceneNodeEvent("OnPendingUpdateCompleted", typeof(PendingUpdateCompletedArgs))]
	[SceneNodeDecl(BranchOrLeaf.Branch)]
	public abstract class Node : IEnumerable<Node>, IComparable<Node>, INodeReferenceList<Node>
	{
		//
		// Constructors and destructors
		//
		protected Node(INode p_model)
		{
			_model = p_model;

			// Cache the id of the model node for comparisons and hashing.
			_nodeId = p_model.Id();
		}
		~Node()
		{
			// Empty.
		}

		//
		// Public methods
		//
		public Node Clone()
		{
			// Copying is left entirely to NodeFactory: this node passes itself in and returns
			// whatever the factory builds.
			return NodeFactory.Clone(this);
		}

		//
		// Properties
		//
		public string Name
		{
			get { return _model.Name; }
			set { _model.Name = value; }
		}

		public ulong UniqueNodeId
		{
			// The id cached as int in the constructor is widened to ulong, so for id 42 this
			// yields 42 without calling into the model.
			get { return ((ulong)_nodeId); }
		}

		//
		// Exceptions
		//
		public class UnknownProperty : Exception
		{
			public UnknownProperty(string p_name) :
				base(string.Format("Property \"{0}\" is not known!", p_name)) { }
		}

		public class InvalidPropertyType : Exception
		{
			public InvalidPropertyType(string p_name, Type p_type) :
				base(string.Format("Property \"{0}\" is not of type \"{1}\"!", p_name, p_type)) { }
		}

		public class UnknownReference : Exception
		{
			public UnknownReference(string p_name) :
				base(string.Format("Reference \"{0}\" is not known!", p_name)) { }
		}

		//
		// Reserved properties
		//
		public Properties.PropertyName LabelName
		{
			get
			{
				// Wraps the map key for the label property, which is just "label" because
				// GetQualifiedPropertyName returns its input unchanged.
				return (new Properties.PropertyName(GetQualifiedPropertyName("label")));
			}
		}
		public void LabelReset()
		{
			PropertyMap.ResetProperty(GetQualifiedPropertyName("label"));
		}
		public bool LabelIsDefined
		{
			get
			{
				bool results;
				// The defined flag comes back through the out parameter rather than as a return
				// value.
				PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("label"), out results);
				return (results);
			}
		}
		public void LabelForceModified()
		{
			PropertyMap.TouchProperty(GetQualifiedPropertyName("label"));
		}
        public string Label
        {
            get
            {
                // Two checks run in order before the read. The key must exist, or a message is
                // printed to the console and UnknownProperty is thrown. Its stored type must then
                // be string, or InvalidPropertyType is thrown.
                string selectorName = GetQualifiedPropertyName("label");
                if (!PropertyMap.IsProperty(selectorName))
                {
                    Console.WriteLine("Node does not contain a property with name {0}", selectorName);
                    throw (new UnknownProperty(selectorName));
                }
                if (!PropertyMap.IsPropertyTypeString(selectorName))
                    throw (new InvalidPropertyType(selectorName, typeof(string)));

                string results;
                PropertyMap.GetPropertyString(selectorName, out results);
                return (results);
            }
            set
            {
                // The setter repeats the getter's existence and type checks, so a value is never
                // written under a missing key or into a non-string property.
                string selectorName = GetQualifiedPropertyName("label");
                if (!PropertyMap.IsProperty(selectorName))
                {
                    Console.WriteLine("Node does not contain a property with name {0}", selectorName);
                    throw (new UnknownProperty(selectorName));
                }
                if (!PropertyMap.IsPropertyTypeString(selectorName))
                    throw (new InvalidPropertyType(selectorName, typeof(string)));

                PropertyMap.SetPropertyString(selectorName, value);
            }
        }
        public Properties.PropertyName EnabledName
        {
            get
            {
                return (new Properties.PropertyName(GetQualifiedPropertyName("enabled")));
            }
        }
        public void EnabledReset()
        {
            PropertyMap.ResetProperty(GetQualifiedPropertyName("enabled"));
        }
        public bool EnabledIsDefined
        {
            get
            {
                bool results;
                PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("enabled"), out results);
                return (results);
            }
        }
        public void EnabledForceModified()
        {
            PropertyMap.TouchProperty(GetQualifiedPropertyName("enabled"));
        }
        public bool Enabled
        {
            get
            {
                // Same checks and order as Label, but the type test and the access are for bool.
                string selectorName = GetQualifiedPropertyName("enabled");
                if (!PropertyMap.IsProperty(selectorName))
                {
                    Console.WriteLine("Node does not contain a property with name {0}", selectorName);
                    throw (new UnknownProperty(selectorName));
                }
                if (!PropertyMap.IsPropertyTypeBool(selectorName))
                    throw (new InvalidPropertyType(selectorName, typeof(bool)));

                bool results;
                PropertyMap.GetPropertyBool(selectorName, out results);
                return (results);
            }
            set
            {
                string selectorName = GetQualifiedPropertyName("enabled");
                if (!PropertyMap.IsProperty(selectorName))
                {
                    Console.WriteLine("Node does not contain a property with name {0}", selectorName);
                    throw (new UnknownProperty(selectorName));
                }
                if (!PropertyMap.IsPropertyTypeBool(selectorName))
                    throw (new InvalidPropertyType(selectorName, typeof(bool)));

                PropertyMap.SetPropertyBool(selectorName, value);
            }
        }

        //
        // Internal properties and methods
        //
        internal INode Model
        {
            get { return _model; }
        }

        /// <summary>
        /// Returns the property map of the node.
        /// </summary>
        protected internal IProperties PropertyMap
        {
            // The model itself is returned, so property reads and writes reach the same object
            // that holds the name, children and references.
            get { return _model; }
        }

        // Gets the name under which a property is stored in the property map.
        protected internal string GetQualifiedPropertyName(string p_name)
        {
            // Returns the name unchanged, and every reserved accessor goes through here, so the
            // map key equals the declared property name.
            return p_name;
        }

		public void Touch()
		{
			_model.TouchNode();
		}
		public void Attach(Node p_node)
		{
			// A null node is ignored rather than reported.
			if (p_node != null)
				_model.Attach(p_node._model);
		}
		public void Detach(Node p_node)
		{
			// Null is ignored here too, as in Attach.
			if (p_node != null)
				_model.Detach(p_node._model);
		}
		public void Clear()
		{
			_model.Clear();
		}

		public bool HasRef(string p_name)
		{
			return (_model.HasRef(p_name));
		}
		public void AttachToRef(string p_name, Node p_node)
		{
			// An unknown reference name becomes UnknownReference before anything is changed;
			// p_node is then dereferenced without a null check.
			if (!_model.HasRef(p_name))
				throw (new UnknownReference(p_name));
			_model.AttachToRef(p_name, p_node._model);
		}
		public void DetachFromRef(string p_name, Node p_node)
		{
			if (!_model.HasRef(p_name))
				throw (new UnknownReference(p_name));
			_model.DetachFromRef(p_name, p_node._model);
		}
		public void ClearFromRef(string p_name)
		{
			if (!_model.HasRef(p_name))
				throw (new UnknownReference(p_name));
			_model.ClearFromRef(p_name);
		}
		public bool IsRefList(string p_name)
		{
			return (_model.IsRefList(p_name));
		}
		/// <summary>
		/// Unlike the other reference methods, the name is not checked first, and the list is
		/// passed straight through from the model.
		/// </summary>
		public void GetRefNodes(string p_name, out IListCpp list)
		{
			_model.GetRefNodes(p_name, out list);
		}
		public Node CreateChild(INode node)
		{
			// Only the argument is wrapped; this node's own model plays no part.
			return (NodeFactory.StaticCreate(node));
		}

		protected internal IEnumerable<T> GetRefItems<T>(string p_name) where T : Node
		{
			// Because this is an iterator, the name check and the fetch run only when enumeration
			// starts, so an unknown name throws from the first MoveNext rather than at the call.
			if (!_model.HasRef(p_name))
				throw (new UnknownReference(p_name));

			IListCpp list;
			_model.GetRefNodes(p_name, out list);
			// A null list yields an empty sequence.
			if (list != null)
			{
				ListCpp<INode> refNodes = new ListCpp<INode>(list);
				foreach (INode refNode in refNodes)
				{
					Node node = NodeFactory.StaticCreate(refNode);
					// Each entry must wrap to a T. The first mismatch throws InvalidCastException
					// partway through, after earlier items have already been yielded.
					if (!(node is T))
						throw (new InvalidCastException(string.Format("Referenced node is not of type {0}", typeof(T))));
					yield return (node as T);
				}
			}
		}

		/// <summary>
		/// Returns the unique id of the given node.
		/// </summary>
		public static ulong UniqueNodeIdOf(INode node)
		{
			// Same widening as UniqueNodeId, but the id is read from the model directly, so no
			// wrapper is needed.
			return ((ulong) node.Id());
		}
		public static ulong UniqueNodeIdOf(Node node)
		{
			return (node.UniqueNodeId);
		}

		//
		// Properties
		//
		public uint UserTag
		{
			// The tag lives on the model, so any wrapper over the same model object sees the same
			// value.
			get { return (_model.UserTag); }
			set { _model.UserTag = value; }
		}

		// IEnumerable<Node> implementation (necessary to implement recursive definition of IEnumerable<Node>)
		public IEnumerator<Node> GetEnumerator()
		{
			// Children are fetched when enumeration begins and each is wrapped as it is yielded,
			// so the Nodes produced can themselves be enumerated recursively.
			IListCpp children;
			_model.GetChildren(out children);
			ListCpp<INode> list = new ListCpp<INode>(children);
			foreach (INode node in list)
				yield return (NodeFactory.StaticCreate(node));
		}

		// Implementing IEnumerable<T> requires also implementing nongeneric IEnumerable
		// We specified this overload to tell compiler which one we want
		IEnumerator IEnumerable.GetEnumerator()
		{
			return (GetEnumerator());
		}

		//
		// Equality
		//
		/// <summary> GetHashCode </summary>
		/// <remarks>
		/// <para>
		/// Uses cached node id held by C# wrapper to calculate hash.
		/// </para>
		/// </remarks>
		public override int GetHashCode()
		{
			// The hash is the cached id, which is consistent with ==, since that also compares
			// only ids.
			return (_nodeId);
		}

		/// <summary> Equals </summary>
		/// <remarks>
		/// <para>
		/// Uses cached node ids to avoid interop overhead.
		/// </para>
		/// </remarks>
		public override bool Equals(object other)
		{
			if (object.ReferenceEquals(other, null))
				return (false);
			// Anything that is not a Node, including null, is unequal; a Node goes on to the id
			// comparison in operator ==.
			return ((other is Node) && Equals((other as Node)));
		}

		public bool Equals(Node other)
		{
			return (this == other);
		}

		//
		// Operators
		//
		public static bool operator ==(Node lhs, Node rhs)
		{
			// handle null cases
			if (object.ReferenceEquals(lhs, null) || object.ReferenceEquals(rhs, null))
				return (object.ReferenceEquals(lhs, null) && object.ReferenceEquals(rhs, null));

			// compare cached ids
			return (lhs._nodeId == rhs._nodeId);
		}

		public static bool operator !=(Node lhs, Node rhs)
		{
			// Negates ==, so two nulls are not unequal, and two wrappers with the same id are not
			// unequal.
			return (!(lhs == rhs));
		}

		//
		// IComparable
		//
		public int CompareTo(Node other)
		{
			// A null other gives -2. Otherwise nodes order by ascending cached id: ids 3 and 7
			// give -1 from the node with id 3, and equal ids give 0.
			if (object.ReferenceEquals(other, null))
				return (-2);

			if (_nodeId < other._nodeId)
				return (-1);
			else if (_nodeId > other._nodeId)
				return (1);

			return (0);
		}

		//
		// Events
		//
		public event EventHandler OnNodeDeleted
		{
			// Handlers are not kept on the wrapper; NodeEventObserver stores them keyed by this
			// node and the argument type.
			add { NodeEventObserver.RegisterHandler(this, typeof(NodeDeletedArgs), value); }
			remove { NodeEventObserver.UnregisterHandler(this, typeof(NodeDeletedArgs), value); }
		}
		public event EventHandler OnPendingUpdateCompleted
		{
			add
			{
				// Registered the same way as OnNodeDeleted, but under PendingUpdateCompletedArgs
				// so the two events stay separate.
				NodeEventObserver.RegisterHandler(this, typeof(PendingUpdateCompletedArgs), value);
			}
			remove
			{
				NodeEventObserver.UnregisterHandler(this, typeof(PendingUpdateCompletedArgs), value);
			}
		}

		/// <summary>
		/// Every name, child, reference, tag and property operation in this class is forwarded to
		/// this model.
		/// </summary>
		private INode _model;
		/// <summary>
		/// Set once in the constructor and never refreshed, so identity, hashing and ordering stay
		/// fixed for the wrapper's lifetime.
		/// </summary>
		private readonly int _nodeId;
    }
}
