/*
 * Wraps an XY chart node with two composite style groups (text and crosshairs), four single axis
 * slots for the chart's sides, and two reference lists for variables and marker bars. The
 * composite style objects and the reference lists are created on first access and cached in
 * fields, while the axis slots and the Reset, IsDefined and ForceModified members go to the node
 * on every call. The cached style objects are handed the same property map these members use, so
 * they work on the same stored values.
 */
namespace Melviren.SceneGraphChart.Nodes
{
    using Melviren.SceneGraphChart.Attributes;
    using Melviren.SceneGraphChart.Properties;
    using System.Diagnostics;

    /// <summary>
    /// text and crosshairs are composite properties, variables and markerBars are RefList
    /// references that hold many nodes, and the four axis names are Ref slots that hold one each;
    /// the literals below must match these names.
    /// </summary>
    [SceneNodeDecl(BranchOrLeaf.Branch)]
    [SceneNodeReference(typeof(VariableXY), NodeReferenceType.RefList, "variables")]
    [SceneNodeReference(typeof(MarkerBar), NodeReferenceType.RefList, "markerBars")]
    [SceneNodeCompositeProperty(typeof(TextStyle), "text")]
    [SceneNodeCompositeProperty(typeof(LineStyle), "crosshairs")]
    [SceneNodeReference(typeof(AxisBase), NodeReferenceType.Ref, "axisLeft")]
    [SceneNodeReference(typeof(AxisBase), NodeReferenceType.Ref, "axisRight")]
    [SceneNodeReference(typeof(AxisBase), NodeReferenceType.Ref, "axisBottom")]
    [SceneNodeReference(typeof(AxisBase), NodeReferenceType.Ref, "axisTop")]
    public class ChartXY : Node
    {
        /// <summary>
        /// Cached TextStyle, null until Text is first read; nothing in this class resets it
        /// afterwards.
        /// </summary>
        private TextStyle _Text;
        private LineStyle _Crosshairs;
        /// <summary>
        /// DebuggerBrowsable Never hides these lazily filled fields from the debugger's variable
        /// view; the Variables and MarkerBars properties show the lists instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NodeReferenceList<VariableXY, Node> _refVariables;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NodeReferenceList<MarkerBar, Node> _refMarkerBars;

        internal ChartXY(Melviren.SceneGraphChart.Components.INode p_modelNode) : base(p_modelNode)
        {
        }

        public PropertyName TextName
        {
            get
            {
                return new PropertyName(base.GetQualifiedPropertyName("text"));
            }
        }

        /// <summary>
        /// Resets the whole composite text key at once; the cached _Text object is not replaced by
        /// this call.
        /// </summary>
        public void TextReset()
        {
            base.PropertyMap.ResetProperty(base.GetQualifiedPropertyName("text"));
        }

        public bool TextIsDefined
        {
            get
            {
                bool bDefined;
                base.PropertyMap.IsPropertyDefined(base.GetQualifiedPropertyName("text"), out bDefined);
                return bDefined;
            }
        }

        public void TextForceModified()
        {
            base.PropertyMap.TouchProperty(base.GetQualifiedPropertyName("text"));
        }

        /// <summary>
        /// No setter, so the text style cannot be swapped as a whole; the constructor gets the
        /// unqualified key text, while TextReset and the other members qualify it first.
        /// </summary>
        public Melviren.SceneGraphChart.Properties.TextStyle Text
        {
            get
            {
                if (this._Text == null)
                {
                    this._Text = new Melviren.SceneGraphChart.Properties.TextStyle(base.PropertyMap, "text");
                }
                return this._Text;
            }
        }

        public PropertyName CrosshairsName
        {
            get
            {
                return new PropertyName(base.GetQualifiedPropertyName("crosshairs"));
            }
        }

        public void CrosshairsReset()
        {
            base.PropertyMap.ResetProperty(base.GetQualifiedPropertyName("crosshairs"));
        }

        public bool CrosshairsIsDefined
        {
            get
            {
                bool bDefined;
                base.PropertyMap.IsPropertyDefined(base.GetQualifiedPropertyName("crosshairs"), out bDefined);
                return bDefined;
            }
        }

        public void CrosshairsForceModified()
        {
            base.PropertyMap.TouchProperty(base.GetQualifiedPropertyName("crosshairs"));
        }

        /// <summary>
        /// Built the same way as Text, with the unqualified key crosshairs, and cached in
        /// _Crosshairs.
        /// </summary>
        public Melviren.SceneGraphChart.Properties.LineStyle Crosshairs
        {
            get
            {
                if (this._Crosshairs == null)
                {
                    this._Crosshairs = new Melviren.SceneGraphChart.Properties.LineStyle(base.PropertyMap, "crosshairs");
                }
                return this._Crosshairs;
            }
        }

        /// <summary>
        /// Each side's axis is a separate Ref slot; the getter returns the first item or null, and
        /// assigning null clears the slot through ClearFromRef.
        /// </summary>
        public AxisBase AxisLeft
        {
            get
            {
                foreach (AxisBase item in this.GetRefItems<AxisBase>("axisLeft"))
                {
                    return item;
                }
                return null;
            }
            set
            {
                if (value == null)
                {
                    this.ClearFromRef("axisLeft");
                }
                else
                {
                    this.AttachToRef("axisLeft", value);
                }
            }
        }

        /// <summary>
        /// Same as AxisLeft, over the right-side slot.
        /// </summary>
        public AxisBase AxisRight
        {
            get
            {
                foreach (AxisBase item in this.GetRefItems<AxisBase>("axisRight"))
                {
                    return item;
                }
                return null;
            }
            set
            {
                if (value == null)
                {
                    this.ClearFromRef("axisRight");
                }
                else
                {
                    this.AttachToRef("axisRight", value);
                }
            }
        }

        /// <summary>
        /// Same as AxisLeft, over the bottom slot.
        /// </summary>
        public AxisBase AxisBottom
        {
            get
            {
                foreach (AxisBase item in this.GetRefItems<AxisBase>("axisBottom"))
                {
                    return item;
                }
                return null;
            }
            set
            {
                if (value == null)
                {
                    this.ClearFromRef("axisBottom");
                }
                else
                {
                    this.AttachToRef("axisBottom", value);
                }
            }
        }

        /// <summary>
        /// Same as AxisLeft, over the top slot.
        /// </summary>
        public AxisBase AxisTop
        {
            get
            {
                foreach (AxisBase item in this.GetRefItems<AxisBase>("axisTop"))
                {
                    return item;
                }
                return null;
            }
            set
            {
                if (value == null)
                {
                    this.ClearFromRef("axisTop");
                }
                else
                {
                    this.AttachToRef("axisTop", value);
                }
            }
        }

        /// <summary>
        /// Created on first access with the list name and this node, then cached, so repeated reads
        /// return the same NodeReferenceList instance.
        /// </summary>
        public NodeReferenceList<VariableXY, Node> Variables
        {
            get
            {
                if (this._refVariables == null)
                {
                    this._refVariables = new NodeReferenceList<VariableXY, Node>("variables", this);
                }
                return this._refVariables;
            }
        }

        /// <summary>
        /// Created and cached like Variables, over the markerBars reference list.
        /// </summary>
        public NodeReferenceList<MarkerBar, Node> MarkerBars
        {
            get
            {
                if (this._refMarkerBars == null)
                {
                    this._refMarkerBars = new NodeReferenceList<MarkerBar, Node>("markerBars", this);
                }
                return this._refMarkerBars;
            }
        }
    }
}
