/*
 * Exposes a branch scene node's style settings as typed accessors over the property map inherited
 * from Node: one scalar "style" value of type VariableStyle plus six composite groups (color map,
 * line, fill, bar, symbol, text). Each group has a Name getter that wraps the qualified property
 * name, Reset, IsDefined and ForceModified members that forward to the property map, and an
 * accessor. The scalar accessor checks that the property exists and has the right type before
 * every read or write. Each composite accessor instead hands out a wrapper that is built lazily
 * and shares the node's property map, and the class keeps no state beyond caching those six
 * wrappers.
 */
using System;
using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Properties;
using Melviren.SceneGraphChart.Attributes;
namespace Melviren.SceneGraphChart.Nodes
{
    /// <summary>
    /// The string keys declared here ("style", "colorMap", "line", "fill", "bar", "symbol", "text")
    /// are the same literals the members below use, so the two sides must stay in step.
    /// </summary>
    [Melviren.SceneGraphChart.Attributes.SceneNodeDecl(Melviren.SceneGraphChart.Attributes.BranchOrLeaf.Branch)]
    [Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(Melviren.SceneGraphChart.Components.VariableStyle), "style")]
    [Melviren.SceneGraphChart.Attributes.SceneNodeCompositeProperty(typeof(Melviren.SceneGraphChart.Properties.ColorMap), "colorMap")]
    [Melviren.SceneGraphChart.Attributes.SceneNodeCompositeProperty(typeof(Melviren.SceneGraphChart.Properties.LineStyle), "line")]
    [Melviren.SceneGraphChart.Attributes.SceneNodeCompositeProperty(typeof(Melviren.SceneGraphChart.Properties.FillStyle), "fill")]
    [Melviren.SceneGraphChart.Attributes.SceneNodeCompositeProperty(typeof(Melviren.SceneGraphChart.Properties.BarStyle), "bar")]
    [Melviren.SceneGraphChart.Attributes.SceneNodeCompositeProperty(typeof(Melviren.SceneGraphChart.Properties.SymbolStyle), "symbol")]
    [Melviren.SceneGraphChart.Attributes.SceneNodeCompositeProperty(typeof(Melviren.SceneGraphChart.Properties.TextStyle), "text")]
    public class VariableRenderStyle : Melviren.SceneGraphChart.Nodes.Node
    {
        /// <summary>
        /// Cached composite wrappers, one per group, each null until its accessor is first read;
        /// nothing in this class sets them back to null.
        /// </summary>
        Melviren.SceneGraphChart.Properties.ColorMap _ColorMap;
        Melviren.SceneGraphChart.Properties.LineStyle _Line;
        Melviren.SceneGraphChart.Properties.FillStyle _Fill;
        Melviren.SceneGraphChart.Properties.BarStyle _Bar;
        Melviren.SceneGraphChart.Properties.SymbolStyle _Symbol;
        Melviren.SceneGraphChart.Properties.TextStyle _Text;
        /// <summary>
        /// Only code inside the assembly can create this node; the model node is passed straight to
        /// Node, which supplies PropertyMap and GetQualifiedPropertyName.
        /// </summary>
        internal VariableRenderStyle(Melviren.SceneGraphChart.Components.INode p_modelNode) : base (p_modelNode)
        {
        }
#region StyleMethods
        /// <summary>
        /// A new PropertyName is built on every read from the qualified form of "style", so callers
        /// can name the property without building the qualified string themselves.
        /// </summary>
        public Melviren.SceneGraphChart.Properties.PropertyName StyleName 
        {
            get
            {    
                return new Melviren.SceneGraphChart.Properties.PropertyName(GetQualifiedPropertyName("style"));
            }
        }
        /// <summary>
        /// Forwards to the property map with the qualified name; what a reset restores is decided
        /// there, not here.
        /// </summary>
        public void StyleReset()
        {
            PropertyMap.ResetProperty(GetQualifiedPropertyName("style"));
        }
        public bool StyleIsDefined
        {
            get
            {
                // The answer comes back through the out parameter, and that value is returned
                // unchanged.
                bool isDefined;
                PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("style"), out isDefined);
                return isDefined;
                
            }
        }
        public void StyleForceModified()
        {
            // Asks the map to touch the property without supplying a new value, so the property
            // can be treated as modified while its content stays the same.
            PropertyMap.TouchProperty(GetQualifiedPropertyName("style"));
            
        }
        /// <summary>
        /// Both get and set run the same two guards in the same order: a missing name gives
        /// UnknownProperty, and an existing name of another type gives InvalidPropertyType. Only a
        /// name that passes both reaches the typed VariableStyle call on the map.
        /// </summary>
        public Melviren.SceneGraphChart.Components.VariableStyle Style
        {
            get
            {
                string name= GetQualifiedPropertyName("style");
                if (!PropertyMap.IsProperty(name))
                {
                    // The message goes to standard output before the throw, so the missing name
                    // still shows up if a caller catches UnknownProperty.
                    Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new UnknownProperty(name);
                }
                if (!PropertyMap.IsPropertyTypeVariableStyle(name))
                {
                    throw new InvalidPropertyType(name, typeof(Melviren.SceneGraphChart.Components.VariableStyle));
                }

                // Filled by the map through the out parameter; the getter adds no conversion or
                // default of its own.
                Melviren.SceneGraphChart.Components.VariableStyle value;
                PropertyMap.GetPropertyVariableStyle(name, out value);
                return value;
            }
            set
            {
                string name = GetQualifiedPropertyName("style");
                if (!PropertyMap.IsProperty(name))
                {
                    Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new UnknownProperty(name);
                }
                if (!PropertyMap.IsPropertyTypeVariableStyle(name))
                {
                    throw new InvalidPropertyType(name, typeof(Melviren.SceneGraphChart.Components.VariableStyle));
                }
                
                // Reached only after both checks pass, so the typed setter is never called on an
                // unknown or differently typed property.
                PropertyMap.SetPropertyVariableStyle(name, value);
            }
        }
