using System;

namespace Melviren.SceneGraphChart
{
    /// <summary>
    /// Returned by Hit testing functions, can be used
    /// to identify a entity in the model.
    /// </summary>
    public class HitRecord
    {
        #region Properties

        /// <summary>
        /// Scene graph instance the hit occured on.
        /// </summary>
        public readonly NodePath Instance;
        /// <summary>
        /// Corresponds to the node that was hit.
        /// </summary>
        public readonly Nodes.Node Node = null;

        /// <summary>
        /// Sub object Id at the point of intersection, may be null.
        /// </summary>
        public readonly ulong? SubObjectId = null;

        /// <summary>
        /// Context id, may be null.
        /// </summary>
        public readonly ulong? ContextId = null;

        /// <summary>
        /// Exact hit location in world space. May be null.
        /// </summary>
        public readonly Melmedex.Math.Vector3f? Position = null;

        /// <summary>
        /// Cached by GetHashCode. This is only sound because every field it reads is readonly and
        /// set once in a constructor.
        /// </summary>
        private int? _hashCode = null;
        #endregion Properties

        #region Construction

        /// <summary>
        /// Construct a HitRecord, similar to that which is returned by GraphicsPort::Hit().
        /// </summary>
        /// <param name="p_selection">The path selection.</param>
        /// <param name="p_node">The node.</param>
        /// <param name="p_subordinate">The subordinate object identifier.</param>
        /// <param name="p_context">The context.</param>
        /// <param name="p_location">The location.</param>
        public HitRecord(NodePath p_selection, Nodes.Node p_node,
                            ulong? p_subordinate, ulong? p_context, Melmedex.Math.Vector3f? p_location)
        {
            Instance = p_selection;
            Node = p_node;
            SubObjectId = p_subordinate;
            ContextId = p_context;
            Position = p_location;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HitRecord"/> class.
        /// </summary>
        /// <param name="p_instance">The hit instance.</param>
        /// <param name="p_node">The hit node.</param>
        public HitRecord(NodePath p_instance, Nodes.Node p_node)
        {
            // The sub-object id, context id and position are left null.
            Instance = p_instance;
            Node = p_node;

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="HitRecord"/> class.
        /// </summary>
        /// <param name="p_instance">The hit instance.</param>
        /// <param name="p_node">The hit node.</param>
        /// <param name="p_subordinate">The hit subordinate object ID.</param>
        public HitRecord(NodePath p_instance, Nodes.Node p_node, ulong p_subordinate)
        {
            Instance = p_instance;
            Node = p_node;
            SubObjectId = p_subordinate;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HitRecord"/> class.
        /// </summary>
        /// <param name="p_instance">The hit instance.</param>
        /// <param name="p_node">The hit node.</param>
        /// <param name="p_subordinate">The hit subordinate object ID.</param>
        /// <param name="p_context">The hit context ID.</param>
        public HitRecord(NodePath p_instance, Nodes.Node p_node, ulong p_subordinate, ulong p_context)
        {
            Instance = p_instance;
            Node = p_node;
            SubObjectId = p_subordinate;
            ContextId = p_context;

        }

        public override int GetHashCode()
        {
            // The hash is computed on first use and then reused for the life of the record.
            if (!_hashCode.HasValue)
            {
                // Hashes Instance and SubObjectId but not ContextId. Records equal under == then
                // still share a hash, since equality compares all three. Instance must be non-null
                // here. Example: an Instance hash of 9 and SubObjectId 4 give (391 + 9) * 23 + 4 =
                // 9204.
                int hash = 391 + Instance.GetHashCode();
                if (SubObjectId != null)
                {
                    // The ulong is cut down to an int before mixing in. Ids that differ only above
                    // the low 32 bits can hash alike, which is harmless because Equals still tells
                    // them apart.
                    hash = (hash * 23) + (int)SubObjectId;
                }
                _hashCode = hash;
            }

            return (int)_hashCode;
        }

        public override bool Equals(object other)
        {
            if (object.ReferenceEquals(other, null) == true)
            {
                return false;
            }

            // Routes through == so both equality paths apply the same rule.
            return (other as HitRecord != null) && this.Equals(other as HitRecord);
        }

        public bool Equals(HitRecord other)
        {
            return (this == other);
        }

        /// <summary>
        /// Two null records compare equal; one null and one non-null never do.
        /// </summary>
        public static bool operator ==(HitRecord lhs, HitRecord rhs)
        {
            // if both null then true, no short circuit
            if (object.ReferenceEquals(lhs, null) == true || object.ReferenceEquals(rhs, null) == true)
            {
                // if only one is null then no match.
                return (object.ReferenceEquals(lhs, null) == true &&
                            object.ReferenceEquals(rhs, null) == true);
            }

            // Node and Position are left out, so two hits on the same instance and sub-object in
            // the same context count as one record, wherever the exact point lies.
            return (lhs.Instance == rhs.Instance &&
                        lhs.SubObjectId == rhs.SubObjectId &&
                        lhs.ContextId == rhs.ContextId);
        }

        public static bool operator !=(HitRecord lhs, HitRecord rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// Returns a string representation of the HitRecord.
        /// </summary>
        public override string ToString()
        {
            // Needs a non-null Node, with a non-null UserTag and Model.
            string output = Node.GetType().Name;
            output += ": " + Node.UserTag.ToString();
            string context = "";
            if (ContextId != null)
            {
                // The context follows the sub-object id when both are set. For SubObjectId 7 and
                // ContextId 2 the line ends in ".7:2)".
                context = String.Format(":{0}", ContextId);
            }

            if (SubObjectId != null)
            {
                output +=
                    String.Format("\nid({0}.{1}{2})", Node.Model.Id(), SubObjectId, context);
            }
            else
            {
                output +=
                    String.Format("\nid({0}{1})", Node.Model.Id(), context);
            }
            if (Position != null)
            {
                output +=
                        String.Format("\n({0} {1} {2})", Position.Value.X, Position.Value.Y, Position.Value.Z);
            }
            return output;
        }

        internal string RecordInfo
        {
            get
            {
                string output = Node.GetType().Name;
                // An empty Label falls back to Name. If both are empty, no label text is written.
                var label = Node.Label;
                if (string.IsNullOrEmpty(label))
                {
                    label = Node.Name;
                }
                if (!string.IsNullOrEmpty(label))
                {
                    output += String.Format(": {0}", label);
                }
                
                output += String.Format("\n    Tag({0})", Node.UserTag.ToString());
                string context = "";
                if (ContextId != null)
                {
                    context = String.Format(":{0}", ContextId);
                }

                if (SubObjectId != null)
                {
                    output +=
                        String.Format("\n    Id({0}.{1}{2})", Node.Model.Id(), SubObjectId, context);
                }
                else
                {
                    // With no sub-object id, this form leaves the context out, unlike ToString.
                    output +=
                        String.Format("\n    Id({0})", Node.Model.Id());
                }
                if (Position != null)
                {
                    output +=
                            String.Format("\n    position({0} {1} {2})", Position.Value.X, Position.Value.Y, Position.Value.Z);
                }
                return output;
            }
        }

        #endregion Construction
    }
}
