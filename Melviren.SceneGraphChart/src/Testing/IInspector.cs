/*
 * Defines an abstract visitor that receives the structure of a node. DoBegin and DoEnd bracket one
 * node, and DoCompositeBegin and DoCompositeEnd bracket nested groups inside it. Each Do* call in
 * between reports one property, reference or reference list, together with delegates the inspector
 * can call to read, write, reset or edit that value.
 */
using System;

namespace Melviren.SceneGraphChart.Testing
{
    public abstract class IInspector<NodeT> where NodeT : class
    {
        public abstract void DoBegin(NodeT node);
        public abstract void DoEnd();

        /// <summary>
        /// The caller supplies these delegates so an inspector can access a value without knowing
        /// the node's concrete type.
        /// </summary>
        public delegate System.Object GetPropertyValue();
        public delegate void SetPropertyValue(Object p_value);
        public delegate void ResetPropertyValue();
        public delegate bool IsPropertyDefined();

        public abstract void DoCompositeBegin(String name);
        public abstract void DoCompositeEnd();

        /// Store properties not managed by the property manager, based
        /// on the property's id.
        public abstract void DoUnmanagedProperty(String name, System.Type valueType, ResetPropertyValue resetter, IsPropertyDefined isdefined);

        public abstract void DoProperty(String name, System.Type valueType, GetPropertyValue getter, SetPropertyValue setter, ResetPropertyValue resetter, IsPropertyDefined isdefined);

        /// \brief Store reference
        public abstract void DoReference(String name, System.Type refType, GetPropertyValue getter, SetPropertyValue setter);

        /// \brief Reference lists -- Treated as a composite.
        public delegate void EditReferenceList(System.Object p_node);

        /// <summary>
        /// Returns the current members of a reference list as nodes of the inspected type.
        /// </summary>
        public delegate System.Collections.Generic.IEnumerable<NodeT> GetReferenceList();
        public delegate void ClearReferenceList();

        /// <summary>
        /// attacher and detacher share the EditReferenceList signature and receive the node to add
        /// or remove.
        /// </summary>
        public abstract void DoReferenceList(String name, System.Type valueType, EditReferenceList attacher, EditReferenceList detacher, ClearReferenceList clearRefList, GetReferenceList getRefList);
    }
}
