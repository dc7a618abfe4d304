                /*
                 * Wraps an integer node id in a sealed object whose equality, hash code, operators
                 * and ordering all depend on that id alone, so instances compare, sort and key by
                 * id.
                 */
                using System;

namespace Melviren.SceneGraphChart.Nodes
{
    public sealed class DeletedNodeInfo : IComparable<DeletedNodeInfo>
    {
        #region Ctor and Dtor

        /// <summary>
        /// Stores the id unchanged; zero and negative values are accepted.
        /// </summary>
        public DeletedNodeInfo(int p_nodeId)
        {
            _nodeId = p_nodeId;
        }

        ~DeletedNodeInfo()
        {
        }

        #endregion

        #region DeletedNodeInfo Overrides

        /// <summary>
        /// The copy carries only the id, which is all that equality and ordering read.
        /// </summary>
        public DeletedNodeInfo Clone()
        {
            return new DeletedNodeInfo(_nodeId);
        }

        public override int GetHashCode()
        {
            return _nodeId;
        }

        public override bool Equals(object other)
        {
            if (object.ReferenceEquals(other, null))
                return false;

            return (other is DeletedNodeInfo) && this.Equals(other as DeletedNodeInfo);
        }

        public bool Equals(DeletedNodeInfo other)
        {
            if (object.ReferenceEquals(other, null))
                return false;

            // GetHashCode returns the id itself, so this compares ids directly: two instances
            // holding 7 are equal.
            return this.GetHashCode() == other.GetHashCode();
        }

        public static bool operator ==(DeletedNodeInfo lhs, DeletedNodeInfo rhs)
        {
            // Two nulls compare equal, and one null against an instance gives false, so
            // GetHashCode is never called on null.
            if (object.ReferenceEquals(lhs, null) || object.ReferenceEquals(rhs, null))
                return object.ReferenceEquals(lhs, null) && object.ReferenceEquals(rhs, null);

            return lhs.GetHashCode() == rhs.GetHashCode();
        }

        public static bool operator !=(DeletedNodeInfo lhs, DeletedNodeInfo rhs)
        {
            return !(lhs == rhs);
        }
        #endregion

        #region IComparable Implementation

        public int CompareTo(DeletedNodeInfo other)
        {
            // Any instance sorts after null; otherwise ids order ascending, so 3 comes before 5.
            if (object.ReferenceEquals(other, null))
                return 1;

            if (this._nodeId < other.GetHashCode())
                return -1;

            if (this._nodeId > other.GetHashCode())
                return 1;

            return 0;
        }

        #endregion

        #region Private Vars

        private readonly int _nodeId;
        private readonly int _typeId;

        #endregion
    }
}
