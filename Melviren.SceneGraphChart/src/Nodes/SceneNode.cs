/*
 * Exposes typed accessors over the property map of an underlying model node for a colour map node,
 * a plain group node, a legend node and an abstract base for legend entries. Every simple property
 * follows one path: the short name is qualified through GetQualifiedPropertyName, checked for
 * existence and then for type, and only then read or written through the matching typed
 * PropertyMap call. Composite properties and the legend's entry list are built on first access and
 * cached in the wrapper, so later reads share one object. Class attributes record each node's
 * branch status and the properties and references it carries.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;

using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Attributes;

using Ann = Melviren.SceneGraphChart.Attributes;

namespace Melviren.SceneGraphChart.Nodes
{
    #region Nodes
    /// <summary>
    /// Declares a branch node holding a composite "value" property of colour-map type and a simple
    /// "logarithmic" property of type LogBase, matching the members below.
    /// </summary>
    [Ann.SceneNodeCompositeProperty(typeof(Properties.ColorMap), "value")]
    [Ann.SceneNodeDecl(Ann.BranchOrLeaf.Branch)]
    [Ann.SceneNodeProperty(typeof(LogBase), "logarithmic")]
    public class ColorMap : Node
    {
        /// <summary>
        /// Cached wrapper for the composite "value" property; it stays null until Value is first
        /// read and is never cleared afterwards.
        /// </summary>
        private Properties.ColorMap _Value;
        /// <summary>
        /// Hands the model node to the base Node, whose PropertyMap and GetQualifiedPropertyName
        /// every member here relies on; being internal, only code in this assembly or its friends
        /// can construct it.
        /// </summary>
        internal ColorMap(INode p_model) : base(p_model) { }
        public Properties.PropertyName ValueName
        {
            // Builds a fresh PropertyName from the qualified name on every read; nothing is cached
            // between calls.
            get { return new Properties.PropertyName(GetQualifiedPropertyName("value")); }
        }
        public void ValueReset()
        {
            // Delegates the reset to PropertyMap under the qualified name; the cached _Value
            // wrapper is left in place and keeps referring to the same map.
            PropertyMap.ResetProperty(GetQualifiedPropertyName("value"));
        }
        public bool ValueIsDefined
        {
            get {
                bool isDefined;
                // The map reports through the out parameter rather than a return value, and the
                // getter passes that flag straight back.
                PropertyMap.IsPropertyDefined(
                    GetQualifiedPropertyName("value"),
                    out isDefined);
                return isDefined;
            }
        }
        public void ValueForceModified()
        {
            // Asks the map to touch the property under its qualified name without supplying any
            // new value.
            PropertyMap.TouchProperty(GetQualifiedPropertyName("value"));
        }
        public Properties.ColorMap Value
        {
            get
            {
                // Lazy creation: the first read builds the wrapper and later reads return that
                // same instance, so state held in the wrapper is shared by all callers.
                if (_Value == null)
                {
                    // The wrapper receives the map and the short name "value", not the qualified
                    // name that the other members compute.
                    _Value = new Properties.ColorMap(this.PropertyMap, "value");
                }
                return _Value;
            }
        }
        public Properties.PropertyName LogarithmicName
        {
            get { return new Properties.PropertyName(GetQualifiedPropertyName("logarithmic")); }
        }
        public void LogarithmicReset()
        {
            PropertyMap.ResetProperty(GetQualifiedPropertyName("logarithmic"));
        }
        public bool LogarithmicIsDefined
        {
            get {
                bool isDefined;
                PropertyMap.IsPropertyDefined(
                    GetQualifiedPropertyName("logarithmic"),
                    out isDefined);
                return isDefined;
            }
        }
        public void LogarithmicForceModified()
        {
            PropertyMap.TouchProperty(GetQualifiedPropertyName("logarithmic"));
        }
        public LogBase Logarithmic
        {
            get
            {
                // The name is qualified afresh on each access; nothing about it is stored on the
                // node.
                string propertyName = GetQualifiedPropertyName("logarithmic");
                // First guard: a name the map does not know leads to a message on standard output
                // followed by UnknownProperty, so the caller sees both the log line and the
                // exception.
                if (!this.PropertyMap.IsProperty(propertyName))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(propertyName);
                }
                else
                {
                    // Second guard, reached only when the name exists: a property stored under
                    // another type raises InvalidPropertyType naming LogBase as the expected type.
                    if (!this.PropertyMap.IsPropertyTypeLogBase(propertyName))
                    {
                        throw new Node.InvalidPropertyType(propertyName, typeof(LogBase));
                    }
                    else
                    {
                        LogBase value;
                        // Both checks have passed, so the typed read fills value through its out
                        // parameter and that value is returned unchanged.
                        this.PropertyMap.GetPropertyLogBase(propertyName, out value);
                        return value;
                    }
                }
            }

            set
            {
                // The setter repeats the getter's two checks in the same order before writing
                // anything.
                string propertyName = GetQualifiedPropertyName("logarithmic");
                if (!this.PropertyMap.IsProperty(propertyName))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(propertyName);
                }
                else
                {
                    if (!this.PropertyMap.IsPropertyTypeLogBase(propertyName))
                    {
                        throw new Node.InvalidPropertyType(propertyName, typeof(LogBase));
                    }
                    else
                    {
                        // Reached only when the name exists and holds a LogBase, so a rejected
                        // assignment throws before this call and never reaches the map.
                        this.PropertyMap.SetPropertyLogBase(propertyName, value);
                    }
                }
            }
        } // property



    } // node

    /// <summary>
    /// A branch node with no properties or references of its own; it adds only a constructor that
    /// passes the model node to the base.
    /// </summary>
    [Ann.SceneNodeDecl(Ann.BranchOrLeaf.Branch)]
    public class Group : Node
    {
        internal Group(INode p_modelNode) : base(p_modelNode) { }
    } // node

    /// <summary>
    /// Declares a branch node with a reference list "entries" of LegendEntryBase items, five simple
    /// properties (orientation, bar side, title position, a bool and a Single) and one composite
    /// text style.
    /// </summary>
    [Ann.SceneNodeReference(typeof(LegendEntryBase), Ann.NodeReferenceType.RefList, "entries")]
    [Ann.SceneNodeDecl(Ann.BranchOrLeaf.Branch)]
    [Ann.SceneNodeProperty(typeof(Melviren.SceneGraphChart.Components.Orientation), "orientation")]
    [Ann.SceneNodeProperty(typeof(Melviren.SceneGraphChart.Components.BarSide), "barSide")]
    [Ann.SceneNodeProperty(typeof(Melviren.SceneGraphChart.Components.TitlePosition), "titlePosition")]
    [Ann.SceneNodeProperty(typeof(bool), "colorEditable")]
    [Ann.SceneNodeCompositeProperty(typeof(Properties.TextStyle), "text")]
    [Ann.SceneNodeProperty(typeof(Single), "maxBarWidth")]
    public class Legend : Node
    {
        /// <summary>
        /// Cached wrapper for the composite "text" property, created by the Text getter on first
        /// use.
        /// </summary>
        private Properties.TextStyle _Text;
        /// <summary>
        /// Keeps the raw cache field out of debugger views; the Entries property remains the path
        /// to the list.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NodeReferenceList<LegendEntryBase, Node> _refEntries;
        /// <summary>
        /// Same construction path as the other nodes: the model node goes to the base, which
        /// supplies the property map.
        /// </summary>
        internal Legend(INode p_modelNode) : base(p_modelNode) { }
        public Properties.PropertyName OrientationName
        {
            get { return new Properties.PropertyName(GetQualifiedPropertyName("orientation")); }
        }
        public void OrientationReset()
        {
            // Resets only the orientation entry in the map; the other legend properties are
            // untouched.
            PropertyMap.ResetProperty(GetQualifiedPropertyName("orientation"));
        }
        public bool OrientationIsDefined
        {
            get {
                bool isDefined;
                PropertyMap.IsPropertyDefined(
                    GetQualifiedPropertyName("orientation"),
                    out isDefined);
                return isDefined;
            }
        }
        public void OrientationForceModified()
        {
            PropertyMap.TouchProperty(GetQualifiedPropertyName("orientation"));
        }
        /// <summary>
        /// Orientation get and set share the sequence used by Logarithmic: qualify "orientation",
        /// check it exists, check it is stored as an Orientation, then call the typed read or
        /// write.
        /// </summary>
        public Melviren.SceneGraphChart.Components.Orientation Orientation
        {
            get
            {
                string propertyName = GetQualifiedPropertyName("orientation");
                if (!this.PropertyMap.IsProperty(propertyName))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(propertyName);
                }
                else
                {
                    if (!this.PropertyMap.IsPropertyTypeOrientation(propertyName))
                    {
                        throw new Node.InvalidPropertyType(propertyName, typeof(Melviren.SceneGraphChart.Components.Orientation));
                    }
                    else
                    {
                        Melviren.SceneGraphChart.Components.Orientation value;
                        this.PropertyMap.GetPropertyOrientation(propertyName, out value);
                        return value;
                    }
                }
            }

            set
            {
                // Any failure here throws before SetPropertyOrientation, so the stored orientation
                // is changed only when both checks succeed.
                string propertyName = GetQualifiedPropertyName("orientation");
                if (!this.PropertyMap.IsProperty(propertyName))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(propertyName);
                }
                else
                {
                    if (!this.PropertyMap.IsPropertyTypeOrientation(propertyName))
                    {
                        throw new Node.InvalidPropertyType(propertyName, typeof(Melviren.SceneGraphChart.Components.Orientation));
                    }
                    else
                    {
                        this.PropertyMap.SetPropertyOrientation(propertyName, value);
                    }
                }
            }
        } // property
        public Properties.PropertyName BarSideName
        {
            get { return new Properties.PropertyName(GetQualifiedPropertyName("barSide")); }
        }
        public void BarSideReset()
        {
            PropertyMap.ResetProperty(GetQualifiedPropertyName("barSide"));
        }
        public bool BarSideIsDefined
        {
            get {
                bool isDefined;
                PropertyMap.IsPropertyDefined(
                    GetQualifiedPropertyName("barSide"),
                    out isDefined);
                return isDefined;
            }
        }
        public void BarSideForceModified()
        {
            PropertyMap.TouchProperty(GetQualifiedPropertyName("barSide"));
        }
        /// <summary>
        /// Bar side accessor on the same pattern, with IsPropertyTypeBarSide as the type gate for
        /// both reading and writing.
        /// </summary>
        public Melviren.SceneGraphChart.Components.BarSide BarSide
        {
            get
            {
                string propertyName = GetQualifiedPropertyName("barSide");
                if (!this.PropertyMap.IsProperty(propertyName))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(propertyName);
                }
                else
                {
                    if (!this.PropertyMap.IsPropertyTypeBarSide(propertyName))
                    {
                        throw new Node.InvalidPropertyType(propertyName, typeof(Melviren.SceneGraphChart.Components.BarSide));
                    }
                    else
                    {
                        Melviren.SceneGraphChart.Components.BarSide value;
                        this.PropertyMap.GetPropertyBarSide(propertyName, out value);
                        return value;
                    }
                }
            }

            set
            {
                // The setter qualifies the name again instead of reusing a stored one, so both
                // directions resolve the same qualified string.
                string propertyName = GetQualifiedPropertyName("barSide");
                if (!this.PropertyMap.IsProperty(propertyName))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(propertyName);
                }
                else
                {
                    if (!this.PropertyMap.IsPropertyTypeBarSide(propertyName))
                    {
                        throw new Node.InvalidPropertyType(propertyName, typeof(Melviren.SceneGraphChart.Components.BarSide));
                    }
                    else
                    {
                        this.PropertyMap.SetPropertyBarSide(propertyName, value);
                    }
                }
            }
        } // property
        public Properties.PropertyName TitlePositionName
        {
            get { return new Properties.PropertyName(GetQualifiedPropertyName("titlePosition")); }
        }
        public void TitlePositionReset()
        {
            PropertyMap.ResetProperty(GetQualifiedPropertyName("titlePosition"));
        }
        public bool TitlePositionIsDefined
        {
            get {
                bool isDefined;
                PropertyMap.IsPropertyDefined(
                    GetQualifiedPropertyName("titlePosition"),
                    out isDefined);
                return isDefined;
            }
        }
        public void TitlePositionForceModified()
        {
            PropertyMap.TouchProperty(GetQualifiedPropertyName("titlePosition"));
        }
        /// <summary>
        /// Title position accessor with the same existence and type checks, using the
        /// TitlePosition-typed map calls.
        /// </summary>
        public Melviren.SceneGraphChart.Components.TitlePosition TitlePosition
        {
            get
            {
                string propertyName = GetQualifiedPropertyName("titlePosition");
                if (!this.PropertyMap.IsProperty(propertyName))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(propertyName);
                }
                else
                {
                    if (!this.PropertyMap.IsPropertyTypeTitlePosition(propertyName))
                    {
                        throw new Node.InvalidPropertyType(propertyName, typeof(Melviren.SceneGraphChart.Components.TitlePosition));
                    }
                    else
                    {
                        Melviren.SceneGraphChart.Components.TitlePosition value;
                        this.PropertyMap.GetPropertyTitlePosition(propertyName, out value);
                        return value;
                    }
                }
            }

            set
            {
                string propertyName = GetQualifiedPropertyName("titlePosition");
                if (!this.PropertyMap.IsProperty(propertyName))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(propertyName);
                }
                else
                {
                    if (!this.PropertyMap.IsPropertyTypeTitlePosition(propertyName))
                    {
                        throw new Node.InvalidPropertyType(propertyName, typeof(Melviren.SceneGraphChart.Components.TitlePosition));
                    }
                    else
                    {
                        this.PropertyMap.SetPropertyTitlePosition(propertyName, value);
                    }
                }
            }
        } // property
        /// <summary>
        /// The colorEditable family repeats the name, reset, defined and touch members, each
        /// working on the qualified "colorEditable" name.
        /// </summary>
        public Properties.PropertyName ColorEditableName
        {
            get { return new Properties.PropertyName(GetQualifiedPropertyName("colorEditable")); }
        }
        public void ColorEditableReset()
        {
            PropertyMap.ResetProperty(GetQualifiedPropertyName("colorEditable"));
        }
        public bool ColorEditableIsDefined
        {
            get {
                bool isDefined;
                PropertyMap.IsPropertyDefined(
                    GetQualifiedPropertyName("colorEditable"),
                    out isDefined);
                return isDefined;
            }
        }
        public void ColorEditableForceModified()
        {
            PropertyMap.TouchProperty(GetQualifiedPropertyName("colorEditable"));
        }
        /// <summary>
        /// Boolean property: the type check uses IsPropertyTypeBool and values move through
        /// GetPropertyBool and SetPropertyBool.
        /// </summary>
        public bool ColorEditable
        {
            get
            {
                string propertyName = GetQualifiedPropertyName("colorEditable");
                if (!this.PropertyMap.IsProperty(propertyName))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(propertyName);
                }
                else
                {
                    // Any property stored under a non-bool type raises InvalidPropertyType with
                    // typeof(bool) as the expected type.
                    if (!this.PropertyMap.IsPropertyTypeBool(propertyName))
                    {
                        throw new Node.InvalidPropertyType(propertyName, typeof(bool));
                    }
                    else
                    {
                        bool value;
                        this.PropertyMap.GetPropertyBool(propertyName, out value);
                        return value;
                    }
                }
            }

            set
            {
                string propertyName = GetQualifiedPropertyName("colorEditable");
                if (!this.PropertyMap.IsProperty(propertyName))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(propertyName);
                }
                else
                {
                    if (!this.PropertyMap.IsPropertyTypeBool(propertyName))
                    {
                        throw new Node.InvalidPropertyType(propertyName, typeof(bool));
                    }
                    else
                    {
                        this.PropertyMap.SetPropertyBool(propertyName, value);
                    }
                }
            }
        } // property
        public Properties.PropertyName TextName
        {
            get { return new Properties.PropertyName(GetQualifiedPropertyName("text")); }
        }
        public void TextReset()
        {
            // Resets the "text" entry in the map while the cached _Text wrapper remains in place.
            PropertyMap.ResetProperty(GetQualifiedPropertyName("text"));
        }
        public bool TextIsDefined
        {
            get {
                bool isDefined;
                PropertyMap.IsPropertyDefined(
                    GetQualifiedPropertyName("text"),
                    out isDefined);
                return isDefined;
            }
        }
        public void TextForceModified()
        {
            PropertyMap.TouchProperty(GetQualifiedPropertyName("text"));
        }
        /// <summary>
        /// Lazily builds the text style wrapper from the map and the short name "text", then
        /// returns the same instance on every later read.
        /// </summary>
        public Properties.TextStyle Text
        {
            get
            {
                if (_Text == null)
                {
                    _Text = new Properties.TextStyle(this.PropertyMap, "text");
                }
                return _Text;
            }
        }
        public Properties.PropertyName MaxBarWidthName
        {
            get { return new Properties.PropertyName(GetQualifiedPropertyName("maxBarWidth")); }
        }
        public void MaxBarWidthReset()
        {
            PropertyMap.ResetProperty(GetQualifiedPropertyName("maxBarWidth"));
        }
        public bool MaxBarWidthIsDefined
        {
            get {
                bool isDefined;
                PropertyMap.IsPropertyDefined(
                    GetQualifiedPropertyName("maxBarWidth"),
                    out isDefined);
                return isDefined;
            }
        }
        public void MaxBarWidthForceModified()
        {
            PropertyMap.TouchProperty(GetQualifiedPropertyName("maxBarWidth"));
        }
        /// <summary>
        /// Single-precision property: the map's Float-named calls act as the type gate and the
        /// storage. Example: reading it qualifies "maxBarWidth", checks IsProperty, checks
        /// IsPropertyTypeFloat, then GetPropertyFloat fills value.
        /// </summary>
        public Single MaxBarWidth
        {
            get
            {
                string propertyName = GetQualifiedPropertyName("maxBarWidth");
                if (!this.PropertyMap.IsProperty(propertyName))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(propertyName);
                }
                else
                {
                    // The expected type reported in the exception is typeof(Single), the C# float
                    // type.
                    if (!this.PropertyMap.IsPropertyTypeFloat(propertyName))
                    {
                        throw new Node.InvalidPropertyType(propertyName, typeof(Single));
                    }
                    else
                    {
                        Single value;
                        this.PropertyMap.GetPropertyFloat(propertyName, out value);
                        return value;
                    }
                }
            }

            set
            {
                string propertyName = GetQualifiedPropertyName("maxBarWidth");
                if (!this.PropertyMap.IsProperty(propertyName))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(propertyName);
                }
                else
                {
                    // A name stored under another type throws here, so SetPropertyFloat runs only
                    // for a Single-typed entry.
                    if (!this.PropertyMap.IsPropertyTypeFloat(propertyName))
                    {
                        throw new Node.InvalidPropertyType(propertyName, typeof(Single));
                    }
                    else
                    {
                        this.PropertyMap.SetPropertyFloat(propertyName, value);
                    }
                }
            }
        } // property
        /// <summary>
        /// The entry list is created on first read with the reference name "entries" and this
        /// legend as its owner, then cached, so every caller works with one list object.
        /// </summary>
        public NodeReferenceList<LegendEntryBase, Node> Entries
        {
            get
            {
                if (_refEntries == null)
                {
                    // Only the short name "entries" is passed along with this node.
                    _refEntries = new NodeReferenceList<LegendEntryBase, Node>("entries", this);
                }
                return _refEntries;
            }
        }
    } // node

    /// <summary>
    /// Abstract branch type used as the element type of Legend.Entries; its internal constructor
    /// means a derived type must be able to see internal members of this assembly.
    /// </summary>
    [Ann.SceneNodeDecl(Ann.BranchOrLeaf.Branch)]
    public abstract class LegendEntryBase : Node
    {
        internal LegendEntryBase(INode p_modelNode) : base(p_modelNode) { }
    } // node
    #endregion

} // namespace
