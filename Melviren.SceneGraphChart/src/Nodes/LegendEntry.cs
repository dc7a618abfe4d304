/*
 * LegendEntry gives typed access to the properties of one legend entry node, all of which live in
 * the PropertyMap it inherits and are addressed by names built with GetQualifiedPropertyName.
 * Every plain property (quantityType, unit, range, logarithmic and the four draw flags) follows
 * one pattern: a Name getter, Reset, IsDefined and ForceModified helpers, and a value property
 * whose getter and setter first confirm the name exists, then that its stored type matches, before
 * reading or writing. The composite properties (colorMap and the four styles) get the same
 * helpers, but their value is a wrapper object created on first access and cached for the life of
 * the entry. Range is the only value that crosses a marshalling boundary: its strings travel as
 * BSTR pointers that these accessors allocate and free themselves.
 */
using System;
using System.Runtime.InteropServices;
using Melviren.SceneGraphChart;
using Melviren.SceneGraphChart.Attributes;
using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Properties;
using Melviren.SceneGraphChart.Events;
namespace Melviren.SceneGraphChart.Nodes
{
    /// <summary>
    /// Each name declared here is the literal the accessors below pass to GetQualifiedPropertyName,
    /// so a name changed in one place has to change in the other. The SceneNodeProperty entries get
    /// typed get and set accessors; the SceneNodeCompositeProperty entries get a cached wrapper
    /// object instead.
    /// </summary>
    [SceneNodeDecl(BranchOrLeaf.Branch)]
    [SceneNodeProperty(typeof(string), "quantityType")]
    [SceneNodeProperty(typeof(string), "unit")]
    [SceneNodeProperty(typeof(Quantity<MinMax<double>>), "range")]
    [SceneNodeProperty(typeof(LogBase), "logarithmic")]
    [SceneNodeProperty(typeof(bool), "drawLine")]
    [SceneNodeProperty(typeof(bool), "drawSymbol")]
    [SceneNodeProperty(typeof(bool), "drawFill")]
    [SceneNodeProperty(typeof(bool), "drawLabel")]
    [SceneNodeCompositeProperty(typeof(Properties.ColorMap), "colorMap")]
    [SceneNodeCompositeProperty(typeof(LineStyle), "lineStyle")]
    [SceneNodeCompositeProperty(typeof(FillStyle), "fillStyle")]
    [SceneNodeCompositeProperty(typeof(TextStyle), "textStyle")]
    [SceneNodeCompositeProperty(typeof(SymbolStyle), "symbolStyle")]
    public class LegendEntry : LegendEntryBase
    {
        /// <summary>
        /// Internal, so entries are created inside this library around an existing model node
        /// rather than built directly by callers.
        /// </summary>
        internal LegendEntry(INode p_modelNode) : base(p_modelNode) { }
        
        
        /// <summary>
        /// Builds a new PropertyName on every call from the qualified name; nothing is cached.
        /// </summary>
        public PropertyName QuantityTypeName
        { get { PropertyName x = new PropertyName(GetQualifiedPropertyName("quantityType")); return x; } }
        
        /// <summary>
        /// Hands the qualified name to the map's reset; what the value falls back to is up to the
        /// map.
        /// </summary>
        public void QuantityTypeReset()
        { PropertyMap.ResetProperty(GetQualifiedPropertyName("quantityType")); }
        
        /// <summary>
        /// The call's own return value is discarded; only the out flag is returned, so the result
        /// is false whenever the map leaves it unset.
        /// </summary>
        public bool QuantityTypeIsDefined
        { get { bool b; PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("quantityType"), out b); return b; } }
        
        /// <summary>
        /// Marks the property as modified through TouchProperty without giving it a new value.
        /// </summary>
        public void QuantityTypeForceModified()
        { PropertyMap.TouchProperty(GetQualifiedPropertyName("quantityType")); }

