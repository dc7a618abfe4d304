/*
 * Wraps the ISelectionSet given at construction and turns HitRecords into calls on it. The
 * single-record add and remove pass one path with two optional ids, each as a has-value flag plus
 * a value. The enumerable overloads first flatten all records through BuildRecordStream into three
 * parallel lists. They then hand those lists over as ListCpp components in one multi-selection
 * call.
 */
using System.Collections.Generic;

namespace Melviren.SceneGraphChart {

    /// <summary>
    /// Encapsulate modification to selection sets.
    /// </summary>
    ///
    public class SelectionSetEditor {

        /// <summary>
        /// Internal, so only code in this assembly can create editors; a null set is refused here
        /// instead of failing on the first edit.
        /// </summary>
        internal SelectionSetEditor(Components.ISelectionSet p_selectionSet) {
            if (p_selectionSet == null) {
                throw new System.NullReferenceException("SelectionSet cannot be null!");
            }
            _selectionSet  = p_selectionSet;
        }

        public void AddSelection( HitRecord p_record )
        {
            // Records with an undefined instance or no node are rejected with
            // NullReferenceException before anything reaches the selection set.
            if(!p_record.Instance.IsDefined || p_record.Node == null) {
                throw new System.NullReferenceException("HitRecord contained null node or instance path!");
            }

            // An absent id becomes 0, but the HasValue flag passed next to it tells the set
            // whether the value counts, so 0 is never taken for a real id.
            ulong subObjectId = p_record.SubObjectId.HasValue ? (ulong)p_record.SubObjectId : 0;
            ulong contextId   = p_record.ContextId.HasValue ? (ulong)p_record.ContextId : 0;

            _selectionSet.AddSelection(p_record.Instance.Path, p_record.SubObjectId.HasValue, subObjectId ,p_record.ContextId.HasValue, contextId);
        }

        public void AddSelection(IEnumerable<HitRecord> p_records)
        {
            List<string> paths; List<int> pathFlags; List<ulong> idStream;
            BuildRecordStream(p_records, out paths, out pathFlags, out idStream);

            _selectionSet.AddMultiSelection(new ComponentSystem.Interop.ListCpp<string>(paths).Component, new ComponentSystem.Interop.ListCpp<int>(pathFlags).Component, new ComponentSystem.Interop.ListCpp<ulong>(idStream).Component);
        }

        public void RemSelection(HitRecord p_record)
        {
            if(!p_record.Instance.IsDefined || p_record.Node == null) {
                throw new System.NullReferenceException("HitRecord contained null node or instance path!");
            }

            ulong subObjectId = p_record.SubObjectId.HasValue ? (ulong)p_record.SubObjectId : 0;
            ulong contextId   = p_record.ContextId.HasValue ? (ulong)p_record.ContextId : 0;

            _selectionSet.RemSelection(p_record.Instance.Path, p_record.SubObjectId.HasValue, subObjectId, p_record.ContextId.HasValue, contextId);
        }

        public void RemSelection(IEnumerable<HitRecord> p_records)
        {
            List<string> paths; List<int> pathFlags; List<ulong> idStream;
            BuildRecordStream(p_records, out paths, out pathFlags, out idStream);

            _selectionSet.RemMultiSelection(new ComponentSystem.Interop.ListCpp<string>(paths).Component, new ComponentSystem.Interop.ListCpp<int>(pathFlags).Component, new ComponentSystem.Interop.ListCpp<ulong>(idStream).Component);
        }

        /// <summary>
        /// Adds one path and one flag word per record in input order, and adds ids only when
        /// present, subordinate before context. Records A (SubObjectId 5) and B (SubObjectId 7,
        /// ContextId 9) give paths [A, B], flags [HasSubordinate, HasSubordinate|HasContext] and
        /// ids [5, 7, 9]. The reader needs each flag to know how many ids belong to its path. An
        /// empty input yields three empty lists.
        /// </summary>
        protected void BuildRecordStream(IEnumerable<HitRecord> p_records, out List<string> p_paths, out List<int> p_pathFlags, out List<ulong> p_idStream)
        {
            p_paths = new List<string>();
            p_idStream = new List<ulong>();
            p_pathFlags = new List<int>();

            foreach(HitRecord record in p_records) {
                p_paths.Add(record.Instance.Path);

                int idFlag = 0;

                if (record.SubObjectId != null) {
                    p_idStream.Add((ulong)record.SubObjectId);
                    idFlag |= (int)Components.MultiSelectEntryFlags.MultiSelectEntryHasSubordinate;
                }

                if (record.ContextId != null) {
                    p_idStream.Add((ulong)record.ContextId);
                    idFlag |= (int)Components.MultiSelectEntryFlags.MultiSelectEntryHasContext;
                }

                p_pathFlags.Add( idFlag );
            }
        }

        public void ClearSelection() {
            _selectionSet.ClearSelection();
        }

        Components.ISelectionSet _selectionSet;
    }
}
