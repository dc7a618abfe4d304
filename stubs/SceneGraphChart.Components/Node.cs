// Stand-in for the native renderer SceneGraphChart.Components.dll: scene nodes and their property maps.
// Each node type knows the property and reference names that the add-in's managed class for its type id
// declares; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Melviren.ComponentSystem;
using Melviren.SceneGraphChart.Attributes;
using Melviren.SceneGraphChart.Components;

namespace SceneGraphChart.Components.StandIn
{
    /// <summary>The names a node type declares: properties with their kind (null: fixed by the first write), composites and references.</summary>
    public class NodeSchema
    {
        public readonly Dictionary<string, string> Properties = new Dictionary<string, string>();
        public readonly HashSet<string> Composites = new HashSet<string>();
        public readonly Dictionary<string, bool> References = new Dictionary<string, bool>();

        static readonly Dictionary<int, NodeSchema> _schemas = new Dictionary<int, NodeSchema>();
        static Dictionary<int, Type> _classes;

        /// <summary>The schema of the managed class that the add-in's NodeFactory or EventArgsFactory registers for the type id.</summary>
        public static NodeSchema For(int p_typeId)
        {
            lock (_schemas)
            {
                NodeSchema schema;
                if (_schemas.TryGetValue(p_typeId, out schema))
                    return schema;
                if (_classes == null)
                    _classes = RegisteredClasses();
                schema = new NodeSchema();
                Type type;
                if (_classes.TryGetValue(p_typeId, out type))
                    schema.Declare(type, "");
                _schemas[p_typeId] = schema;
                return schema;
            }
        }

        static Dictionary<int, Type> RegisteredClasses()
        {
            var classes = new Dictionary<int, Type>();
            foreach (string name in new[] { "Melviren.SceneGraphChart.Nodes.NodeFactory", "Melviren.SceneGraphChart.Events.EventArgsFactory" })
            {
                Type factoryType = typeof(SceneNodePropertyAttribute).Assembly.GetType(name);
                object factory = Activator.CreateInstance(factoryType, true);
                var table = (IDictionary)factoryType.GetField("_csTypeFactories", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(factory);
                foreach (DictionaryEntry entry in table)
                {
                    object creator = entry.Value.GetType().GetField("factory").GetValue(entry.Value);
                    classes[((Melviren.SceneGraphChart.Nodes.INodeCreator)creator).GetCppTypeId] = (Type)entry.Key;
                }
            }
            return classes;
        }

        void Declare(Type p_type, string p_prefix)
        {
            foreach (object attribute in p_type.GetCustomAttributes(true))
            {
                var composite = attribute as SceneNodeCompositePropertyAttribute;
                var property = attribute as SceneNodePropertyAttribute;
                var reference = attribute as SceneNodeReferenceAttribute;
                if (composite != null)
                {
                    Composites.Add(p_prefix + composite.StringName);
                    Declare(composite.PropertyType, p_prefix + composite.StringName + ".");
                }
                else if (property != null)
                    Properties[p_prefix + property.StringName] = KindOf(property.PropertyType);
                else if (reference != null)
                    References[p_prefix + reference.StringName] = reference.IsRefList;
            }
        }

        /// <summary>The property-map kind a declared CLR type is held as.</summary>
        static string KindOf(Type p_type)
        {
            if (p_type == typeof(bool)) return "Bool";
            if (p_type == typeof(float)) return "Float";
            if (p_type == typeof(double)) return "Double";
            if (p_type == typeof(uint)) return "Uint";
            if (p_type == typeof(string) || p_type == typeof(char)) return "String";
            if (p_type == typeof(Melmedex.Utilities.Color)) return "Color";
            if (p_type == typeof(IEnumerable<Melmedex.Utilities.Color>)) return "ColorList";
            if (p_type == typeof(IEnumerable<double>)) return "DoubleList";
            if (p_type == typeof(IEnumerable<int>)) return "Int32List";
            if (p_type == typeof(IEnumerable<string>)) return "StringList";
            if (p_type == typeof(Melviren.SceneGraphChart.Properties.MinMax<uint>)) return "MinMaxUint";
            if (p_type == typeof(Melviren.SceneGraphChart.Properties.Quantity<double>)) return "QuantityDouble";
            if (p_type == typeof(Melviren.SceneGraphChart.Properties.Quantity<Melviren.SceneGraphChart.Properties.MinMax<double>>)) return "QuantityMinMaxDouble";
            if (p_type.Namespace == "Melviren.SceneGraphChart.Properties" || p_type.Namespace == "Melviren.SceneGraphChart.Components")
                return InteropType(p_type.Name) != null ? p_type.Name : null;
            return null;
        }

        internal static Type InteropType(string p_kind)
        {
            return typeof(INode).Assembly.GetType("Melviren.SceneGraphChart.Components." + p_kind);
        }
    }