        /// <summary>
        /// The getter and setter each re-derive the qualified name and repeat both checks on every
        /// access, so a property missing from the map or stored with another type fails here rather
        /// than inside the typed map call.
        /// </summary>
        public string QuantityType
        {
            get
            {
                string name = GetQualifiedPropertyName("quantityType");
                // The console message is written before UnknownProperty is thrown, so every failed
                // lookup leaves a line on standard output as well as raising the exception.
                if (!PropertyMap.IsProperty(name)) { Console.WriteLine("Node does not contain a property with name {0}", name); throw new UnknownProperty(name); }
                // Existence is checked first, so InvalidPropertyType is raised only for a name the
                // map knows but stores as a type other than string.
                if (!PropertyMap.IsPropertyTypeString((name))) throw new InvalidPropertyType(name, typeof(string));
                // Whatever string the map writes to the out parameter is returned unchanged,
                // including null.
                string v; PropertyMap.GetPropertyString(name, out v);
                return v;
            }
            set
            {
                string name = GetQualifiedPropertyName("quantityType");
                if (!PropertyMap.IsProperty(name)) { Console.WriteLine("Node does not contain a property with name {0}", name); throw new UnknownProperty(name); }
                if (!PropertyMap.IsPropertyTypeString((name))) throw new InvalidPropertyType(name, typeof(string));
                // Reached only after both checks pass, so the map is never asked to store a string
                // under a missing or differently typed name.
                PropertyMap.SetPropertyString(name, value);
            }
        }
        
        public PropertyName UnitName
        { get { PropertyName x = new PropertyName(GetQualifiedPropertyName("unit")); return x; } }
        
        public void UnitReset()
        { PropertyMap.ResetProperty(GetQualifiedPropertyName("unit")); }
        