#endregion
#region ColorMapMethods
        public Melviren.SceneGraphChart.Properties.PropertyName ColorMapName 
        {
            get
            {    
                return new Melviren.SceneGraphChart.Properties.PropertyName(GetQualifiedPropertyName("colorMap"));
            }
        }
        public void ColorMapReset()
        {
            PropertyMap.ResetProperty(GetQualifiedPropertyName("colorMap"));
        }
        public bool ColorMapIsDefined
        {
            get
            {
                bool isDefined;
                PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("colorMap"), out isDefined);
                return isDefined;
                
            }
        }
        public void ColorMapForceModified()
        {
            PropertyMap.TouchProperty(GetQualifiedPropertyName("colorMap"));
            
        }
        /// <summary>
        /// There is no setter: callers change color map settings through the returned wrapper. The
        /// first read builds it and every later read returns that same instance, so all callers
        /// share one wrapper object.
        /// </summary>
        public Melviren.SceneGraphChart.Properties.ColorMap ColorMap
        {
            get
            {
                if (_ColorMap == null) {
                    // The wrapper gets the node's property map and the bare key "colorMap" as its
                    // base name, not the value GetQualifiedPropertyName would return.
                    _ColorMap = new Melviren.SceneGraphChart.Properties.ColorMap(PropertyMap, "colorMap");
                }
                return _ColorMap;
            }
            
        }
#endregion
#region LineMethods
        public Melviren.SceneGraphChart.Properties.PropertyName LineName 
        {
            get
            {    
                return new Melviren.SceneGraphChart.Properties.PropertyName(GetQualifiedPropertyName("line"));
            }
        }
        /// <summary>
        /// Resets the line group as one entry under its qualified name, not member by member.
        /// </summary>
        public void LineReset()
        {
            PropertyMap.ResetProperty(GetQualifiedPropertyName("line"));
        }
        public bool LineIsDefined
        {
            get
            {
                bool isDefined;
                PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("line"), out isDefined);
                return isDefined;
                
            }
        }
        public void LineForceModified()
        {
            PropertyMap.TouchProperty(GetQualifiedPropertyName("line"));
            
        }
        /// <summary>
        /// Same lazy pattern as ColorMap: built on first read with the base name "line", then
        /// reused.
        /// </summary>
        public Melviren.SceneGraphChart.Properties.LineStyle Line
        {
            get
            {
                if (_Line == null) {
                    // Captures PropertyMap as it is at first access; the cached wrapper keeps that
                    // reference for the life of this node object.
                    _Line = new Melviren.SceneGraphChart.Properties.LineStyle(PropertyMap, "line");
                }
                return _Line;
            }
            
        }
