/*
 * Defines attributes that attach scene-graph metadata to node classes: branch or leaf kind and
 * base type, raised events, node references, and required device features or version. Each one
 * stores its constructor arguments in public fields or read-only properties. The reference
 * attribute also derives a member name and a list flag. The version attribute turns -1 arguments
 * into missing version parts.
 */
using System;

namespace Melviren.SceneGraphChart.Attributes
{
    /// <summary>
    /// Only one declaration is allowed per class, and it is not inherited by derived classes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class SceneNodeDeclAttribute: Attribute
    {
        /// <summary>
        /// The one-argument constructor leaves BaseType at Node, so a node is a branch deriving
        /// from Node unless a constructor says otherwise.
        /// </summary>
        public BranchOrLeaf NodeType = BranchOrLeaf.Branch;
        public Type BaseType = typeof(SceneGraphChart.Nodes.Node);
        public SceneNodeDeclAttribute(BranchOrLeaf branchOrLeaf)
        {
            NodeType = branchOrLeaf;
        }
        public SceneNodeDeclAttribute(BranchOrLeaf branchOrLeaf, Type baseType)
        {
            NodeType = branchOrLeaf;
            BaseType = baseType;
        }
    }


    /// <summary>
    /// Several event attributes can stack on one class, and derived classes inherit their base
    /// class's events when attributes are queried with inheritance.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class SceneNodeEventAttribute: Attribute
    {
        public string EventName;
        public Type EventArgsType;
        public SceneNodeEventAttribute(string name, Type eventArgsType)
        {
            EventArgsType = eventArgsType;
            // An empty name throws here; a null name throws NullReferenceException on the Length
            // access instead.
            if (name.Length <= 0) {
                throw new Exception("Invalid property name defined!");
            }
            EventName = name;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class SceneNodeReferenceAttribute: Attribute
    {
        public string MemberName;
        public string StringName;
        public Type ReferenceEntryType;
        public bool IsRefList;
        public NodeReferenceType ReferenceType;
        public SceneNodeReferenceAttribute(Type propertyType, NodeReferenceType refType, string name, string memberName, Type baseListType)
        {
            ReferenceEntryType = propertyType;
            if (name.Length <= 0) {
                throw new Exception("Invalid reference name defined!");
            }
            StringName = name;
            MemberName = memberName;
            // Only NodeReferenceType.Ref gives false; every other reference type is treated as a
            // list.
            IsRefList = (refType == NodeReferenceType.Ref) ? false : true;
            ReferenceType = refType;
        }
        public SceneNodeReferenceAttribute(Type propertyType, NodeReferenceType refType, string name)
        {
            ReferenceEntryType = propertyType;
            if (name.Length <= 0) {
                throw new Exception("Invalid reference name defined!");
            }
            StringName = name;
            // turn all property-dots into underscores
            char[] chars = name.Replace('.', '_').ToCharArray();
            // capitalize the first character
            chars[0] = chars[0].ToString().ToUpper()[0];
            // For example, "view.camera" becomes "view_camera" and then "View_camera". An empty
            // name has already thrown, so chars[0] always exists.
            MemberName = new string(chars);
            IsRefList = (refType == NodeReferenceType.Ref) ? false : true;
            ReferenceType = refType;
        }
    }

    /// <summary>
    /// With no AttributeUsage, the defaults apply: any target, one instance per element, inherited.
    /// </summary>
    public class SceneNodeRequiresDeviceFeaturesAttribute: Attribute
    {
        private readonly Melviren.SceneGraphChart.Device.Feature _features;

        public Melviren.SceneGraphChart.Device.Feature Features { get { return _features; } }

        public SceneNodeRequiresDeviceFeaturesAttribute(Melviren.SceneGraphChart.Device.Feature p_features)
        {
            _features = p_features;
        }
    }

    public class SceneNodeRequiresDeviceVersionAttribute: Attribute
    {
        private readonly Melviren.SceneGraphChart.Device.VersionId _versionId;
        private readonly Melviren.SceneGraphChart.Device.Version _version;

        public Melviren.SceneGraphChart.Device.VersionId Id { get { return _versionId; } }
        public Melviren.SceneGraphChart.Device.Version Version { get { return _version; } }

        public SceneNodeRequiresDeviceVersionAttribute(Melviren.SceneGraphChart.Device.VersionId p_versionId, int p_major, int p_minor=-1, int p_patch=-1)
        {
            _versionId = p_versionId;
            // An argument of -1 means the part was not given: (id, 3) yields Version(3, null,
            // null) and (id, 3, 2) yields Version(3, 2, null).
            _version = new Melviren.SceneGraphChart.Device.Version(p_major, (p_minor == -1) ? (int?)null : p_minor, (p_patch == -1) ? (int?)null : p_patch);
        }
    }
}
