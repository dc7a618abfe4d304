/*
 * Gives a typed, enumerable view of one named reference list held by an owner node. The view keeps
 * only a weak reference to the owner, and each operation first checks that the owner still exists
 * before forwarding the call to it together with the list name. Enumeration asks the owner for the
 * referenced native nodes and wraps each one through the owner's CreateChild.
 */
namespace Melviren.SceneGraphChart.Nodes {
    using Melviren.ComponentSystem;
    using Melviren.ComponentSystem.Interop;
    using Melviren.SceneGraphChart.Components;
    using System;
    using System.Collections.Generic;

    public class NodeReferenceList<T, BaseT> : IEnumerable<T> where T : class, BaseT {
        internal NodeReferenceList(string p_name, INodeReferenceList<BaseT> p_this) {
            this.name = p_name; _this = new WeakReference(p_this);
        }

        public readonly string name;
        /// <summary>
        /// Weak, so this view does not extend the owner's lifetime; every member throws once the
        /// owner has been collected.
        /// </summary>
        private readonly WeakReference _this;

        public void Attach(T p_node) {
            if (p_node == null) {
                throw new Exception("NodeReferenceList: Cannot attach a null node!");
            }
            if (!_this.IsAlive) {
                throw new Exception("Cannot Attach a node to a reflist where the node has been destroyed!");
            }
            (_this.Target as INodeReferenceList<BaseT>).AttachToRef(this.name, p_node);
        }



        public void Detach(T p_node) {
            if (p_node == null) {
                throw new Exception("NodeReferenceList: Cannot detach a null node!");
            }
            if (!_this.IsAlive) {
                throw new Exception("Cannot Attach a node to a reflist where the node has been destroyed!");
            }
            (_this.Target as INodeReferenceList<BaseT>).DetachFromRef(this.name, p_node);
        }

        public void Clear() {
            if (!_this.IsAlive) {
                throw new Exception("Cannot Clear a reflist where the node has been destroyed!");
            }
            (_this.Target as INodeReferenceList<BaseT>).ClearFromRef(this.name);
        }

        /// <summary>
        /// Runs lazily as an iterator, so these checks run on the first MoveNext, not when the
        /// enumerator is obtained. An unknown list name throws UnknownReference, and a null native
        /// list yields nothing. Each item is wrapped anew through CreateChild; an item that is not
        /// T throws InvalidCastException partway through, after earlier items were already yielded.
        /// </summary>
        private IEnumerable<T> GetRefItems(string p_name) {
            if (!_this.IsAlive) {
                throw new Exception("Cannot read referenced nodes where the node has been destroyed!");
            }
            INodeReferenceList<BaseT> comParentRef = _this.Target as INodeReferenceList<BaseT>;
            if (comParentRef == null) {
                throw new Exception("Cannot read referenced nodes where the node has been destroyed!");
            }
            if (!comParentRef.HasRef(p_name)) {
                throw new Node.UnknownReference(p_name);
            }
            IListCpp refNodes;
            comParentRef.GetRefNodes(p_name, out refNodes);
            if (refNodes != null) {
                ListCpp<INode> list = new ListCpp<INode>(refNodes);
                foreach (INode item in list) {
                    BaseT createdChildNode = comParentRef.CreateChild(item);
                    if (!(createdChildNode is T)) {
                        throw new InvalidCastException(string.Format("Referenced node is not of type {0}", typeof(T)));
                    }
                    yield return createdChildNode as T;
                }
            }
        }

        /// <summary>
        /// Checks the owner here too, so a destroyed owner fails at GetEnumerator rather than at
        /// the first MoveNext.
        /// </summary>
        public IEnumerator<T> GetEnumerator() {
            if (!_this.IsAlive) {
                throw new Exception("Cannot read referenced nodes where the node has been destroyed!");
            }
            return this.GetRefItems(this.name).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            if (!_this.IsAlive) {
                throw new Exception("Cannot read referenced nodes where the node has been destroyed!");
            }
            return this.GetRefItems(this.name).GetEnumerator();
        }
    }
}