        public bool UnitIsDefined
        { get { bool b; PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("unit"), out b); return b; } }
        
        public void UnitForceModified()
        { PropertyMap.TouchProperty(GetQualifiedPropertyName("unit")); }

        /// <summary>
        /// Same lookup, check and typed read or write as QuantityType, applied to the unit name.
        /// </summary>
        public string Unit
        {
            get
            {
                string name = GetQualifiedPropertyName("unit");
                if (!PropertyMap.IsProperty(name)) { Console.WriteLine("Node does not contain a property with name {0}", name); throw new UnknownProperty(name); }
                if (!PropertyMap.IsPropertyTypeString((name))) throw new InvalidPropertyType(name, typeof(string));
                string v; PropertyMap.GetPropertyString(name, out v);
                return v;
            }
            set
            {
                string name = GetQualifiedPropertyName("unit");
                if (!PropertyMap.IsProperty(name)) { Console.WriteLine("Node does not contain a property with name {0}", name); throw new UnknownProperty(name); }
                if (!PropertyMap.IsPropertyTypeString((name))) throw new InvalidPropertyType(name, typeof(string));
                PropertyMap.SetPropertyString(name, value);
            }
        }
        
        public PropertyName RangeName
        { get { PropertyName x = new PropertyName(GetQualifiedPropertyName("range")); return x; } }
        
        public void RangeReset()
        { PropertyMap.ResetProperty(GetQualifiedPropertyName("range")); }
        
        public bool RangeIsDefined
        { get { bool b; PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("range"), out b); return b; } }
        
        public void RangeForceModified()
        { PropertyMap.TouchProperty(GetQualifiedPropertyName("range")); }

        /// <summary>
        /// Converts between the managed Quantity&lt;MinMax&lt;double&gt;&gt; and the
        /// QuantityMinMaxDouble struct, whose unit and quantity fields are BSTR pointers rather
        /// than managed strings.
        /// </summary>
        public Quantity<MinMax<double>> Range
        {
            get
            {
                string name = GetQualifiedPropertyName("range");
                if (!PropertyMap.IsProperty(name)) { Console.WriteLine("Node does not contain a property with name {0}", name); throw new UnknownProperty(name); }
                if (!PropertyMap.IsPropertyTypeQuantityMinMaxDouble((name))) throw new InvalidPropertyType(name, typeof(Quantity<MinMax<double>>));
                // The struct comes back holding BSTR pointers that this getter frees after
                // copying, so each read takes ownership of the two strings the map hands out.
                QuantityMinMaxDouble n; PropertyMap.GetPropertyQuantityMinMaxDouble(name, out n);
                // Each string is copied into managed memory before its BSTR is freed; swapping the
                // two calls would read freed memory.
                string unit = Marshal.PtrToStringBSTR(n.unit); Marshal.FreeBSTR(n.unit);
                string quantity = Marshal.PtrToStringBSTR(n.quantity); Marshal.FreeBSTR(n.quantity);
                // Only min and max are copied, so the returned MinMax is independent of the
                // marshalled struct.
                MinMax<double> v = new MinMax<double>(n.value.min, n.value.max);
                // Quantity is built as (value, quantity, unit), so the quantity name comes before
                // the unit in the argument list even though the unit was read first.
                return new Quantity<MinMax<double>>(v, quantity, unit);
            }
            set
            {
                string name = GetQualifiedPropertyName("range");
                if (!PropertyMap.IsProperty(name)) { Console.WriteLine("Node does not contain a property with name {0}", name); throw new UnknownProperty(name); }
                if (!PropertyMap.IsPropertyTypeQuantityMinMaxDouble((name))) throw new InvalidPropertyType(name, typeof(Quantity<MinMax<double>>));
                // A fresh struct is filled field by field; nothing is read back from the map
                // first, so the stored range is fully replaced.
                QuantityMinMaxDouble n = new QuantityMinMaxDouble();
                // Min and max are copied as given, with no check that min is not greater than max.
                n.value.min = value.Value.Min;
                n.value.max = value.Value.Max;
                // StringToBSTR allocates unmanaged memory for each string, which the setter itself
                // releases once the map call returns.
                n.unit = Marshal.StringToBSTR(value.Unit);
                n.quantity = Marshal.StringToBSTR(value.QuantityName);
                // The pointers are valid only during this call, since both are freed on the next
                // line.
                PropertyMap.SetPropertyQuantityMinMaxDouble(name, n);
                // Both BSTRs are freed after the set, so every write allocates and releases the
                // same two strings and holds none of them afterwards.
                Marshal.FreeBSTR(n.unit); Marshal.FreeBSTR(n.quantity);
            }
        }
        
        public PropertyName LogarithmicName
        { get { PropertyName x = new PropertyName(GetQualifiedPropertyName("logarithmic")); return x; } }
        
        public void LogarithmicReset()
        { PropertyMap.ResetProperty(GetQualifiedPropertyName("logarithmic")); }
        
        public bool LogarithmicIsDefined
        { get { bool b; PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("logarithmic"), out b); return b; } }
        
        public void LogarithmicForceModified()
        { PropertyMap.TouchProperty(GetQualifiedPropertyName("logarithmic")); }

        /// <summary>
        /// LogBase passes straight through the map with no conversion, under the same existence and
        /// type checks as the string properties.
        /// </summary>
        public LogBase Logarithmic
        {
            get
            {
                string name = GetQualifiedPropertyName("logarithmic");
                if (!PropertyMap.IsProperty(name)) { Console.WriteLine("Node does not contain a property with name {0}", name); throw new UnknownProperty(name); }
                if (!PropertyMap.IsPropertyTypeLogBase((name))) throw new InvalidPropertyType(name, typeof(LogBase));
                // The value the map writes to the out parameter is returned without checking it
                // against the LogBase members.
                LogBase v; PropertyMap.GetPropertyLogBase(name, out v);
                return v;
            }
            set
            {
                string name = GetQualifiedPropertyName("logarithmic");
                if (!PropertyMap.IsProperty(name)) { Console.WriteLine("Node does not contain a property with name {0}", name); throw new UnknownProperty(name); }
                if (!PropertyMap.IsPropertyTypeLogBase((name))) throw new InvalidPropertyType(name, typeof(LogBase));
                PropertyMap.SetPropertyLogBase(name, value);
            }
        }
        
        public PropertyName DrawLineName
        { get { PropertyName x = new PropertyName(GetQualifiedPropertyName("drawLine")); return x; } }
        
        public void DrawLineReset()
        { PropertyMap.ResetProperty(GetQualifiedPropertyName("drawLine")); }
        
        public bool DrawLineIsDefined
        { get { bool b; PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("drawLine"), out b); return b; } }
        
        public void DrawLineForceModified()
        { PropertyMap.TouchProperty(GetQualifiedPropertyName("drawLine")); }

        /// <summary>
        /// DrawLine, DrawSymbol, DrawFill and DrawLabel share one pattern: name lookup, a bool type
        /// check, then GetPropertyBool or SetPropertyBool.
        /// </summary>
        public bool DrawLine
        {
            get
            {
                string name = GetQualifiedPropertyName("drawLine");
                if (!PropertyMap.IsProperty(name)) { Console.WriteLine("Node does not contain a property with name {0}", name); throw new UnknownProperty(name); }
                if (!PropertyMap.IsPropertyTypeBool((name))) throw new InvalidPropertyType(name, typeof(bool));
                // The flag is returned exactly as the map reports it; whether it was explicitly
                // set can only be told through DrawLineIsDefined.
                bool v; PropertyMap.GetPropertyBool(name, out v);
                return v;
            }
            set
            {
                string name = GetQualifiedPropertyName("drawLine");
                if (!PropertyMap.IsProperty(name)) { Console.WriteLine("Node does not contain a property with name {0}", name); throw new UnknownProperty(name); }
                if (!PropertyMap.IsPropertyTypeBool((name))) throw new InvalidPropertyType(name, typeof(bool));
                PropertyMap.SetPropertyBool(name, value);
            }
        }
        
        public PropertyName DrawSymbolName
        { get { PropertyName x = new PropertyName(GetQualifiedPropertyName("drawSymbol")); return x; } }
        
        public void DrawSymbolReset()
        { PropertyMap.ResetProperty(GetQualifiedPropertyName("drawSymbol")); }
        
        public bool DrawSymbolIsDefined
        { get { bool b; PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("drawSymbol"), out b); return b; } }
        
        public void DrawSymbolForceModified()
        { PropertyMap.TouchProperty(GetQualifiedPropertyName("drawSymbol")); }

        /// <summary>
        /// Same bool accessor pattern as DrawLine, keyed by drawSymbol.
        /// </summary>
        public bool DrawSymbol
        {
            get
            {
                string name = GetQualifiedPropertyName("drawSymbol");
                if (!PropertyMap.IsProperty(name)) { Console.WriteLine("Node does not contain a property with name {0}", name); throw new UnknownProperty(name); }
                if (!PropertyMap.IsPropertyTypeBool((name))) throw new InvalidPropertyType(name, typeof(bool));
                bool v; PropertyMap.GetPropertyBool(name, out v);
                return v;
            }
            set
            {
                string name = GetQualifiedPropertyName("drawSymbol");
                if (!PropertyMap.IsProperty(name)) { Console.WriteLine("Node does not contain a property with name {0}", name); throw new UnknownProperty(name); }
                if (!PropertyMap.IsPropertyTypeBool((name))) throw new InvalidPropertyType(name, typeof(bool));
                PropertyMap.SetPropertyBool(name, value);
            }
        }
        
        public PropertyName DrawFillName
        { get { PropertyName x = new PropertyName(GetQualifiedPropertyName("drawFill")); return x; } }
        
        public void DrawFillReset()
        { PropertyMap.ResetProperty(GetQualifiedPropertyName("drawFill")); }
        
        public bool DrawFillIsDefined
        { get { bool b; PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("drawFill"), out b); return b; } }
        
        public void DrawFillForceModified()
        { PropertyMap.TouchProperty(GetQualifiedPropertyName("drawFill")); }

        /// <summary>
        /// Same bool accessor pattern as DrawLine, keyed by drawFill.
        /// </summary>
        public bool DrawFill
        {
            get
            {
                string name = GetQualifiedPropertyName("drawFill");
                if (!PropertyMap.IsProperty(name)) { Console.WriteLine("Node does not contain a property with name {0}", name); throw new UnknownProperty(name); }
                if (!PropertyMap.IsPropertyTypeBool((name))) throw new InvalidPropertyType(name, typeof(bool));
                bool v; PropertyMap.GetPropertyBool(name, out v);
                return v;
            }
            set
            {
                string name = GetQualifiedPropertyName("drawFill");
                if (!PropertyMap.IsProperty(name)) { Console.WriteLine("Node does not contain a property with name {0}", name); throw new UnknownProperty(name); }
                if (!PropertyMap.IsPropertyTypeBool((name))) throw new InvalidPropertyType(name, typeof(bool));
                PropertyMap.SetPropertyBool(name, value);
            }
        }
        
        public PropertyName DrawLabelName
        { get { PropertyName x = new PropertyName(GetQualifiedPropertyName("drawLabel")); return x; } }
        
        public void DrawLabelReset()
        { PropertyMap.ResetProperty(GetQualifiedPropertyName("drawLabel")); }
        
        public bool DrawLabelIsDefined
        { get { bool b; PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("drawLabel"), out b); return b; } }
        
        public void DrawLabelForceModified()
        { PropertyMap.TouchProperty(GetQualifiedPropertyName("drawLabel")); }

        /// <summary>
        /// Same bool accessor pattern as DrawLine, keyed by drawLabel.
        /// </summary>
        public bool DrawLabel
        {
            get
            {
                string name = GetQualifiedPropertyName("drawLabel");
                if (!PropertyMap.IsProperty(name)) { Console.WriteLine("Node does not contain a property with name {0}", name); throw new UnknownProperty(name); }
                if (!PropertyMap.IsPropertyTypeBool((name))) throw new InvalidPropertyType(name, typeof(bool));
                bool v; PropertyMap.GetPropertyBool(name, out v);
                return v;
            }
            set
            {
                string name = GetQualifiedPropertyName("drawLabel");
                if (!PropertyMap.IsProperty(name)) { Console.WriteLine("Node does not contain a property with name {0}", name); throw new UnknownProperty(name); }
                if (!PropertyMap.IsPropertyTypeBool((name))) throw new InvalidPropertyType(name, typeof(bool));
                PropertyMap.SetPropertyBool(name, value);
            }
        }
        
        /// <summary>
        /// The composite helpers pass the qualified name to the map, unlike the wrapper below,
        /// which is handed the bare name.
        /// </summary>
        public PropertyName ColorMapName
        { get { PropertyName x = new PropertyName(GetQualifiedPropertyName("colorMap")); return x; } }
        
        public void ColorMapReset()
        { PropertyMap.ResetProperty(GetQualifiedPropertyName("colorMap")); }
        
        public bool ColorMapIsDefined
        { get { bool b; PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("colorMap"), out b); return b; } }
        
        public void ColorMapForceModified()
        { PropertyMap.TouchProperty(GetQualifiedPropertyName("colorMap")); }
        /// <summary>
        /// Holds the wrapper once it exists; it stays null until ColorMap is first read.
        /// </summary>
        Properties.ColorMap _ColorMap;
        /// <summary>
        /// Read-only: callers change colours through the returned wrapper, never by replacing it.
        /// </summary>
        public Properties.ColorMap ColorMap
        {
            get
            {
                // Created on first read and reused afterwards, so every call returns the same
                // instance; it is given the shared PropertyMap and the unqualified name
                // "colorMap", not the result of GetQualifiedPropertyName.
                if (_ColorMap == null) _ColorMap = new Properties.ColorMap(PropertyMap, "colorMap");
                return _ColorMap;
            }
        }
        
        public PropertyName LineStyleName
        { get { PropertyName x = new PropertyName(GetQualifiedPropertyName("lineStyle")); return x; } }
        
        public void LineStyleReset()
        { PropertyMap.ResetProperty(GetQualifiedPropertyName("lineStyle")); }
        
        public bool LineStyleIsDefined
        { get { bool b; PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("lineStyle"), out b); return b; } }
        
        public void LineStyleForceModified()
        { PropertyMap.TouchProperty(GetQualifiedPropertyName("lineStyle")); }
        /// <summary>
        /// Cache for the line style wrapper; null until LineStyle is first read.
        /// </summary>
        LineStyle _LineStyle;
        public LineStyle LineStyle
        {
            get
            {
                // Built on first read with the shared map and the bare name "lineStyle"; later
                // reads return the same object.
                if (_LineStyle == null) _LineStyle = new LineStyle(PropertyMap, "lineStyle");
                return _LineStyle;
            }
        }
        
        public PropertyName FillStyleName
        { get { PropertyName x = new PropertyName(GetQualifiedPropertyName("fillStyle")); return x; } }
        
        public void FillStyleReset()
        { PropertyMap.ResetProperty(GetQualifiedPropertyName("fillStyle")); }
        
        public bool FillStyleIsDefined
        { get { bool b; PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("fillStyle"), out b); return b; } }
        
        public void FillStyleForceModified()
        { PropertyMap.TouchProperty(GetQualifiedPropertyName("fillStyle")); }
        /// <summary>
        /// Cache for the fill style wrapper; null until FillStyle is first read.
        /// </summary>
        FillStyle _FillStyle;
        public FillStyle FillStyle
        {
            get
            {
                // Built on first read with the shared map and the bare name "fillStyle"; later
                // reads return the same object.
                if (_FillStyle == null) _FillStyle = new FillStyle(PropertyMap, "fillStyle");
                return _FillStyle;
            }
        }
        
        public PropertyName TextStyleName
        { get { PropertyName x = new PropertyName(GetQualifiedPropertyName("textStyle")); return x; } }
        
        public void TextStyleReset()
        { PropertyMap.ResetProperty(GetQualifiedPropertyName("textStyle")); }
        
        public bool TextStyleIsDefined
        { get { bool b; PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("textStyle"), out b); return b; } }
        
        public void TextStyleForceModified()
        { PropertyMap.TouchProperty(GetQualifiedPropertyName("textStyle")); }
        /// <summary>
        /// Cache for the text style wrapper; null until TextStyle is first read.
        /// </summary>
        TextStyle _TextStyle;
        public TextStyle TextStyle
        {
            get
            {
                // Built on first read with the shared map and the bare name "textStyle"; later
                // reads return the same object.
                if (_TextStyle == null) _TextStyle = new TextStyle(PropertyMap, "textStyle");
                return _TextStyle;
            }
        }
        
        public PropertyName SymbolStyleName
        { get { PropertyName x = new PropertyName(GetQualifiedPropertyName("symbolStyle")); return x; } }
        
        public void SymbolStyleReset()
        { PropertyMap.ResetProperty(GetQualifiedPropertyName("symbolStyle")); }
        
        public bool SymbolStyleIsDefined
        { get { bool b; PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("symbolStyle"), out b); return b; } }
        
        public void SymbolStyleForceModified()
        { PropertyMap.TouchProperty(GetQualifiedPropertyName("symbolStyle")); }
        /// <summary>
        /// Cache for the symbol style wrapper; null until SymbolStyle is first read.
        /// </summary>
        SymbolStyle _SymbolStyle;
        public SymbolStyle SymbolStyle
        {
            get
            {
                // Built on first read with the shared map and the bare name "symbolStyle"; the
                // null check has no locking, so two threads reading it for the first time at once
                // can each build one.
                if (_SymbolStyle == null) _SymbolStyle = new SymbolStyle(PropertyMap, "symbolStyle");
                return _SymbolStyle;
            }
        }
    }
}
