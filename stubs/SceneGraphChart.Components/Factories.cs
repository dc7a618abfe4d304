// Stand-in for the native renderer SceneGraphChart.Components.dll: the creatable classes MiniCom serves by
// CLSID (node factories, the modification payload, images), and the engine state its C exports keep.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Melviren.SceneGraphChart.Components;
using Size = Melviren.SceneGraphChart.Components.Size;
using Color = Melviren.SceneGraphChart.Components.Color;

namespace SceneGraphChart.Components.StandIn
{
    /// <summary>Makes nodes of one type; the type ids of the three factories do not overlap.</summary>
    public abstract class NodeFactoryBase : IModelFactory
    {
        private readonly int _base;
        private int _typeId = -1;

        protected NodeFactoryBase(int p_base)
        {
            _base = p_base;
        }

        public void Initialize(int p_modelType) { _typeId = _base + p_modelType; }
        public int GetTypeId() { return _typeId; }
        public INode Create() { return new Node(_typeId); }
        public INode Clone(INode p_node) { return ((Node)p_node).Copy(); }
    }

    [Guid("433248c1-588f-45c7-8bab-ec1029a99fc2"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class ModelFactory : NodeFactoryBase
    {
        public ModelFactory() : base(0) { }
    }

    [Guid("64047ed3-83f6-459c-8947-7f3a64a24a3e"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class ChartFactory : NodeFactoryBase
    {
        public ChartFactory() : base(100) { }
    }

    [Guid("b08042fb-6e19-4cd7-9d0b-5fe5a51f3e69"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class SceneEventArgsFactory : NodeFactoryBase
    {
        public SceneEventArgsFactory() : base(200) { }
    }

    /// <summary>The payload of a property change: the value in its interop form. The C casts read it here.</summary>
    [Guid("d6ab9ab3-764e-49a8-82f3-3e9c9e7ce4b0"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class BoostSharedPtr : IBoostSharedPtr
    {
        delegate bool CastHandler(IntPtr p_data, int p_kind, IntPtr p_out);

        static readonly CastHandler _cast = Cast;

        static BoostSharedPtr()
        {
            StandIn_SetCastHandler(_cast);
        }

        public BoostSharedPtr() { }

        public BoostSharedPtr(object p_value)
        {
            Value = p_value;
        }

        public object Value { get; private set; }

        public void Handle() { }

        static bool Cast(IntPtr p_data, int p_kind, IntPtr p_out)
        {
            var payload = Marshal.GetObjectForIUnknown(p_data) as BoostSharedPtr;
            object value = payload == null ? null : payload.Value;
            if (p_kind == 0 ? !(value is Vector3) : !(value is Quaternion))
                return false;
            Marshal.StructureToPtr(value, p_out, false);
            return true;
        }

        [DllImport("SceneGraphChart.Components.dll")]
        static extern void StandIn_SetCastHandler(CastHandler p_handler);
    }

    /// <summary>An image loaded from a PNG file; pixel colours are 0..1.</summary>
    [Guid("8e92d5a1-e326-453a-b8ca-9a51d85899f5"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class Image : IImage
    {
        private Bitmap _bitmap;

        public void Load(string p_filepath)
        {
            using (var file = System.Drawing.Image.FromFile(p_filepath))
                _bitmap = new Bitmap(file);
        }

        public void Size(out Size p_size)
        {
            p_size = new Size { width = (uint)_bitmap.Width, height = (uint)_bitmap.Height };
        }

        public void GetPixel(Pos p_pos, out Color p_color)
        {
            System.Drawing.Color c = _bitmap.GetPixel(p_pos.x, p_pos.y);
            p_color = new Color { red = c.R / 255f, green = c.G / 255f, blue = c.B / 255f, alpha = c.A / 255f };
        }
    }

    /// <summary>What the engine keeps through its C exports, for a caller that plays the engine.</summary>
    public static class Engine
    {
        public static IConfiguration Configuration { get { return (IConfiguration)StandIn_Configuration(); } }
        public static IErrorHandler ErrorHandler { get { return (IErrorHandler)StandIn_ErrorHandler(); } }
        public static IControlFactory ControlFactory { get { return (IControlFactory)StandIn_ControlFactory(); } }
        public static int TransactionCount { get { return StandIn_TransactionCount(); } }

        [DllImport("SceneGraphChart.Components.dll")]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        static extern object StandIn_Configuration();

        [DllImport("SceneGraphChart.Components.dll")]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        static extern object StandIn_ErrorHandler();

        [DllImport("SceneGraphChart.Components.dll")]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        static extern object StandIn_ControlFactory();

        [DllImport("SceneGraphChart.Components.dll")]
        static extern int StandIn_TransactionCount();
    }
}
