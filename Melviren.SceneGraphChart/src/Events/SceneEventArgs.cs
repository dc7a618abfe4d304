/*
 * Wraps a scene node as a read-only event argument whose identity is the node's Id. Equality,
 * hashing and ordering all compare that cached id, not the wrapped node or its name. Reference
 * queries pass straight to the node, while every editing call throws InvalidOperationException.
 * Referenced nodes become event arguments through EventArgsFactory.StaticCreate, both in
 * CreateChild and in GetRefItems.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Melviren.ComponentSystem;
using Melviren.SceneGraphChart.Attributes;
using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Nodes;

namespace Melviren.SceneGraphChart.Events
{
    /// <summary>
    /// Base class for all scene event types.
    /// 
    /// Immutable.
    /// </summary>
    [SceneClassAccessDecl(SceneClassAccess.ReadOnly)]
    [SceneNodeDecl(SceneGraphChart.Attributes.BranchOrLeaf.Leaf)]
    public abstract class SceneEventArgs : EventArgs, IComparable<SceneEventArgs>, INodeReferenceList<SceneEventArgs>
    {
        /// <summary>
        /// Id read once in the constructor; TypeId, GetHashCode, ==, and CompareTo all use this
        /// copy rather than asking the node again.
        /// </summary>
        readonly Int32 _nodeId = 0;
        Melviren.SceneGraphChart.Components.INode _node;
        public int TypeId
        {
            get { return _nodeId; }
        }

        protected SceneEventArgs(Melviren.SceneGraphChart.Components.INode p_nodeArgs)
        {
            _node = p_nodeArgs;
            // _node is stored first, so a null argument throws NullReferenceException here when
            // Id() is called.
            _nodeId = p_nodeArgs.Id();
        }

        ~SceneEventArgs()
        {
        }

        public SceneEventArgs Clone()
        {
            // Reflection picks the runtime subclass, so each subclass needs a public constructor
            // taking one node; the clone wraps the same node and therefore compares equal to the
            // original.
            return (SceneEventArgs)Activator.CreateInstance(GetType(), _node);
        }

        public String Name
        {
            get { return _node.Name; }
        }

        internal Melviren.SceneGraphChart.Components.INode ModelNode
        {
            get { return _node; }
        }

        protected internal Melviren.SceneGraphChart.Components.IProperties PropertyMap
        {
            // The node itself serves as the property map, which compiles only because INode
            // converts implicitly to IProperties.
            get { return _node; }
        }

        protected internal String GetQualifiedPropertyName(String p_name)
        {
            // Node references are NOT qualified names!
            return p_name;
        }

        // -- INodeReferenceList interface
        public bool HasRef(string p_name)
        {
            return _node.HasRef(p_name);
        }

        public void AttachToRef(string p_name, SceneEventArgs p_node)
        {
            throw new InvalidOperationException("SceneEventArgs are immutable and do not support editing.");
        }

        public void DetachFromRef(string p_name, SceneEventArgs p_node)
        {
            throw new InvalidOperationException("SceneEventArgs are immutable and do not support editing.");
        }

        public void ClearFromRef(string p_name)
        {
            throw new InvalidOperationException("SceneEventArgs are immutable and do not support editing.");
        }

        public bool IsRefList(string p_name)
        {
            return _node.IsRefList(p_name);
        }

        public void GetRefNodes(string p_name, out IListCpp list)
        {
            _node.GetRefNodes(p_name, out list);
        }

        public SceneEventArgs CreateChild(Melviren.SceneGraphChart.Components.INode node)
        {
            return EventArgsFactory.StaticCreate(node);
        }

        // Helper method
        protected internal IEnumerable<T> GetRefItems<T>(string p_name) where T : SceneEventArgs
        {
            // Because this method is an iterator, the unknown-reference check runs on the first
            // MoveNext, not when GetRefItems is called.
            if (!_node.HasRef(p_name))
            {
                throw new Melviren.SceneGraphChart.Nodes.Node.UnknownReference(p_name);
            }

            IListCpp listCpp = null;
            _node.GetRefNodes(p_name, out listCpp);

            // A null list yields an empty sequence instead of throwing.
            if (listCpp != null)
            {
                Melviren.ComponentSystem.Interop.ListCpp<Melviren.SceneGraphChart.Components.INode> list
                    = new Melviren.ComponentSystem.Interop.ListCpp<Melviren.SceneGraphChart.Components.INode>(listCpp);
                foreach (Melviren.SceneGraphChart.Components.INode node in list)
                {
                    SceneEventArgs args = EventArgsFactory.StaticCreate(node);
                    // A mismatch throws mid-enumeration, after earlier matching items were already
                    // yielded to the caller.
                    if (!(args is T))
                    {
                        throw new InvalidCastException(String.Format("Referenced node is not of type {0}", typeof(T)));
                    }
                    yield return (args as T);
                }
            }

        }

        #region Equality
        public override int GetHashCode()
        {
            return _nodeId;
        }

        public override bool Equals(object other)
        {
            if (Object.ReferenceEquals(other, null))
            {
                return false;
            }

            // Any non-SceneEventArgs object is unequal; otherwise this falls through to the id
            // comparison in ==.
            return (other is SceneEventArgs) && Equals((other as SceneEventArgs));
        }

        public bool Equals(SceneEventArgs other)
        {
            return (this == other);
        }

        public static bool operator ==(SceneEventArgs lhs, SceneEventArgs rhs)
        {
            if (Object.ReferenceEquals(lhs, null) || Object.ReferenceEquals(rhs, null))
            {
                // Two nulls are equal; exactly one null is unequal.
                return Object.ReferenceEquals(lhs, null) && Object.ReferenceEquals(rhs, null);
            }

            // Two separate wrappers of nodes with id 7 are equal, even if they are different
            // subclasses.
            return lhs._nodeId == rhs._nodeId;
        }

        public static bool operator !=(SceneEventArgs lhs, SceneEventArgs rhs)
        {
            return !(lhs == rhs);
        }

        #endregion

        #region IComparable<SceneEventArgs> Members

        public int CompareTo(SceneEventArgs other)
        {
            if (Object.ReferenceEquals(other, null))
            {
                // A negative result places this instance before null, so nulls sort last.
                return -2;
            }
            // Only the sign matters to sorters; ids 3 against 8 give -1, 8 against 3 give 1.
            if (_nodeId < other._nodeId)
            {
                return -1;
            }
            if (_nodeId > other._nodeId)
            {
                return 1;
            }
            return 0;
        }
        #endregion

    }
}