#endregion
#region FillMethods
        public Melviren.SceneGraphChart.Properties.PropertyName FillName 
        {
            get
            {    
                return new Melviren.SceneGraphChart.Properties.PropertyName(GetQualifiedPropertyName("fill"));
            }
        }
        public void FillReset()
        {
            PropertyMap.ResetProperty(GetQualifiedPropertyName("fill"));
        }
        /// <summary>
        /// Reports on the fill group as a whole through the qualified "fill" name.
        /// </summary>
        public bool FillIsDefined
        {
            get
            {
                bool isDefined;
                PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("fill"), out isDefined);
                return isDefined;
                
            }
        }
        public void FillForceModified()
        {
            PropertyMap.TouchProperty(GetQualifiedPropertyName("fill"));
            
        }
        /// <summary>
        /// Lazily built FillStyle over the shared property map with base name "fill", then returned
        /// as the same instance on every later read.
        /// </summary>
        public Melviren.SceneGraphChart.Properties.FillStyle Fill
        {
            get
            {
                if (_Fill == null) {
                    _Fill = new Melviren.SceneGraphChart.Properties.FillStyle(PropertyMap, "fill");
                }
                return _Fill;
            }
            
        }
#endregion
#region BarMethods
        public Melviren.SceneGraphChart.Properties.PropertyName BarName 
        {
            get
            {    
                return new Melviren.SceneGraphChart.Properties.PropertyName(GetQualifiedPropertyName("bar"));
            }
        }
        public void BarReset()
        {
            PropertyMap.ResetProperty(GetQualifiedPropertyName("bar"));
        }
        public bool BarIsDefined
        {
            get
            {
                bool isDefined;
                PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("bar"), out isDefined);
                return isDefined;
                
            }
        }
        public void BarForceModified()
        {
            PropertyMap.TouchProperty(GetQualifiedPropertyName("bar"));
            
        }
        /// <summary>
        /// Lazily built BarStyle with base name "bar"; the instance is cached in _Bar after the
        /// first read.
        /// </summary>
        public Melviren.SceneGraphChart.Properties.BarStyle Bar
        {
            get
            {
                if (_Bar == null) {
                    _Bar = new Melviren.SceneGraphChart.Properties.BarStyle(PropertyMap, "bar");
                }
                return _Bar;
            }
            
        }
#endregion
#region SymbolMethods
        public Melviren.SceneGraphChart.Properties.PropertyName SymbolName 
        {
            get
            {    
                return new Melviren.SceneGraphChart.Properties.PropertyName(GetQualifiedPropertyName("symbol"));
            }
        }
        public void SymbolReset()
        {
            PropertyMap.ResetProperty(GetQualifiedPropertyName("symbol"));
        }
        public bool SymbolIsDefined
        {
            get
            {
                bool isDefined;
                PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("symbol"), out isDefined);
                return isDefined;
                
            }
        }
        /// <summary>
        /// Touches the symbol group under its qualified name, leaving its stored values as they
        /// are.
        /// </summary>
        public void SymbolForceModified()
        {
            PropertyMap.TouchProperty(GetQualifiedPropertyName("symbol"));
            
        }
        /// <summary>
        /// Lazily built SymbolStyle with base name "symbol"; repeat reads return the cached object.
        /// </summary>
        public Melviren.SceneGraphChart.Properties.SymbolStyle Symbol
        {
            get
            {
                if (_Symbol == null) {
                    _Symbol = new Melviren.SceneGraphChart.Properties.SymbolStyle(PropertyMap, "symbol");
                }
                return _Symbol;
            }
            
        }
#endregion
#region TextMethods
        public Melviren.SceneGraphChart.Properties.PropertyName TextName 
        {
            get
            {    
                return new Melviren.SceneGraphChart.Properties.PropertyName(GetQualifiedPropertyName("text"));
            }
        }
        public void TextReset()
        {
            PropertyMap.ResetProperty(GetQualifiedPropertyName("text"));
        }
        public bool TextIsDefined
        {
            get
            {
                bool isDefined;
                PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("text"), out isDefined);
                return isDefined;
                
            }
        }
        public void TextForceModified()
        {
            PropertyMap.TouchProperty(GetQualifiedPropertyName("text"));
            
        }
        /// <summary>
        /// Lazily built TextStyle with base name "text", following the same cache-on-first-read
        /// pattern as the other five groups.
        /// </summary>
        public Melviren.SceneGraphChart.Properties.TextStyle Text
        {
            get
            {
                if (_Text == null) {
                    _Text = new Melviren.SceneGraphChart.Properties.TextStyle(PropertyMap, "text");
                }
                return _Text;
            }
            
        }
#endregion
    }
}
