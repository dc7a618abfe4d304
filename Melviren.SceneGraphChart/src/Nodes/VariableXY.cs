/*
 * Exposes an XY plot node with three typed values stored in the node's property map (relative
 * order as uint, pickable as bool, axes as AxisPair) and three single-slot references to other
 * nodes: a VariableRenderStyle and the x and y VariableData. Value accessors read and write the
 * map only after checking that the qualified name exists and has the expected type. Reference
 * accessors go through the base node's reference lists, returning the first attached node or null,
 * and clearing the slot when given null. Each value property also has Name, Reset, IsDefined and
 * ForceModified members that forward to the map, and the object keeps no fields of its own.
 */
using System;
using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Properties;
using Melviren.SceneGraphChart.Attributes;
namespace Melviren.SceneGraphChart.Nodes
{
    /// <summary>
    /// Properties, references and the Branch declaration appear in mixed order here; the literals
    /// "relativeOrder", "pickable", "axes", "style", "xData" and "yData" are the keys the accessors
    /// below use.
    /// </summary>
    [Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(uint), "relativeOrder")]
    [Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(bool), "pickable")]
    [Melviren.SceneGraphChart.Attributes.SceneNodeReference(typeof(Melviren.SceneGraphChart.Nodes.VariableData), Melviren.SceneGraphChart.Attributes.NodeReferenceType.Ref, "yData")]
    [Melviren.SceneGraphChart.Attributes.SceneNodeReference(typeof(Melviren.SceneGraphChart.Nodes.VariableRenderStyle), Melviren.SceneGraphChart.Attributes.NodeReferenceType.Ref, "style")]
    [Melviren.SceneGraphChart.Attributes.SceneNodeDecl(Melviren.SceneGraphChart.Attributes.BranchOrLeaf.Branch)]
    [Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(Melviren.SceneGraphChart.Components.AxisPair), "axes")]
    [Melviren.SceneGraphChart.Attributes.SceneNodeReference(typeof(Melviren.SceneGraphChart.Nodes.VariableData), Melviren.SceneGraphChart.Attributes.NodeReferenceType.Ref, "xData")]
    public class VariableXY : Melviren.SceneGraphChart.Nodes.Node
    {
        /// <summary>
        /// Internal construction only; the model node goes to Node, which provides the property map
        /// and the reference lists.
        /// </summary>
        internal VariableXY(Melviren.SceneGraphChart.Components.INode p_modelNode) : base (p_modelNode)
        {
        }
#region RelativeOrderMethods
        public Melviren.SceneGraphChart.Properties.PropertyName RelativeOrderName 
        {
            get
            {    
                // Built fresh on every read from the qualified name, so two reads give two
                // distinct PropertyName objects.
                return new Melviren.SceneGraphChart.Properties.PropertyName(GetQualifiedPropertyName("relativeOrder"));
            }
        }
        public void RelativeOrderReset()
        {
            PropertyMap.ResetProperty(GetQualifiedPropertyName("relativeOrder"));
        }
        public bool RelativeOrderIsDefined
        {
            get
            {
                bool isDefined;
                PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("relativeOrder"), out isDefined);
                // The flag is taken from the out parameter the map fills in and is returned as is.
                return isDefined;
                
            }
        }
        public void RelativeOrderForceModified()
        {
            PropertyMap.TouchProperty(GetQualifiedPropertyName("relativeOrder"));
            
        }
        /// <summary>
        /// Stored as a uint, so any value from 0 to uint.MaxValue is accepted; this accessor
        /// applies no further range check.
        /// </summary>
        public uint RelativeOrder
        {
            get
            {
                string name= GetQualifiedPropertyName("relativeOrder");
                if (!PropertyMap.IsProperty(name))
                {
                    // Written to the console before the exception so the offending qualified name
                    // is visible even when UnknownProperty is caught upstream.
                    Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new UnknownProperty(name);
                }
                // A property named relativeOrder that holds some other type fails here with
                // InvalidPropertyType, which carries typeof(uint) as the expected type.
                if (!PropertyMap.IsPropertyTypeUint(name))
                {
                    throw new InvalidPropertyType(name, typeof(uint));
                }

                uint value;
                PropertyMap.GetPropertyUint(name, out value);
                return value;
            }
            set
            {
                string name = GetQualifiedPropertyName("relativeOrder");
                if (!PropertyMap.IsProperty(name))
                {
                    Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new UnknownProperty(name);
                }
                if (!PropertyMap.IsPropertyTypeUint(name))
                {
                    throw new InvalidPropertyType(name, typeof(uint));
                }
                
                // Reached only after the existence and type guards pass, mirroring the getter.
                PropertyMap.SetPropertyUint(name, value);
            }
        }
