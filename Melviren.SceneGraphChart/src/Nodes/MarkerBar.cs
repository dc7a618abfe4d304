/*
 * Wraps a marker bar node holding one numeric value with a quantity name and unit, a line style,
 * and a reference to a continuous axis. The value crosses to the property map as a QuantityDouble
 * struct whose unit and quantity fields are BSTR pointers, so both accessors convert between
 * managed strings and BSTRs and free each BSTR they receive or allocate. The line style object is
 * created on first use and cached, while the axis slot is read and written on each access.
 */
namespace Melviren.SceneGraphChart.Nodes
{
    using Melviren.SceneGraphChart.Attributes;
    using Melviren.SceneGraphChart.Properties;
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The axis reference is typed AxisContinuous here, narrower than the AxisBase slots used by
    /// legend entries and chart sides.
    /// </summary>
    [SceneNodeDecl(BranchOrLeaf.Branch)]
    [SceneNodeReference(typeof(AxisContinuous), NodeReferenceType.Ref, "axis")]
    [SceneNodeProperty(typeof(Melviren.SceneGraphChart.Properties.Quantity<double>), "markerValue")]
    [SceneNodeCompositeProperty(typeof(LineStyle), "line")]
    public class MarkerBar : Node
    {
        private LineStyle _Line;

        internal MarkerBar(Melviren.SceneGraphChart.Components.INode p_modelNode) : base(p_modelNode)
        {
        }

        public PropertyName MarkerValueName
        {
            get
            {
                return new PropertyName(base.GetQualifiedPropertyName("markerValue"));
            }
        }

        public void MarkerValueReset()
        {
            base.PropertyMap.ResetProperty(base.GetQualifiedPropertyName("markerValue"));
        }

        public bool MarkerValueIsDefined
        {
            get
            {
                bool bDefined;
                base.PropertyMap.IsPropertyDefined(base.GetQualifiedPropertyName("markerValue"), out bDefined);
                return bDefined;
            }
        }

        public void MarkerValueForceModified()
        {
            base.PropertyMap.TouchProperty(base.GetQualifiedPropertyName("markerValue"));
        }

        public Melviren.SceneGraphChart.Properties.Quantity<double> MarkerValue
        {
            get
            {
                string propertyName = base.GetQualifiedPropertyName("markerValue");
                if (!base.PropertyMap.IsProperty(propertyName))
                {
                    Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Node.UnknownProperty(propertyName);
                }
                if (!base.PropertyMap.IsPropertyTypeQuantityDouble(propertyName))
                {
                    throw new Node.InvalidPropertyType(propertyName, typeof(Melviren.SceneGraphChart.Properties.Quantity<double>));
                }
                // The out struct carries two BSTRs that this getter takes over: each is copied to
                // a managed string first and freed right after, since freeing before
                // PtrToStringBSTR would read released memory.
                Melviren.SceneGraphChart.Components.QuantityDouble Value;
                base.PropertyMap.GetPropertyQuantityDouble(propertyName, out Value);
                string Unit = Marshal.PtrToStringBSTR(Value.unit);
                Marshal.FreeBSTR(Value.unit);
                string QuantityName = Marshal.PtrToStringBSTR(Value.quantity);
                Marshal.FreeBSTR(Value.quantity);
                double Value_value = Value.value;
                // Constructor arguments go in as value, quantity name, then unit.
                return new Melviren.SceneGraphChart.Properties.Quantity<double>(Value_value, QuantityName, Unit);
            }
            set
            {
                string propertyName = base.GetQualifiedPropertyName("markerValue");
                if (!base.PropertyMap.IsProperty(propertyName))
                {
                    Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Node.UnknownProperty(propertyName);
                }
                if (!base.PropertyMap.IsPropertyTypeQuantityDouble(propertyName))
                {
                    throw new Node.InvalidPropertyType(propertyName, typeof(Melviren.SceneGraphChart.Properties.Quantity<double>));
                }
                // Both BSTRs are allocated here and owned by this setter; they are freed right
                // after SetPropertyQuantityDouble returns, so the property map must copy the
                // strings during that call.
                Melviren.SceneGraphChart.Components.QuantityDouble Value = new Melviren.SceneGraphChart.Components.QuantityDouble();
                Value.value = value.Value;
                Value.unit = Marshal.StringToBSTR(value.Unit);
                Value.quantity = Marshal.StringToBSTR(value.QuantityName);
                base.PropertyMap.SetPropertyQuantityDouble(propertyName, Value);
                // Freed after the call, not before, because the struct holds the raw pointers
                // until SetPropertyQuantityDouble has used them.
                Marshal.FreeBSTR(Value.unit);
                Marshal.FreeBSTR(Value.quantity);
            }
        }

        public PropertyName LineName
        {
            get
            {
                return new PropertyName(base.GetQualifiedPropertyName("line"));
            }
        }

        public void LineReset()
        {
            base.PropertyMap.ResetProperty(base.GetQualifiedPropertyName("line"));
        }

        public bool LineIsDefined
        {
            get
            {
                bool bDefined;
                base.PropertyMap.IsPropertyDefined(base.GetQualifiedPropertyName("line"), out bDefined);
                return bDefined;
            }
        }

        public void LineForceModified()
        {
            base.PropertyMap.TouchProperty(base.GetQualifiedPropertyName("line"));
        }

        /// <summary>
        /// Built on first read over the unqualified key line and cached in _Line; there is no
        /// setter, so the line style is changed only through that object.
        /// </summary>
        public Melviren.SceneGraphChart.Properties.LineStyle Line
        {
            get
            {
                if (this._Line == null)
                {
                    this._Line = new Melviren.SceneGraphChart.Properties.LineStyle(base.PropertyMap, "line");
                }
                return this._Line;
            }
        }

        /// <summary>
        /// First-or-null read of the single axis slot; assigning null clears it through
        /// ClearFromRef.
        /// </summary>
        public AxisContinuous Axis
        {
            get
            {
                foreach (AxisContinuous item in this.GetRefItems<AxisContinuous>("axis"))
                {
                    return item;
                }
                return null;
            }
            set
            {
                if (value == null)
                {
                    this.ClearFromRef("axis");
                }
                else
                {
                    this.AttachToRef("axis", value);
                }
            }
        }
    }
}