    /// <summary>A quantity as the property map keeps it; the interop form carries its strings as BSTRs.</summary>
    class QuantityValue
    {
        public object Value;
        public string Unit;
        public string Quantity;
    }

    /// <summary>A scene node: id, type id, name, tag, children, references and its property map.</summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class Node : INode
    {
        static int _lastId;

        class Entry
        {
            public string Kind;
            public object Value;
            public bool Defined;
        }

        readonly int _id = Interlocked.Increment(ref _lastId);
        readonly int _typeId;
        readonly NodeSchema _schema;
        readonly Dictionary<string, Entry> _properties = new Dictionary<string, Entry>();
        readonly Dictionary<string, List<Node>> _references = new Dictionary<string, List<Node>>();
        internal readonly List<Node> Children = new List<Node>();
        internal readonly List<Node> Parents = new List<Node>();

        public Node(int p_typeId)
        {
            _typeId = p_typeId;
            _schema = NodeSchema.For(p_typeId);
            foreach (var p in _schema.Properties)
                _properties[p.Key] = new Entry { Kind = p.Value };
            foreach (var r in _schema.References)
                _references[r.Key] = new List<Node>();
        }

        /// <summary>A copy with a new id: the same name, tag, values, references and children.</summary>
        internal Node Copy()
        {
            var copy = new Node(_typeId) { Name = Name, UserTag = UserTag };
            foreach (var p in _properties)
                copy._properties[p.Key] = new Entry { Kind = p.Value.Kind, Value = p.Value.Value, Defined = p.Value.Defined };
            foreach (var r in _references)
                copy._references[r.Key].AddRange(r.Value);
            foreach (Node child in Children)
                copy.Attach(child);
            return copy;
        }

        public int Id() { return _id; }
        public int TypeId() { return _typeId; }
        public string Name { get; set; }
        public uint UserTag { get; set; }
        public void TouchNode() { }

        public void Attach(INode p_node)
        {
            var node = (Node)p_node;
            Children.Add(node);
            node.Parents.Add(this);
        }

        public void Detach(INode p_node)
        {
            var node = (Node)p_node;
            if (Children.Remove(node))
                node.LoseParent(this);
        }

        public void Clear()
        {
            var children = Children.ToList();
            Children.Clear();
            foreach (Node child in children)
                child.LoseParent(this);
        }

        void LoseParent(Node p_parent)
        {
            Parents.Remove(p_parent);
            if (Parents.Count == 0)
                Window.NodeOrphaned(this);
        }

        public bool HasRef(string p_name) { return _references.ContainsKey(p_name); }
        public bool IsRefList(string p_name) { return HasRef(p_name) && _schema.References[p_name]; }

        public void AttachToRef(string p_name, INode p_node)
        {
            List<Node> nodes = Reference(p_name);
            if (!IsRefList(p_name))
                nodes.Clear();
            nodes.Add((Node)p_node);
        }

        public void DetachFromRef(string p_name, INode p_node) { Reference(p_name).Remove((Node)p_node); }
        public void ClearFromRef(string p_name) { Reference(p_name).Clear(); }

        public void GetRefNodes(string p_name, out IListCpp p_nodes)
        {
            p_nodes = HasRef(p_name) ? List(_references[p_name]) : null;
        }

        public void GetChildren(out IListCpp p_nodes) { p_nodes = List(Children); }

        internal IEnumerable<Node> ReferencedNodes { get { return _references.Values.SelectMany(r => r); } }

        List<Node> Reference(string p_name)
        {
            if (!HasRef(p_name))
                throw new ArgumentException(string.Format("{0} has no reference {1}.", GetType().Name, p_name));
            return _references[p_name];
        }

        static IListCpp List(IEnumerable p_items)
        {
            var list = new VariantColl();
            foreach (object item in p_items)
                list.Add(item);
            return list;
        }

        // The property map.

        public bool IsProperty(string p_name) { return _properties.ContainsKey(p_name); }

        /// <summary>A composite counts as defined when any property of its group is.</summary>
        public void IsPropertyDefined(string p_name, out bool p_defined)
        {
            p_defined = Group(p_name).Any(p => p.Value.Defined);
        }

        /// <summary>Clears the property, or every property of the composite of that name.</summary>
        public void ResetProperty(string p_name)
        {
            foreach (var p in Group(p_name))
            {
                p.Value.Defined = false;
                p.Value.Value = null;
                Window.PropertyChanged(this, p.Key, Zero(p.Value.Kind));
            }
        }

        /// <summary>Notices the property, or every property of the composite of that name, as changed.</summary>
        public void TouchProperty(string p_name)
        {
            if (!_schema.Composites.Contains(p_name))
                Property(p_name);
            foreach (var p in Group(p_name))
                Window.PropertyChanged(this, p.Key, p.Value.Defined ? p.Value.Value : Zero(p.Value.Kind));
        }

        /// <summary>The property of that name, or every property of the composite of that name.</summary>
        List<KeyValuePair<string, Entry>> Group(string p_name)
        {
            return _properties.Where(p => p.Key == p_name || p.Key.StartsWith(p_name + ".")).ToList();
        }

        Entry Property(string p_name)
        {
            Entry entry;
            if (!_properties.TryGetValue(p_name, out entry))
                throw new ArgumentException(string.Format("Node type {0} has no property {1}.", _typeId, p_name));
            return entry;
        }

        /// <summary>Sets a value as the engine does, without a change notice (event arguments).</summary>
        public void Define(string p_name, string p_kind, object p_value)
        {
            Entry entry = Property(p_name);
            entry.Kind = p_kind;
            entry.Value = p_value;
            entry.Defined = true;
        }

        bool IsKind(string p_name, string p_kind)
        {
            Entry entry;
            return _properties.TryGetValue(p_name, out entry) && (entry.Kind == null || entry.Kind == p_kind);
        }

        /// <summary>The property, which must hold the kind or none yet.</summary>
        Entry Typed(string p_name, string p_kind)
        {
            Entry entry = Property(p_name);
            if (entry.Kind != null && entry.Kind != p_kind)
                throw new InvalidCastException(string.Format("{0} holds {1}, not {2}.", p_name, entry.Kind, p_kind));
            return entry;
        }

        object Read(string p_name, string p_kind)
        {
            Entry entry = Typed(p_name, p_kind);
            return Out(p_kind, entry.Defined ? entry.Value : Zero(p_kind));
        }

        void Write(string p_name, string p_kind, object p_value)
        {
            Entry entry = Typed(p_name, p_kind);
            entry.Kind = p_kind;
            entry.Value = In(p_kind, p_value);
            entry.Defined = true;
            Window.PropertyChanged(this, p_name, entry.Value);
        }

        /// <summary>The zero value of a kind, as kept.</summary>
        static object Zero(string p_kind)
        {
            switch (p_kind)
            {
                case "Bool": return false;
                case "Float": return 0f;
                case "Double": return 0.0;
                case "Uint": return 0u;
                case "String": return "";
                case "ColorList": case "DoubleList": case "Int32List": case "StringList": return new List<object>();
                case "QuantityDouble": return new QuantityValue { Value = 0.0, Unit = "", Quantity = "" };
                case "QuantityMinMaxDouble": return new QuantityValue { Value = new MinMaxDouble(), Unit = "", Quantity = "" };
                case null: return null;
                default: return Activator.CreateInstance(NodeSchema.InteropType(p_kind));
            }
        }

        /// <summary>Lists are copied, and the strings of quantities read, so nothing of the caller's is kept.</summary>
        static object In(string p_kind, object p_value)
        {
            if (p_value is IListCpp)
                return new Melviren.ComponentSystem.Interop.ListCpp<object>((IListCpp)p_value).ToList();
            if (p_value is QuantityDouble)
            {
                var q = (QuantityDouble)p_value;
                return new QuantityValue { Value = q.value, Unit = Marshal.PtrToStringBSTR(q.unit), Quantity = Marshal.PtrToStringBSTR(q.quantity) };
            }
            if (p_value is QuantityMinMaxDouble)
            {
                var q = (QuantityMinMaxDouble)p_value;
                return new QuantityValue { Value = q.value, Unit = Marshal.PtrToStringBSTR(q.unit), Quantity = Marshal.PtrToStringBSTR(q.quantity) };
            }
            return p_value;
        }

        /// <summary>The interop form handed out: new lists, and new BSTRs that the caller frees.</summary>
        static object Out(string p_kind, object p_value)
        {
            if (p_value is List<object>)
                return List((List<object>)p_value);
            var q = p_value as QuantityValue;
            if (q != null && p_kind == "QuantityDouble")
                return new QuantityDouble { value = (double)q.Value, unit = Marshal.StringToBSTR(q.Unit), quantity = Marshal.StringToBSTR(q.Quantity) };
            if (q != null)
                return new QuantityMinMaxDouble { value = (MinMaxDouble)q.Value, unit = Marshal.StringToBSTR(q.Unit), quantity = Marshal.StringToBSTR(q.Quantity) };
            return p_value;
        }

        public bool IsPropertyTypeBool(string p_name) { return IsKind(p_name, "Bool"); }
        public void GetPropertyBool(string p_name, out bool p_value) { p_value = (bool)Read(p_name, "Bool"); }
        public void SetPropertyBool(string p_name, bool p_value) { Write(p_name, "Bool", p_value); }
        public bool IsPropertyTypeFloat(string p_name) { return IsKind(p_name, "Float"); }
        public void GetPropertyFloat(string p_name, out float p_value) { p_value = (float)Read(p_name, "Float"); }
        public void SetPropertyFloat(string p_name, float p_value) { Write(p_name, "Float", p_value); }
        public bool IsPropertyTypeDouble(string p_name) { return IsKind(p_name, "Double"); }
        public void GetPropertyDouble(string p_name, out double p_value) { p_value = (double)Read(p_name, "Double"); }
        public void SetPropertyDouble(string p_name, double p_value) { Write(p_name, "Double", p_value); }
        public bool IsPropertyTypeUint(string p_name) { return IsKind(p_name, "Uint"); }
        public void GetPropertyUint(string p_name, out uint p_value) { p_value = (uint)Read(p_name, "Uint"); }
        public void SetPropertyUint(string p_name, uint p_value) { Write(p_name, "Uint", p_value); }
        public bool IsPropertyTypeString(string p_name) { return IsKind(p_name, "String"); }
        public void GetPropertyString(string p_name, out string p_value) { p_value = (string)Read(p_name, "String"); }
        public void SetPropertyString(string p_name, string p_value) { Write(p_name, "String", p_value); }
        public bool IsPropertyTypeColor(string p_name) { return IsKind(p_name, "Color"); }
        public void GetPropertyColor(string p_name, out Color p_value) { p_value = (Color)Read(p_name, "Color"); }
        public void SetPropertyColor(string p_name, Color p_value) { Write(p_name, "Color", p_value); }
        public bool IsPropertyTypeColorList(string p_name) { return IsKind(p_name, "ColorList"); }
        public void GetPropertyColorList(string p_name, out IListCpp p_value) { p_value = (IListCpp)Read(p_name, "ColorList"); }
        public void SetPropertyColorList(string p_name, IListCpp p_value) { Write(p_name, "ColorList", p_value); }
        public bool IsPropertyTypeDoubleList(string p_name) { return IsKind(p_name, "DoubleList"); }
        public void GetPropertyDoubleList(string p_name, out IListCpp p_value) { p_value = (IListCpp)Read(p_name, "DoubleList"); }
        public void SetPropertyDoubleList(string p_name, IListCpp p_value) { Write(p_name, "DoubleList", p_value); }
        public bool IsPropertyTypeInt32List(string p_name) { return IsKind(p_name, "Int32List"); }
        public void GetPropertyInt32List(string p_name, out IListCpp p_value) { p_value = (IListCpp)Read(p_name, "Int32List"); }
        public bool IsPropertyTypeStringList(string p_name) { return IsKind(p_name, "StringList"); }
        public void GetPropertyStringList(string p_name, out IListCpp p_value) { p_value = (IListCpp)Read(p_name, "StringList"); }
        public void SetPropertyStringList(string p_name, IListCpp p_value) { Write(p_name, "StringList", p_value); }
        public bool IsPropertyTypeVector3(string p_name) { return IsKind(p_name, "Vector3"); }
        public void GetPropertyVector3(string p_name, out Vector3 p_value) { p_value = (Vector3)Read(p_name, "Vector3"); }
        public void SetPropertyVector3(string p_name, Vector3 p_value) { Write(p_name, "Vector3", p_value); }
        public bool IsPropertyTypePos(string p_name) { return IsKind(p_name, "Pos"); }
        public void GetPropertyPos(string p_name, out Pos p_value) { p_value = (Pos)Read(p_name, "Pos"); }
        public bool IsPropertyTypeAxisPair(string p_name) { return IsKind(p_name, "AxisPair"); }
        public void GetPropertyAxisPair(string p_name, out AxisPair p_value) { p_value = (AxisPair)Read(p_name, "AxisPair"); }
        public void SetPropertyAxisPair(string p_name, AxisPair p_value) { Write(p_name, "AxisPair", p_value); }
        public bool IsPropertyTypeBarSide(string p_name) { return IsKind(p_name, "BarSide"); }
        public void GetPropertyBarSide(string p_name, out BarSide p_value) { p_value = (BarSide)Read(p_name, "BarSide"); }
        public void SetPropertyBarSide(string p_name, BarSide p_value) { Write(p_name, "BarSide", p_value); }
        public bool IsPropertyTypeBoundingBox(string p_name) { return IsKind(p_name, "BoundingBox"); }
        public void GetPropertyBoundingBox(string p_name, out BoundingBox p_value) { p_value = (BoundingBox)Read(p_name, "BoundingBox"); }
        public bool IsPropertyTypeCursorType(string p_name) { return IsKind(p_name, "CursorType"); }
        public void GetPropertyCursorType(string p_name, out CursorType p_value) { p_value = (CursorType)Read(p_name, "CursorType"); }
        public bool IsPropertyTypeFillPattern(string p_name) { return IsKind(p_name, "FillPattern"); }
        public void GetPropertyFillPattern(string p_name, out FillPattern p_value) { p_value = (FillPattern)Read(p_name, "FillPattern"); }
        public void SetPropertyFillPattern(string p_name, FillPattern p_value) { Write(p_name, "FillPattern", p_value); }
        public bool IsPropertyTypeLinePattern(string p_name) { return IsKind(p_name, "LinePattern"); }
        public void GetPropertyLinePattern(string p_name, out LinePattern p_value) { p_value = (LinePattern)Read(p_name, "LinePattern"); }
        public void SetPropertyLinePattern(string p_name, LinePattern p_value) { Write(p_name, "LinePattern", p_value); }
        public bool IsPropertyTypeLocaleLanguage(string p_name) { return IsKind(p_name, "LocaleLanguage"); }
        public void GetPropertyLocaleLanguage(string p_name, out LocaleLanguage p_value) { p_value = (LocaleLanguage)Read(p_name, "LocaleLanguage"); }
        public void SetPropertyLocaleLanguage(string p_name, LocaleLanguage p_value) { Write(p_name, "LocaleLanguage", p_value); }
        public bool IsPropertyTypeLogBase(string p_name) { return IsKind(p_name, "LogBase"); }
        public void GetPropertyLogBase(string p_name, out LogBase p_value) { p_value = (LogBase)Read(p_name, "LogBase"); }
        public void SetPropertyLogBase(string p_name, LogBase p_value) { Write(p_name, "LogBase", p_value); }
        public bool IsPropertyTypeMinMaxUint(string p_name) { return IsKind(p_name, "MinMaxUint"); }
        public void GetPropertyMinMaxUint(string p_name, out MinMaxUint p_value) { p_value = (MinMaxUint)Read(p_name, "MinMaxUint"); }
        public void SetPropertyMinMaxUint(string p_name, MinMaxUint p_value) { Write(p_name, "MinMaxUint", p_value); }
        public bool IsPropertyTypeOrientation(string p_name) { return IsKind(p_name, "Orientation"); }
        public void GetPropertyOrientation(string p_name, out Orientation p_value) { p_value = (Orientation)Read(p_name, "Orientation"); }
        public void SetPropertyOrientation(string p_name, Orientation p_value) { Write(p_name, "Orientation", p_value); }
        public bool IsPropertyTypePointPattern(string p_name) { return IsKind(p_name, "PointPattern"); }
        public void GetPropertyPointPattern(string p_name, out PointPattern p_value) { p_value = (PointPattern)Read(p_name, "PointPattern"); }
        public void SetPropertyPointPattern(string p_name, PointPattern p_value) { Write(p_name, "PointPattern", p_value); }
        public bool IsPropertyTypeQuantityDouble(string p_name) { return IsKind(p_name, "QuantityDouble"); }
        public void GetPropertyQuantityDouble(string p_name, out QuantityDouble p_value) { p_value = (QuantityDouble)Read(p_name, "QuantityDouble"); }
        public void SetPropertyQuantityDouble(string p_name, QuantityDouble p_value) { Write(p_name, "QuantityDouble", p_value); }
        public bool IsPropertyTypeQuantityMinMaxDouble(string p_name) { return IsKind(p_name, "QuantityMinMaxDouble"); }
        public void GetPropertyQuantityMinMaxDouble(string p_name, out QuantityMinMaxDouble p_value) { p_value = (QuantityMinMaxDouble)Read(p_name, "QuantityMinMaxDouble"); }
        public void SetPropertyQuantityMinMaxDouble(string p_name, QuantityMinMaxDouble p_value) { Write(p_name, "QuantityMinMaxDouble", p_value); }
        public bool IsPropertyTypeRelativeViewport(string p_name) { return IsKind(p_name, "RelativeViewport"); }
        public void GetPropertyRelativeViewport(string p_name, out RelativeViewport p_value) { p_value = (RelativeViewport)Read(p_name, "RelativeViewport"); }
        public void SetPropertyRelativeViewport(string p_name, RelativeViewport p_value) { Write(p_name, "RelativeViewport", p_value); }
        public bool IsPropertyTypeSymbolShape(string p_name) { return IsKind(p_name, "SymbolShape"); }
        public void GetPropertySymbolShape(string p_name, out SymbolShape p_value) { p_value = (SymbolShape)Read(p_name, "SymbolShape"); }
        public void SetPropertySymbolShape(string p_name, SymbolShape p_value) { Write(p_name, "SymbolShape", p_value); }
        public bool IsPropertyTypeSymbolSizeDefinition(string p_name) { return IsKind(p_name, "SymbolSizeDefinition"); }
        public void GetPropertySymbolSizeDefinition(string p_name, out SymbolSizeDefinition p_value) { p_value = (SymbolSizeDefinition)Read(p_name, "SymbolSizeDefinition"); }
        public void SetPropertySymbolSizeDefinition(string p_name, SymbolSizeDefinition p_value) { Write(p_name, "SymbolSizeDefinition", p_value); }
        public bool IsPropertyTypeTitlePosition(string p_name) { return IsKind(p_name, "TitlePosition"); }
        public void GetPropertyTitlePosition(string p_name, out TitlePosition p_value) { p_value = (TitlePosition)Read(p_name, "TitlePosition"); }
        public void SetPropertyTitlePosition(string p_name, TitlePosition p_value) { Write(p_name, "TitlePosition", p_value); }
        public bool IsPropertyTypeVariableStyle(string p_name) { return IsKind(p_name, "VariableStyle"); }
        public void GetPropertyVariableStyle(string p_name, out VariableStyle p_value) { p_value = (VariableStyle)Read(p_name, "VariableStyle"); }
        public void SetPropertyVariableStyle(string p_name, VariableStyle p_value) { Write(p_name, "VariableStyle", p_value); }
    }
}
