/*
 * Declares shared enums and interfaces for the scene graph chart: node, reference and access
 * kinds, device version, feature and vendor identifiers, color spaces, and contracts that devices,
 * nodes, property specs and input listeners implement. No logic or state lives here. Other code
 * implements these members or switches on these values.
 */
using System;
using ComponentSystem = Melviren.ComponentSystem;
using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.DataSpecs;
using Melviren.SceneGraphChart.Nodes;


namespace Melviren.SceneGraphChart.Attributes
{
    public enum BranchOrLeaf
    {
        Leaf,
        Branch
    }

    public enum NodeReferenceType
    {
        Ref,
        RefList,
        RefSet
    }

    public enum SceneClassAccess
    {
        ReadOnly,
        ReadWrite
    }
}
namespace Melviren.SceneGraphChart
{
    public interface IDevice : IDisposable
    {
        Renderer Renderer { get; }
    }

    public interface IModificationEvent
    {
        Melmedex.UI.Views.View View { get; }
    }

    interface IUserPreferenceObserver
    {
        void LocaleChanged();
    }
}
namespace Melviren.SceneGraphChart.DataSpecs
{
    public interface INodeComplexPropertySpec
    {
        object SetImmutableDeclaredObjectProperty(object p_declaredObject, string p_memberPath, object p_propertyValue);

        bool HasImmutableDeclaredType { get; }
    }
}
namespace Melviren.SceneGraphChart.Device
{
    [Flags]
    public enum VersionId
    {
        /// <summary>
        /// OpenGL is zero, so in this flags type it is the value with no bits set, and GLSL is the
        /// only bit.
        /// </summary>
        OpenGL = 0x0000,
        GLSL = 0x0001
    }

    /// <summary>
    /// Each feature is a distinct single bit, so capabilities combine with bitwise OR. For example,
    /// GeometryShader | ComputeShader gives 0x0030, and None (0) means no bit is set.
    /// </summary>
    [Flags]
    public enum Feature
    {
        None = 0x0000,

        OpenGL_FloatingPointTextures = 0x0001,

        OpenGL_GeometryInstancing = 0x0002,

        OpenGL_FrameBufferObject = 0x0004,

        OpenGL_HardwareGamma = 0x0008,

        OpenGL_GeometryShader = 0x0010,

        OpenGL_ComputeShader = 0x0020
    }

    public enum Vendor
    {
        AMD,

        NVIDIA,

        MESA,

        Unknown
    }
}
namespace Melviren.SceneGraphChart.Nodes
{
    /// <summary>
    /// These are name-keyed reference slots on a node. Each method takes the reference name, so one
    /// node can carry several independent references of element type BaseType.
    /// </summary>
    interface INodeReferenceList<BaseType>
    {
        void AttachToRef(string p_name, BaseType p_node);
        void DetachFromRef(string p_name, BaseType p_node);
        void ClearFromRef(string p_name);
        bool HasRef(string p_name);
        bool IsRefList(string p_name);
        /// <summary>
        /// Hands the nodes back through an out parameter of the component system's list type
        /// instead of a return value.
        /// </summary>
        void GetRefNodes(string p_name, out ComponentSystem.IListCpp list);
        BaseType CreateChild(INode node);
    }
}
namespace Melviren.SceneGraphChart.Nodes
{
    public interface INodeCreator
    {
        int GetCppTypeId { get; }
        INode Create();
        INode Clone(INode original);
    }
}
namespace Melviren.SceneGraphChart.Properties
{
    public enum ColorSpaceType
    {
        Linear,
        sRGB,
        Gamma22
    }
}
namespace Melviren.SceneGraphChart
{
    public interface InputEventListener
    {
        void OnMouseEnter(Melmedex.UI.Toolkit.EventArgs args);
        void OnMouseLeave(Melmedex.UI.Toolkit.EventArgs args);
        void OnMouseDown(Melmedex.UI.Toolkit.MouseEventArgs args);
        void OnMouseUp(Melmedex.UI.Toolkit.MouseEventArgs args);
        void OnMouseMove(Melmedex.UI.Toolkit.MouseEventArgs args);
        void OnMouseWheel(Melmedex.UI.Toolkit.MouseEventArgs args);
        void OnKeyDown(Melmedex.UI.Toolkit.KeyEventArgs args);
        void OnKeyUp(Melmedex.UI.Toolkit.KeyEventArgs args);
        void OnMouseDoubleClick(Melmedex.UI.Toolkit.MouseEventArgs args);
        void OnCursorChange(Melmedex.UI.Toolkit.Cursor cursor);
    }
}