#endregion
#region PickableMethods
        public Melviren.SceneGraphChart.Properties.PropertyName PickableName 
        {
            get
            {    
                return new Melviren.SceneGraphChart.Properties.PropertyName(GetQualifiedPropertyName("pickable"));
            }
        }
        public void PickableReset()
        {
            PropertyMap.ResetProperty(GetQualifiedPropertyName("pickable"));
        }
        public bool PickableIsDefined
        {
            get
            {
                bool isDefined;
                PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("pickable"), out isDefined);
                return isDefined;
                
            }
        }
        public void PickableForceModified()
        {
            // Marks pickable as touched through the map without changing its stored bool.
            PropertyMap.TouchProperty(GetQualifiedPropertyName("pickable"));
            
        }
        /// <summary>
        /// Same guard sequence as RelativeOrder, checked against bool: a missing name throws
        /// UnknownProperty, and a wrong type throws InvalidPropertyType.
        /// </summary>
        public bool Pickable
        {
            get
            {
                string name= GetQualifiedPropertyName("pickable");
                if (!PropertyMap.IsProperty(name))
                {
                    Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new UnknownProperty(name);
                }
                if (!PropertyMap.IsPropertyTypeBool(name))
                {
                    throw new InvalidPropertyType(name, typeof(bool));
                }

                bool value;
                PropertyMap.GetPropertyBool(name, out value);
                return value;
            }
            set
            {
                string name = GetQualifiedPropertyName("pickable");
                if (!PropertyMap.IsProperty(name))
                {
                    Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new UnknownProperty(name);
                }
                if (!PropertyMap.IsPropertyTypeBool(name))
                {
                    throw new InvalidPropertyType(name, typeof(bool));
                }
                
                PropertyMap.SetPropertyBool(name, value);
            }
        }
#endregion
#region AxesMethods
        public Melviren.SceneGraphChart.Properties.PropertyName AxesName 
        {
            get
            {    
                return new Melviren.SceneGraphChart.Properties.PropertyName(GetQualifiedPropertyName("axes"));
            }
        }
        public void AxesReset()
        {
            // Resets the axes entry through the map using the qualified "axes" name.
            PropertyMap.ResetProperty(GetQualifiedPropertyName("axes"));
        }
        public bool AxesIsDefined
        {
            get
            {
                bool isDefined;
                PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("axes"), out isDefined);
                return isDefined;
                
            }
        }
        public void AxesForceModified()
        {
            PropertyMap.TouchProperty(GetQualifiedPropertyName("axes"));
            
        }
        /// <summary>
        /// Reads and writes an AxisPair value; the existence check always runs before the type
        /// check, so an unknown name never reports a type error.
        /// </summary>
        public Melviren.SceneGraphChart.Components.AxisPair Axes
        {
            get
            {
                string name= GetQualifiedPropertyName("axes");
                if (!PropertyMap.IsProperty(name))
                {
                    Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new UnknownProperty(name);
                }
                if (!PropertyMap.IsPropertyTypeAxisPair(name))
                {
                    throw new InvalidPropertyType(name, typeof(Melviren.SceneGraphChart.Components.AxisPair));
                }

                Melviren.SceneGraphChart.Components.AxisPair value;
                PropertyMap.GetPropertyAxisPair(name, out value);
                return value;
            }
            set
            {
                string name = GetQualifiedPropertyName("axes");
                if (!PropertyMap.IsProperty(name))
                {
                    Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new UnknownProperty(name);
                }
                if (!PropertyMap.IsPropertyTypeAxisPair(name))
                {
                    throw new InvalidPropertyType(name, typeof(Melviren.SceneGraphChart.Components.AxisPair));
                }
                
                PropertyMap.SetPropertyAxisPair(name, value);
            }
        }
#endregion
#region StyleMethods
        /// <summary>
        /// The getter returns from inside the loop on the first item, so if the "style" list holds
        /// several nodes only the first in enumeration order is seen; an empty list yields null.
        /// </summary>
        public Melviren.SceneGraphChart.Nodes.VariableRenderStyle Style
        {
            get
            {
                foreach(Melviren.SceneGraphChart.Nodes.VariableRenderStyle refNode in GetRefItems<Melviren.SceneGraphChart.Nodes.VariableRenderStyle>("style"))
                {
                    return refNode;
                }
                return null;
            }
            set
            {
                // Null is treated as a request to clear the reference rather than to attach a null
                // node.
                if (value == null)
                {
                    ClearFromRef("style");
                    
                }
                else
                {
                    // Whether attaching replaces a node that is already attached is decided by
                    // AttachToRef in the base class.
                    AttachToRef("style", value);
                }
            }
        }
#endregion
#region XDataMethods
        /// <summary>
        /// Same single-slot pattern as Style, using the "xData" reference list typed as
        /// VariableData.
        /// </summary>
        public Melviren.SceneGraphChart.Nodes.VariableData XData
        {
            get
            {
                foreach(Melviren.SceneGraphChart.Nodes.VariableData refNode in GetRefItems<Melviren.SceneGraphChart.Nodes.VariableData>("xData"))
                {
                    return refNode;
                }
                return null;
            }
            set
            {
                if (value == null)
                {
                    // Assigning null empties the xData slot through ClearFromRef.
                    ClearFromRef("xData");
                    
                }
                else
                {
                    AttachToRef("xData", value);
                }
            }
        }
#endregion
#region YDataMethods
        /// <summary>
        /// Same single-slot pattern for the "yData" reference; the getter returns null when nothing
        /// is attached.
        /// </summary>
        public Melviren.SceneGraphChart.Nodes.VariableData YData
        {
            get
            {
                foreach(Melviren.SceneGraphChart.Nodes.VariableData refNode in GetRefItems<Melviren.SceneGraphChart.Nodes.VariableData>("yData"))
                {
                    return refNode;
                }
                return null;
            }
            set
            {
                if (value == null)
                {
                    ClearFromRef("yData");
                    
                }
                else
                {
                    // A non-null VariableData is attached under "yData", kept apart from the
                    // "xData" slot even if the same node is used for both.
                    AttachToRef("yData", value);
                }
            }
        }
#endregion
    }
}
