/*
 * Declares the COM coclasses and plain value types shared with the native scene library. Each
 * ComImport class carries a CLSID, so constructing one creates the native object, and its extern
 * methods forward to the interface it implements. The structs use default sequential layout and
 * the enums use explicit numbers, so field order, field types and values have to match the native
 * side exactly. The two factory classes implement the same IModelFactory under different CLSIDs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Melviren.ComponentSystem;

namespace Melviren.SceneGraphChart.Components
{
    /// <summary>
    /// ClassInterfaceType.None generates no class interface, so COM clients see this object only
    /// through IBoostSharedPtr.
    /// </summary>
    [ComImport]
    [Guid("d6ab9ab3-764e-49a8-82f3-3e9c9e7ce4b0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class _BoostSharedPtrClass : IBoostSharedPtr
    {
        /// <summary>
        /// EditorBrowsable Never hides Handle from editor completion lists, though it stays
        /// callable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual extern void Handle();
    }

    [ComImport]
    [Guid("64047ed3-83f6-459c-8947-7f3a64a24a3e")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class _ChartFactoryClass : IModelFactory
    {
        /// <summary>
        /// All four factory methods use PreserveSig, so Create and Clone return the native
        /// interface pointer directly and a failing native call raises no exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In] Int32 p_modelType);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern Int32 GetTypeId();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern INode Create();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern INode Clone([In, MarshalAs(UnmanagedType.Interface)] INode p_node);
    }

    /// <summary>
    /// None of the image methods uses PreserveSig, so a failing HRESULT from Load, Size or GetPixel
    /// is raised as an exception. Size fills the Size struct declared below.
    /// </summary>
    [ComImport]
    [Guid("8e92d5a1-e326-453a-b8ca-9a51d85899f5")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class _ImageClass : IImage
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Load([In, MarshalAs(UnmanagedType.BStr)] string p_filepath);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Size(out Size p_size);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetPixel([In] Pos p_pos, out Color p_color);
    }

    /// <summary>
    /// Has the same member list as _ChartFactoryClass. Only the GUID decides which native factory
    /// is created, and code typed against IModelFactory works with either.
    /// </summary>
    [ComImport]
    [Guid("433248c1-588f-45c7-8bab-ec1029a99fc2")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class _ModelFactoryClass : IModelFactory
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In] Int32 p_modelType);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern Int32 GetTypeId();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern INode Create();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern INode Clone([In, MarshalAs(UnmanagedType.Interface)] INode p_node);
    }

    /// <summary>
    /// Coclass of a queued model node; nothing in the add-in calls its members.
    /// </summary>
    [ComImport]
    [Guid("0338aa75-e8cb-46ec-ba45-916e5f75af35")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class _ModelNodeQueuedClass
    {
    }

    /// <summary>
    /// Values run from 0 to 14 without gaps, so ModelTypeMAX, 15, equals the count of real types
    /// and lies outside the valid range.
    /// </summary>
    public enum ModelNodeType
    {
        ModelTypeAction = 0,
        ModelTypeGroup = 1,
        ModelTypePane = 2,
        ModelTypeToolbar = 3,
        ModelTypeSimpleObject = 4,
        ModelTypeSelectionList = 5,
        ModelTypeRenderStyle = 6,
        ModelTypeLegend = 7,
        ModelTypeLegendEntry = 8,
        ModelTypeColorMap = 9,
        ModelTypeSymbol = 10,
        ModelTypeBitmap = 11,
        ModelTypeSceneCapabilities = 12,
        ModelTypeLocale = 13,
        ModelTypeSceneGraph = 14,
        ModelTypeMAX = 15
    }
    /// <summary>
    /// Holds two sequential 32-bit integers, 8 bytes in all, passed by value to OnShowContextMenu
    /// and GetPixel.
    /// </summary>
    public struct Pos
    {
        public Int32 x;
        public Int32 y;
    }
    /// <summary>
    /// SceneEventArgsMAX, 5, is the count of the five kinds numbered 0 to 4.
    /// </summary>
    public enum SceneEventArgsType
    {
        SceneEventArgsTypeModificationPropertyChangedArgs = 0,
        SceneEventArgsNodeLifetimeEventArgs = 1,
        SceneEventArgsTypeCursorChangeEventArgs = 2,
        SceneEventArgsTypePickedArgs = 3,
        SceneEventArgsTypePendingUpdateCompletedArgs = 4,
        SceneEventArgsMAX = 5
    }
    public struct Key
    {
        public Int32 key;
    }
    /// <summary>
    /// The nonzero values are separate bits, so an entry with both a subordinate and a context is
    /// 3, and 0 means neither.
    /// </summary>
    public enum MultiSelectEntryFlags
    {
        MultiSelectEntryHasNone = 0,
        MultiSelectEntryHasSubordinate = 1,
        MultiSelectEntryHasContext = 2
    }
    /// <summary>
    /// Two 64-bit halves make a 16-byte key.
    /// </summary>
    public struct RepositoryKey
    {
        public UInt64 data0;
        public UInt64 data1;
    }
    public enum LocaleLanguage
    {
        LocaleLanguageUmlaut = 0,
        LocaleLanguageEnglishUs = 1,
        LocaleLanguageFrench = 2,
        LocaleLanguageGerman = 3,
        LocaleLanguageItalian = 4,
        LocaleLanguageJapanese = 5
    }
    public enum TitlePosition
    {
        TitlePositionTopLeft = 0,
        TitlePositionTopRight = 1,
        TitlePositionTopCenter = 2,
        TitlePositionBottomLeft = 3,
        TitlePositionBottomRight = 4,
        TitlePositionBottomCenter = 5
    }
    public enum ImageType
    {
        ImageTypePng = 0,
        ImageTypeBmp = 1
    }
    /// <summary>
    /// unit and quantity are raw native addresses. The marshaller copies them as plain pointers and
    /// does nothing about the memory they point to.
    /// </summary>
    public struct QuantityDouble
    {
        public Double value;
        public IntPtr unit;
        public IntPtr quantity;
    }
    /// <summary>
    /// The MinMaxDouble sits inline ahead of the same pointer pair as QuantityDouble, so the struct
    /// is 32 bytes in a 64-bit process.
    /// </summary>
    public struct QuantityMinMaxDouble
    {
        public MinMaxDouble value;
        public IntPtr unit;
        public IntPtr quantity;
    }
    public struct QuantityMinMaxUint
    {
        public MinMaxUint value;
        public IntPtr unit;
        public IntPtr quantity;
    }
    public struct QuantityUnit
    {
        public IntPtr unit;
        public IntPtr quantity;
    }
    public struct MinMaxDouble
    {
        public Double min;
        public Double max;
    }
    public struct MinMaxUint
    {
        public UInt32 min;
        public UInt32 max;
    }
    /// <summary>
    /// defined is marshalled as one byte, so 8 bytes of value plus 1 byte of flag pad to 16 bytes
    /// under the 8-byte alignment of UInt64.
    /// </summary>
    public struct OptionalUInt64
    {
        public UInt64 value;
        [MarshalAs(UnmanagedType.I1)]
        public Boolean defined;
    }
    /// <summary>
    /// Each position and extent is a Single paired with a SizeDefinition, and x and y also name the
    /// edge they are measured from and an alignment point. All twelve fields must keep this order
    /// to match the native layout.
    /// </summary>
    public struct RelativeViewport
    {
        public Single x;
        public SizeDefinition xDefinedAs;
        public VerticalEdge xDefinedFrom;
        public Single xAlignmentPoint;
        public Single y;
        public SizeDefinition yDefinedAs;
        public HorizontalEdge yDefinedFrom;
        public Single yAlignmentPoint;
        public Single width;
        public SizeDefinition widthDefinedAs;
        public Single height;
        public SizeDefinition heightDefinedAs;
    }
    public enum ScaleFactorType
    {
        ScaleFactorTypeAbsolute = 0,
        ScaleFactorTypeNodeRelative = 1,
        ScaleFactorTypeDomainRelative = 2
    }
    public enum SizeDefinition
    {
        SizeDefinitionPoint = 0,
        SizeDefinitionFraction = 1
    }
    public enum SymbolSizeDefinition
    {
        SymbolSizeDefinitionAbsolute = 0,
        SymbolSizeDefinitionScreenRelative = 1,
        SymbolSizeDefinitionDomainRelative = 2
    }
    /// <summary>
    /// Unsigned width and height, filled by _ImageClass.Size.
    /// </summary>
    public struct Size
    {
        public UInt32 width;
        public UInt32 height;
    }
    /// <summary>
    /// Shapes run from 0 to 15 without gaps, with SymbolShapeCustom last.
    /// </summary>
    public enum SymbolShape
    {
        SymbolShapeNone = 0,
        SymbolShapePoint = 1,
        SymbolShape1DArrowHead = 2,
        SymbolShape1DArrow = 3,
        SymbolShape2DArrowHead = 4,
        SymbolShape2DArrow = 5,
        SymbolShape2DBox = 6,
        SymbolShape3DArrowHead = 7,
        SymbolShape3DArrow = 8,
        SymbolShape3DCylinder = 9,
        SymbolShape3DCone = 10,
        SymbolShape3DCircularArrow = 11,
        SymbolShape3DCrossHair = 12,
        SymbolShape3DCube = 13,
        SymbolShape3DSphere = 14,
        SymbolShapeCustom = 15
    }
    public enum VariableStyle
    {
        VariableStyleNone = 0,
        VariableStyleLine = 1,
        VariableStyleSpline = 2,
        VariableStyleBar = 3,
        VariableStyleStep = 4,
        VariableStyleSurface = 5
    }
    /// <summary>
    /// Vector2, Vector3 and Vector4 hold doubles, giving 16, 24 and 32 bytes.
    /// </summary>
    public struct Vector2
    {
        public Double x;
        public Double y;
    }
    public struct Vector3
    {
        public Double x;
        public Double y;
        public Double z;
    }
    public struct Vector4
    {
        public Double x;
        public Double y;
        public Double z;
        public Double w;
    }
    public struct Quaternion
    {
        public Double a;
        public Double b;
        public Double c;
        public Double d;
    }
    public enum LogBase
    {
        LogBaseNone = 0,
        LogBaseNatural = 1,
        LogBaseCommon = 2
    }
    public enum LinePattern
    {
        LinePatternNone = 0,
        LinePatternSolid = 1,
        LinePatternDense = 2,
        LinePatternMedium = 3,
        LinePatternSparse = 4,
        LinePatternDashShort = 5,
        LinePatternDashMedium = 6,
        LinePatternDashLong = 7,
        LinePatternDashDot = 8,
        LinePatternDashDotDot = 9,
        LinePatternDashDashDot = 10
    }
    public enum PointPattern
    {
        PointPatternNone = 0,
        PointPatternRect = 1,
        PointPatternEllipse = 2,
        PointPatternDiamond = 3,
        PointPatternHexagon = 4,
        PointPatternTriangle = 5,
        PointPatternCross = 6,
        PointPatternXCross = 7,
        PointPatternStar = 8
    }
    public enum MouseButton
    {
        MouseNone = 0,
        MouseLeft = 1,
        MouseMiddle = 2,
        MouseRight = 3
    }
    /// <summary>
    /// Each nonzero value is a single bit, so Ctrl with Shift is 1 | 4 = 5, and all three together
    /// are 7.
    /// </summary>
    public enum Modifier
    {
        ModifierNone = 0,
        ModifierCtrl = 1,
        ModifierAlt = 2,
        ModifierShift = 4
    }
    public enum PolygonMode
    {
        PolygonModeFill = 0,
        PolygonModeEdge = 1,
        PolygonModeFillAndEdge = 2
    }
    /// <summary>
    /// The 24-byte Vector3 plus the one-byte defined flag pad to 32 bytes.
    /// </summary>
    public struct OptionalVector3
    {
        public Vector3 value;
        [MarshalAs(UnmanagedType.I1)]
        public Boolean defined;
    }
    public enum VAlignment
    {
        VAlignBottom = 0,
        VAlignTop = 1,
        VAlignCenter = 2
    }
    public enum Orientation
    {
        OrientationVertical = 0,
        OrientationHorizontal = 1
    }
    /// <summary>
    /// Used by RelativeViewport.xDefinedFrom.
    /// </summary>
    public enum VerticalEdge
    {
        VerticalEdgeLeft = 0,
        VerticalEdgeRight = 1
    }
}
