/*
 * Builds a developer dialog with two grids. The first shows a scene-node tree in three columns:
 * node or property name, a Defined checkbox, and the value. The second lists messages, and
 * property values can be edited in place. Load clears all state, then Process walks the nodes
 * recursively; for each node a Reflector calls back into the Do* methods, which add rows under
 * whichever group is on top of the _parent or _propertyGroups stack. Each property row gets a
 * PropertyProxy stored under a node-id/property-name key, and that key is placed in the cell's
 * Tag. Cell edits look the key up to convert text and set the property, and modification events
 * look it up to refresh the shown value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Melmedex.Utilities;

using Melviren.SceneGraphChart.Nodes;
using Melviren.SceneGraphChart.Properties;
using Melviren.SceneGraphChart.View;
using Melviren.SceneGraphChart.Components;

using Melmedex.UI.Toolkit;
using Melmedex.UI.Toolkit.Drawing;
using Color = Melmedex.Utilities.Color;
using Vector2 = Melviren.SceneGraphChart.Properties.Vector2;
using Vector3 = Melviren.SceneGraphChart.Properties.Vector3;
using Vector4 = Melviren.SceneGraphChart.Properties.Vector4;
using Quaternion = Melviren.SceneGraphChart.Properties.Quaternion;
using RelativeViewport = Melviren.SceneGraphChart.Properties.RelativeViewport;
using QuantityUnit = Melviren.SceneGraphChart.Properties.QuantityUnit;
using Size = Melmedex.UI.Toolkit.Drawing.Size;

namespace Melviren.SceneGraphChart.Testing
{
    /// <summary>
    /// Acts as the Reflector's visitor through the IInspector&lt;Node&gt; callbacks, and as an
    /// event observer that receives modification events only while the dialog is open.
    /// </summary>
    internal class SceneNodeTree : IInspector<Node>, Melmedex.Core.Events.IEventObserver
    {
        /// <summary>
        /// Fixed widths of the node and Defined columns; Load sets the value column to fill the
        /// remaining space.
        /// </summary>
        const int CellWidth = 300;
        const int DefinedWidth = 75;

        /// <summary>
        /// Column indices used for every cell of _tree; NodeColumn is also reused as the only
        /// column of _messages.
        /// </summary>
        const int NodeColumn = 0;
        const int PropertyDefinedColumn = 1;
        const int PropertyColumn = 2;

        /// <summary>
        /// Null while no dialog is shown; LoadInDialog builds one only when this is null, and
        /// BeforeClose sets it back to null.
        /// </summary>
        Dialog                                                      _dialog;
        readonly Color                                              ChildColor = Palette.LightBlue;
        readonly Color                                              ReferenceColor = Palette.LightCyan;
        readonly Color                                              PropertyColor = Palette.LightYellow;
        readonly Color                                              DisabledColor = Palette.LightGray;
        readonly Color                                              ErrorColor = Palette.Salmon;
        /// <summary>
        /// Only Full mode adds property rows, accepts edits, shows node names and expands
        /// referenced nodes.
        /// </summary>
        SceneGraphView.DeveloperWindowMode                          _mode;
        GridView                                                    _tree = new GridView();
        HSplitContainer                                             _splitter = new HSplitContainer();
        GridView                                                    _messages = new GridView();
        /// <summary>
        /// Holds the reflector only while Process is inspecting a node, so DoReference and
        /// DoReferenceList can inspect referenced nodes with it; null otherwise.
        /// </summary>
        Reflector<Node>                                             _reflector;
        /// <summary>
        /// One entry per node currently being visited; the top is false if that node or any node
        /// above it is disabled.
        /// </summary>
        Stack<bool>                                                 _isEnabled = new Stack<bool>();
        /// <summary>
        /// Top is the group that node, reference and reference-list rows are added to; pushed per
        /// node in Process and around each nested inspection.
        /// </summary>
        Stack<GridViewGroup>                                        _parent = new Stack<GridViewGroup>();
        /// <summary>
        /// Top is the current node's "properties" group or the innermost composite group inside it;
        /// property rows are added to the top.
        /// </summary>
        Stack<GridViewGroup>                                        _propertyGroups = new Stack<GridViewGroup>();
        /// <summary>
        /// Set by each DoBegin; its id keys the proxies created by DoProperty.
        /// </summary>
        Node                                                        _currentlyProcessingNode;
        /// <summary>
        /// Names of open composite properties, innermost on top, used to build dotted property
        /// names.
        /// </summary>
        Stack<string>                                               _compositePropertyNameStack = new Stack<string>();
        /// <summary>
        /// Receives the edited cell text, converts it to the property's type and calls the property
        /// setter.
        /// </summary>
        private delegate void                                       ConvertAndSetValue(string value);

        /// <summary>
        /// A list per key because the same node property can appear on several rows, for example
        /// when a node is reached both as a child and through a reference; each proxy remembers its
        /// own row.
        /// </summary>
        readonly Dictionary<PropertyProxy.Key, List<PropertyProxy>> _propertySetters = new Dictionary<PropertyProxy.Key, List<PropertyProxy>>();

        /// <summary>
        /// Binds one grid row to the reflector's delegates for one property, so edits and events
        /// can read, set, reset and test that property.
        /// </summary>
        private struct PropertyProxy
        {
            public PropertyProxy(int rowIndex, ConvertAndSetValue setter, IInspector<Node>.GetPropertyValue getter, IInspector<Node>.ResetPropertyValue resetter, IInspector<Node>.IsPropertyDefined isdefined)
            {
                this.RowIndex = rowIndex;
                this.Set = setter;
                this.Get = getter;
                this.Reset = resetter;
                this.IsDefined = isdefined;
            }
            public int                          RowIndex;
            public ConvertAndSetValue           Set;
            public IInspector<Node>.GetPropertyValue    Get;
            public IInspector<Node>.ResetPropertyValue  Reset;
            public IInspector<Node>.IsPropertyDefined   IsDefined;
            /// <summary>
            /// Dictionary key of a node's unique id and a property name; two keys are equal only
            /// when both parts are equal.
            /// </summary>
            public struct Key
            {
                public Key(ulong nodeId, PropertyName name)
                    : this()
                {
                    NodeId = nodeId;
                    Property = name;
                }
                public ulong        NodeId { get; private set; }
                public PropertyName Property { get; private set; }
                public override int GetHashCode()
                {
                    // XOR of both hashes; equal keys always yield equal hashes, as Dictionary
                    // lookups require.
                    return NodeId.GetHashCode() ^ Property.GetHashCode();
                }
                public override bool Equals(object obj)
                {
                    // Null or any non-Key object is never equal; a boxed Key is compared field by
                    // field.
                    if (object.ReferenceEquals(obj, null)) return false;
                    if (!(obj is Key)) return false;
                    Key _o;
                    return ((_o = (Key)obj).NodeId == NodeId && _o.Property == Property);
                }
                public override string ToString()
                {
                    // The node id, then "->", then the property name's string form; used only in
                    // messages.
                    return NodeId.ToString() + "->" + Property.ToString();
                }
            }
        }

        /// <summary>
        /// The edit handler is attached once here; Load only clears _tree, so the handler survives
        /// reloads until BeforeClose replaces the grid.
        /// </summary>
        internal SceneNodeTree()
        {
            _tree.AfterCellEdit += _tree_AfterCellEdit;
        }

        /// <summary>
        /// Creates and shows the dialog only on the first Load after construction or after a close;
        /// later Loads refresh the grids inside the already open dialog. Subscribing with a
        /// ModificationEventFilter is what makes Receive run.
        /// </summary>
        private void LoadInDialog()
        {
            if (_dialog == null)
            {
                // The tree goes in the first panel and the message grid in the second.
                _splitter.SplitPercent = 0.8f;
                _splitter.SetPanel1(_tree, true);
                _splitter.SetPanel2(_messages, true);

                _dialog = new Dialog();
                _dialog.Text = "Developer Tool: Scene";
                _dialog.SetControl(_splitter);
                _dialog.Size = new Size(700, 600);
                _dialog.Style = DialogStyle.Modal | DialogStyle.Sizable | DialogStyle.Close;
                _dialog.StartLocation = Dialog.DialogStartLocation.Left;
                _dialog.BeforeClose += _dialog_BeforeClose;
                _dialog.Show(Melmedex.UI.UIManager.Instance.MainWindow.Window);

                Melmedex.UI.UIManager.Instance.EventManager.Subscribe(this, new ModificationEventFilter());
            }
        }

        /// <summary>
        /// Unsubscribing stops Receive from writing to grids that belong to a closed dialog, and
        /// clearing _dialog makes the next Load build a new one. The replacement tree needs the
        /// edit handler attached again, as the constructor did for the first tree.
        /// </summary>
        void _dialog_BeforeClose(object sender, WindowCloseEventArgs args)
        {
            Melmedex.UI.UIManager.Instance.EventManager.Unsubscribe(this);
            _dialog = null;

            // Workaround for crash.
            _tree = new GridView();
            _tree.AfterCellEdit += _tree_AfterCellEdit;
            _splitter = new HSplitContainer();
            _messages = new GridView();
        }

        /// <summary>
        /// Applies a grid edit to the node, but only in Full mode. The key in the cell's Tag finds
        /// the proxy list, and the proxy whose row matches the edited row is used. An edit in the
        /// Defined column resets the property, unchecks the box and makes it read-only, so the
        /// checkbox can only clear a definition. An edit in the value column converts the text
        /// through the proxy's setter. The cell then shows the value read back through
        /// UpdatePropertyCell rather than the typed text.
        /// </summary>
        void _tree_AfterCellEdit(object sender, GridViewCellEditEventArgs args)
        {
            try
            {
                if (args != null && args.Cell != null && _mode == SceneGraphView.DeveloperWindowMode.Full) // protect against accidental changes
                {
                    if (args.Cell.Tag != null && args.Cell.Tag is PropertyProxy.Key)
                    {
                        var key = (PropertyProxy.Key)args.Cell.Tag;
                        List<PropertyProxy> proxies;
                        if (_propertySetters.TryGetValue(key, out proxies)
                            && proxies.Count != 0)
                        {
                            // A key that exists with no usable proxy on this row raises an
                            // exception, which the catch below logs.
                            bool found = false;
                            foreach (var proxy in proxies)
                            {
                                if (proxy.RowIndex == args.Cell.EndRowIndex && proxy.Set != null)
                                {
                                    found = true;
                                    if (args.Cell.EndColumnIndex == PropertyDefinedColumn)
                                    {
                                        proxy.Reset();
                                        args.Value = false;
                                        args.Cell.ReadOnly = true;
                                        break;
                                    }
                                    else if (args.Cell.EndColumnIndex == PropertyColumn)
                                    {
                                        // The converter may throw ParseError, FormatException or
                                        // OverflowException on bad text; the catch logs it and
                                        // cancels the edit.
                                        proxy.Set(args.Value.ToString());
                                        args.Value = UpdatePropertyCell(proxy);
                                        break;
                                    }
                                }
                            }
                            if (!found) throw new IndexOutOfRangeException("Did not find any instances to set a value on for: " + key.ToString()); // Should still be found MUST BE BUG
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Every failure, whether from conversion, the setter or a missing proxy, appears
                // in the message grid, and CancelEdit reverts the cell.
                AddMessage(exception);
                args.CancelEdit = true;
            }
        }

        /// <summary>
        /// Refreshes grid cells after a node property changes. The event is cast to
        /// ModificationEvent, matching the filter used at subscription. A row is found only when
        /// the event's PropertyName equals the dotted lower-camel name built in DoProperty for that
        /// node id. Every row holding that property is re-read, and its existing value cell is
        /// updated in place.
        /// </summary>
        void Melmedex.Core.Events.IEventObserver.Receive(Melmedex.Core.Events.IEvent eventInformation)
        {
            try
            {
                var _modEvent = (ModificationEvent)eventInformation;

                var key = new PropertyProxy.Key(_modEvent.Node.UniqueNodeId, _modEvent.PropertyName);
                List<PropertyProxy> proxies;
                if (_propertySetters.TryGetValue(key, out proxies)) // could have just simple if statement but only need it for the logging.
                {
                    foreach (var _proxy in proxies)
                    {
                        // The existing cell is passed on, so GenerateOrUpdatePropertyTreeCell
                        // casts it to the kind chosen by the value's type; a mismatch throws and
                        // is logged by the catch.
                        var _cell = _tree.Cells[_proxy.RowIndex, PropertyColumn];
                        var _value = UpdatePropertyCell(_proxy);

                        // The cell kind is picked from the runtime type of the current value.
                        var _type = _proxy.Get().GetType();
                        GenerateOrUpdatePropertyTreeCell(_cell, _value, _type, _dialog);
                        // Produces a line of the form: Updating row[5] <key> with "<value>".
                        AddMessage(string.Format("Updating row[{0}] {1} with \"{2}\"", _proxy.RowIndex,key.ToString(), _value));
                    }
                }
                else
                {
                    // Logged as an exception so it shows with the error colour at the top of the
                    // message grid.
                    AddMessage(new IndexOutOfRangeException("Failed to update property: " + key.ToString() +
                        "\nKey not found bacause of case issues or tree needs updating.")); // MUST BE BUG
                }
            }
            catch (Exception exception)
            {
                AddMessage(exception);
            }
        }

        /// <summary>
        /// Returns the text to display for the proxy's current value, or "(null)" when the getter
        /// returns null. Names inside the node namespace are shortened by CleanLabel. If the
        /// property is defined, the Defined box on the same row is checked and made editable, so it
        /// can be cleared again. An undefined property leaves the box as it was.
        /// </summary>
        private string UpdatePropertyCell(PropertyProxy proxy)
        {
            var _val = proxy.Get();
            string _valueString = "(null)";
            if (_val != null)
            {
                var _type = _val.GetType();
                var _propStr = PropertyToString(_val, _type);
                _valueString = CleanLabel(_propStr);
            }
            if (proxy.IsDefined())
            {
                var _definedCell = _tree.Cells[proxy.RowIndex, PropertyDefinedColumn];
                if (_definedCell != null && _definedCell is GridViewCheckBoxCell)
                {
                    (_definedCell as GridViewCheckBoxCell).Checked = true;
                    _definedCell.ReadOnly = false;
                }
                else
                {
                    (_definedCell as GridViewCheckBoxCell).ReadOnly = true;
                }
            }

            return _valueString;
        }

        /// <summary>
        /// Rebuilds the whole view for a root node. All stacks, the proxy map and both grids are
        /// cleared first, so no proxy from an earlier load keeps a stale row index. Columns are
        /// created before Process because cells are set by column index. BeginUpdate and EndUpdate
        /// bracket the bulk row insert. A null root still opens the dialog with empty grids. Any
        /// exception goes to standard error, not to the message grid.
        /// </summary>
        internal void Load(Node p_root, SceneGraphView.DeveloperWindowMode mode)
        {
            try
            {
                _mode = mode;
                _tree.Clear();
                _propertySetters.Clear();
                _messages.Clear();
                _isEnabled.Clear();
                _parent.Clear();
                _propertyGroups.Clear();
                _currentlyProcessingNode = null;
                _compositePropertyNameStack.Clear();
                if (p_root != null)
                {
                    // Process puts this reflector into the _reflector field for each inspection.
                    var _reflector = new Reflector<Node>(this);

                    _tree.ColumnHeadersVisible = true;
                    _tree.ColumnCount = 3;
                    _tree.Columns[NodeColumn].Width = CellWidth;
                    _tree.Columns[PropertyDefinedColumn].Width = DefinedWidth;
                    _tree.Columns[PropertyColumn].AutoSizeMode = GridViewAutoSizeMode.Fill;
                    _tree.Style = GridViewStyles.Default;
                    _tree.BeginUpdate();

                    // The root has no parent group, so its row is top-level.
                    Process(p_root, null, _reflector);

                    _tree.Columns[NodeColumn].Style = GridViewColumnStyle.Bold;
                    _tree.Columns[PropertyDefinedColumn].Style = GridViewColumnStyle.Default;
                    _tree.Columns[PropertyColumn].Style = GridViewColumnStyle.Default;
                    _tree.Columns[NodeColumn].Text = "Node";
                    _tree.Columns[PropertyDefinedColumn].Text = "Defined";
                    _tree.Columns[PropertyColumn].Text = "Value";
                    _tree.EndUpdate();

                    _messages.ColumnHeadersVisible = true;
                    _messages.ColumnCount = 1;
                    _messages.Columns[NodeColumn].AutoSizeMode = GridViewAutoSizeMode.Fill;
                    _messages.Style = GridViewStyles.Default;
                    _messages.BeginUpdate();
                    _messages.Columns[NodeColumn].Style = GridViewColumnStyle.Bold;
                    _messages.Columns[NodeColumn].Text = "Messages";
                    _messages.EndUpdate();
                }
                LoadInDialog();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Developer scene window failed to load with:\n{0}", e);
            }
        }

        /// <summary>
        /// Remove internal library specific namespace names
        /// </summary>
        private string CleanLabel(string label)
        {
            // Removes every occurrence of the prefix anywhere in the text; for example
            // "Melviren.SceneGraphChart.Nodes.Text" becomes "Text". The prefix is stripped from
            // values as well as type names.
            return label.Replace("Melviren.SceneGraphChart.Nodes.", "");
        }

        /// <summary>
        /// For a Text node named "root" with id 7 this gives "Text:root [7]" in Full mode and "Text
        /// [7]" in other modes.
        /// </summary>
        private string NodeLabel(Node node)
        {
            string _name = CleanLabel(node.GetType().ToString());
            if (_mode == SceneGraphView.DeveloperWindowMode.Full)
            {
                string _nodeName = node.Name;
                if (!string.IsNullOrEmpty(_nodeName)) _name += ":" + node.Name;
            }
            return string.Format("{0} [{1}]", _name, node.UniqueNodeId);
        }

        /// <summary>
        /// Adds the node's row and a group for it, then inspects the node so the reflector
        /// callbacks add property and reference rows under that group, then recurses into the
        /// node's children. The result is that a node's properties and references appear before its
        /// children. The group is popped from _parent before the recursion because each child
        /// receives the group as its parameter. The enabled entry stays pushed until all children
        /// are done, so they inherit a disabled state.
        /// </summary>
        void Process(Melviren.SceneGraphChart.Nodes.Node node, GridViewGroup parent, Reflector<Node> reflector)
        {
            var _row = _tree.Rows.Add(GridViewAutoSizeMode.Updated);
            _row.TextAlignment = Alignment.MiddleLeft;

            // Pushed before AddCell so the node's own row already uses the disabled colours.
            PushEnabled(node.Enabled);

            AddCell(_row, NodeColumn, ChildColor, NodeLabel(node));
            var _group = new GridViewGroup(_row);
            // Disabled nodes start collapsed.
            if (!_isEnabled.Peek())
                _group.Collapse();
            if (parent != null) parent.Children.Add(_row);
            _parent.Push(_group);

            // Stored only for the duration of Inspect so DoReference and DoReferenceList can
            // inspect targets; reset to null afterwards.
            _reflector = reflector;
            reflector.Inspect(node);
            _reflector = null;

            _parent.Pop();

            foreach (var _child in node)
            {
                Process(_child, _group, reflector);
            }

            PopEnabled();
        }

        /// <summary>
        /// Adds a read-only, non-tab-stop text cell. Under a disabled node the background is gray
        /// and the text uses a brighter version of the intended colour.
        /// </summary>
        private void AddCell(GridViewRow row, int column, Color color, string text, Alignment alignment = Alignment.MiddleLeft)
        {
            GridViewTextCell _cell = new GridViewTextCell();
            if (!_isEnabled.Peek())
            {
                _cell.BackColor = DisabledColor;
                _cell.ForeColor = MakeBrighter(color);
            }
            else
            {
                _cell.BackColor = color;
            }
            _cell.TextAlignment = alignment;
            _cell.ReadOnly = true;
            _cell.Text = text;

            _cell.TabStop = false;
            _tree.Cells.SetCell(row.Index, column, _cell);
        }

        /// <summary>
        /// Returns the cell so DoProperty can set its Tag. ReadOnly is !value: an undefined
        /// property cannot be checked from the grid, while a defined one can be unchecked, which
        /// resets it through the edit handler.
        /// </summary>
        private GridViewCell AddCheckBoxCell(GridViewRow row, int column, Color color, bool value)
        {
            GridViewCheckBoxCell _cell = new GridViewCheckBoxCell();
            if (!_isEnabled.Peek())
            {
                _cell.BackColor = DisabledColor;
                _cell.ForeColor = MakeBrighter(color);
            }
            else
            {
                _cell.BackColor = color;
            }
            _cell.ReadOnly = !value;
            _cell.Checked = value;

            _cell.TabStop = false;
            _tree.Cells.SetCell(row.Index, column, _cell);

            return _cell;
        }

        /// <summary>
        /// Places the prepared value cell in the value column. Without a converter the cell is
        /// read-only and uses a darker colour. It is a tab stop and is bold, unlike the plain label
        /// cells.
        /// </summary>
        private void AddCellEditable(GridViewRow row, GridViewCell cell, string tooltip, PropertyProxy property)
        {
            // Set is null when GetFromStringDelegate has no conversion for the property type.
            Color _color = property.Set != null ? PropertyColor : MakeDarker(PropertyColor);
            if (!_isEnabled.Peek())
            {
                cell.BackColor = DisabledColor;
                cell.ForeColor = MakeBrighter(_color);
            }
            else
            {
                cell.BackColor = _color;
            }
            cell.ReadOnly = property.Set == null;

            cell.TabStop = true;
            var _font = new Font(cell.Font, FontStyle.Bold);
            cell.Font = _font;
            if (!string.IsNullOrEmpty(tooltip)) cell.ToolTipText = tooltip;
            _tree.Cells.SetCell(row.Index, PropertyColumn, cell);
        }

        /// <summary>
        /// Called at the start of each inspected node, including referenced ones. The enabled state
        /// is pushed again so it nests with PushEnabled's inheritance. In Full mode a collapsed
        /// "properties" row is added under the current _parent group, and its group receives this
        /// node's property rows. DoEnd must be called once for each DoBegin.
        /// </summary>
        public override void DoBegin(Melviren.SceneGraphChart.Nodes.Node node)
        {
            _currentlyProcessingNode = node;
            PushEnabled(node.Enabled);
            if (_mode == SceneGraphView.DeveloperWindowMode.Full)
            {
                var _row = _tree.Rows.Add(GridViewAutoSizeMode.Updated);
                _row.TextAlignment = Alignment.MiddleLeft;
                AddCell(_row, NodeColumn, PropertyColor, "properties");
                _parent.Peek().Children.Add(_row);
                _propertyGroups.Push(new GridViewGroup(_row));
                _propertyGroups.Peek().Collapse();
            }
        }

        /// <summary>
        /// Pops under the same mode test as DoBegin's push, so the stacks stay balanced.
        /// </summary>
        public override void DoEnd()
        {
            if (_mode == SceneGraphView.DeveloperWindowMode.Full)
                _propertyGroups.Pop();
            PopEnabled();
        }

        /// <summary>
        /// Opens a nested property group in Full mode. Its name is pushed so the properties inside
        /// get dotted names. Its row sits in the current property group and collapses when
        /// disabled. DoCompositeEnd pops both stacks.
        /// </summary>
        public override void DoCompositeBegin(string name)
        {
            if (_mode == SceneGraphView.DeveloperWindowMode.Full)
            {
                _compositePropertyNameStack.Push(name);
                var _compRow = _tree.Rows.Add(GridViewAutoSizeMode.Updated);
                _compRow.TextAlignment = Alignment.MiddleLeft;
                _propertyGroups.Peek().Children.Add(_compRow);
                AddCell(_compRow, NodeColumn, PropertyColor, name);
                AddCell(_compRow, PropertyDefinedColumn, PropertyColor, "");
                var _compGroup = new GridViewGroup(_compRow);
                if (!_isEnabled.Peek())
                    _compGroup.Collapse();
                _propertyGroups.Push(_compGroup);
            }
        }

        public override void DoCompositeEnd()
        {
            if (_mode == SceneGraphView.DeveloperWindowMode.Full)
            {
                _propertyGroups.Pop();
                _compositePropertyNameStack.Pop();
            }
        }

        /// <summary>
        /// Shows only the name and the defined state, with "(unmanaged)" as the value. No proxy is
        /// registered, so the row is neither editable nor refreshed by Receive.
        /// </summary>
        public override void DoUnmanagedProperty(string name, Type valueType, IInspector<Node>.ResetPropertyValue resetter, IInspector<Node>.IsPropertyDefined isdefined)
        {
            if (_mode == SceneGraphView.DeveloperWindowMode.Full)
            {
                var _row = _tree.Rows.Add(GridViewAutoSizeMode.Updated);
                _row.TextAlignment = Alignment.MiddleLeft;
                _propertyGroups.Peek().Children.Add(_row);

                AddCell(_row, NodeColumn, PropertyColor, name);
                AddCheckBoxCell(_row, PropertyDefinedColumn, PropertyColor, isdefined());
                AddCell(_row, PropertyColumn, PropertyColor, "(unmanaged)");
            }
        }

        /// <summary>
        /// Adds one property row in Full mode. The key uses the dotted composite path: a property X
        /// inside a composite named Position is stored as "position.x". The proxy is appended to
        /// that key's list, so several rows can share the key. Both the value cell and the checkbox
        /// carry the key, so edits in either column find the proxy.
        /// </summary>
        public override void DoProperty(string name, Type valueType, IInspector<Node>.GetPropertyValue getter, IInspector<Node>.SetPropertyValue setter, IInspector<Node>.ResetPropertyValue resetter, IInspector<Node>.IsPropertyDefined isdefined)
        {
            if (_mode == SceneGraphView.DeveloperWindowMode.Full)
            {
                var _row = _tree.Rows.Add(GridViewAutoSizeMode.Updated);
                _row.TextAlignment = Alignment.MiddleLeft;
                _propertyGroups.Peek().Children.Add(_row);

                AddCell(_row, NodeColumn, PropertyColor, name);
                var _cbox = AddCheckBoxCell(_row, PropertyDefinedColumn, PropertyColor, isdefined());

                // Null when no conversion exists for the type; AddCellEditable then makes the cell
                // read-only.
                var _setter = GetFromStringDelegate(valueType, setter);
                var _val = getter();
                string _valueString = _val!= null ? CleanLabel(PropertyToString(_val, valueType)) : "(null)";
                // Passing null makes a new cell whose kind follows the declared property type.
                var _cell = GenerateOrUpdatePropertyTreeCell(null, _valueString, valueType, _dialog); // pass in null cause need new one
                var _propertyName = string.Join(".", ToCompositeNameList(name).ToArray());
                PropertyProxy.Key _key = new PropertyProxy.Key(_currentlyProcessingNode.UniqueNodeId, new PropertyName(_propertyName));
                PropertyProxy _proxy = new PropertyProxy(_row.Index, _setter, getter, resetter, isdefined);
                
                List<PropertyProxy> _existingProxies;
                if(!_propertySetters.TryGetValue(_key, out _existingProxies))
                {
                    _existingProxies = new List<PropertyProxy>();
                    _propertySetters.Add(_key, _existingProxies);
                }
                _existingProxies.Add(_proxy);

                _cell.Tag = _key;
                _cbox.Tag = _key;

                AddCellEditable(_row, _cell, null, _proxy);
            }
        }

        /// <summary>
        /// Yields the open composite names from outermost to innermost, followed by the property's
        /// own name, each with its first character lowered. A Stack enumerates from the top, which
        /// is why the sequence is reversed. An empty name makes First throw.
        /// </summary>
        private IEnumerable<string> ToCompositeNameList(string name)
        {
            foreach (var _n in _compositePropertyNameStack.Reverse())
            {
                yield return string.Format("{0}{1}", Char.ToLower(_n.First()), _n.Substring(1));
            }
            yield return string.Format("{0}{1}", Char.ToLower(name.First()), name.Substring(1));
        }

        /// <summary>
        /// Shows a reference in every mode, as a row under the current _parent group. The value
        /// column shows the target's label or "&lt;null&gt;". In Full mode the target is inspected
        /// beneath this row using the field reflector set by Process. That inspection calls DoBegin
        /// for the target and can recurse into further references.
        /// </summary>
        public override void DoReference(string name, Type refType, IInspector<Node>.GetPropertyValue getter, IInspector<Node>.SetPropertyValue setter)
        {
            var _row = _tree.Rows.Add(GridViewAutoSizeMode.Updated);
            _row.TextAlignment = Alignment.MiddleLeft;
            _parent.Peek().Children.Add(_row);

            AddCell(_row, NodeColumn, ReferenceColor, name);
            AddCell(_row, PropertyDefinedColumn, ReferenceColor, "");
            var _target = getter();
            if (_target != null)
            {
                AddCell(_row, PropertyColumn, ReferenceColor, NodeLabel(_target as Node));

                if (_mode == SceneGraphView.DeveloperWindowMode.Full)
                {
                    var _group = new GridViewGroup(_row);
                    if (!_isEnabled.Peek())
                        _group.Collapse();
                    _parent.Push(_group);
                    _reflector.Inspect(_target as Node);
                    _parent.Pop();
                }
            }
            else
            {
                AddCell(_row, PropertyColumn, ReferenceColor, "<null>");
            }
        }

        /// <summary>
        /// Shows a reference list as a row with the item count, then one row per item. Item rows
        /// are numbered from 0 and right-aligned, and carry the item's label. In Full mode each
        /// item is inspected beneath the list's group. Enabled state is pushed per item, so a
        /// disabled item and its contents draw as disabled.
        /// </summary>
        public override void DoReferenceList(string name, Type valueType, IInspector<Node>.EditReferenceList attacher, IInspector<Node>.EditReferenceList detacher, IInspector<Node>.ClearReferenceList clearRefList, IInspector<Node>.GetReferenceList getRefList)
        {
            var _row = _tree.Rows.Add(GridViewAutoSizeMode.Updated);
            _row.TextAlignment = Alignment.MiddleLeft;
            _parent.Peek().Children.Add(_row);
            
            AddCell(_row, NodeColumn, ReferenceColor, name);
            AddCell(_row, PropertyDefinedColumn, ReferenceColor, "");
            var _value = getRefList();
            IEnumerable<Node> _valueList = _value as IEnumerable<Node>;
            // A value that is not an IEnumerable<Node> is shown as count 0 and adds no item rows.
            AddCell(_row, PropertyColumn, ReferenceColor, string.Format("{0}", _valueList != null ? ListOperations.Count(_valueList) : 0));
            var _group = new GridViewGroup(_row);
            if (!_isEnabled.Peek())
                _group.Collapse();
            int i = 0;
            // The empty sequence covers a list value that is null or not of node type.
            foreach (var _child in _valueList ?? Enumerable.Empty<Node>())
            {
                var _childRow = _tree.Rows.Add(GridViewAutoSizeMode.Updated);
                _childRow.TextAlignment = Alignment.MiddleLeft;
                _group.Children.Add(_childRow);
                PushEnabled(_child.Enabled);
                AddCell(_childRow, NodeColumn, ReferenceColor, i.ToString(), Alignment.MiddleRight);
                AddCell(_childRow, PropertyDefinedColumn, ReferenceColor, "");
                AddCell(_childRow, PropertyColumn, ReferenceColor, NodeLabel(_child));
                
                if (_mode == SceneGraphView.DeveloperWindowMode.Full)
                {
                    _parent.Push(_group);
                    _reflector.Inspect(_child);
                    _parent.Pop();
                }
                PopEnabled();
                ++i;
            }
        }

        /// <summary>
        /// The first entry takes the node's own flag; once any entry is false, everything pushed
        /// above it is false. For example, an enabled child of a disabled parent pushes false.
        /// </summary>
        private void PushEnabled(bool p_enabled)
        {
            if (_isEnabled.Count == 0)
            {
                _isEnabled.Push(p_enabled);
                return;
            }
            if (!_isEnabled.Peek())
            {
                _isEnabled.Push(false);
                return;
            }
            _isEnabled.Push(p_enabled);
        }

        /// <summary>
        /// Must pair with each PushEnabled call, as Process, DoEnd and DoReferenceList do.
        /// </summary>
        private void PopEnabled()
        {
            _isEnabled.Pop();
        }

        /// <summary>
        /// Inserts a header row at the top of the message grid, so the newest message is first.
        /// Below it goes one grouped row per exception in the InnerException chain, each holding
        /// source, message and stack trace. The header row itself gets no text cell.
        /// </summary>
        private void AddMessage(Exception exception)
        {
            var _rootRow = _messages.Rows.InsertAt(0);
            _rootRow.TextAlignment = Alignment.MiddleLeft;
            _rootRow.AutoSizeMode = GridViewAutoSizeMode.Updated;
            var _group = new GridViewGroup(_rootRow);

            Color _color = ErrorColor;
            Exception currentException = exception;
            int _index = 0;

            while (currentException != null)
            {
                // Pre-increment puts the chain at rows 1, 2, … right under the header, outermost
                // exception first.
                _rootRow = _messages.Rows.InsertAt(++_index);
                _rootRow.TextAlignment = Alignment.MiddleLeft;
                _rootRow.AutoSizeMode = GridViewAutoSizeMode.Updated;

                _group.Children.Add(_rootRow);

                var messageText = currentException.Source + "\n" + currentException.Message + "\n" + currentException.StackTrace;
                var messageCell = new GridViewTextCell(messageText);
                messageCell.ReadOnly = true;
                messageCell.BackColor = _color;
                _messages.Cells.SetCell(_rootRow.Index, NodeColumn, messageCell);

                currentException = currentException.InnerException;

                // Each deeper inner exception uses a brighter shade of the error colour.
                _color = MakeBrighter(_color);
            }
        }

        /// <summary>
        /// Adds a single uncoloured read-only row at the top of the message grid.
        /// </summary>
        private void AddMessage(string message)
        {
            var _rootRow = _messages.Rows.InsertAt(0);
            _rootRow.TextAlignment = Alignment.MiddleLeft;
            _rootRow.AutoSizeMode = GridViewAutoSizeMode.Updated;
            var messageCell = new GridViewTextCell(message);
            messageCell.ReadOnly = true;
            _messages.Cells.SetCell(_rootRow.Index, NodeColumn, messageCell);
        }

        /// <summary>
        /// Chooses the value cell kind by type and tests in order: enum, bool, single Color, any
        /// IEnumerable&lt;Color&gt;, then plain text. Given an existing cell, it casts it to the
        /// kind that type would produce and updates it, so the cell must have been built for a type
        /// of the same kind. Given null, it creates the cell. Enum items are added only when the
        /// cell is new.
        /// </summary>
        static GridViewCell GenerateOrUpdatePropertyTreeCell(GridViewCell existingCell, string valueText, Type valueType, Dialog dialog)
        {
            if (valueType.IsEnum)
            {
                var _dd = (existingCell == null) ? new GridViewDropDownCell(valueText) : (GridViewDropDownCell)existingCell;
                if (existingCell == null)
                {
                    _dd.AddItems(Enum.GetNames(valueType));
                }
                _dd.Text = valueText;
                return _dd;
            }
            if (valueType == typeof(bool))
            {
                var _cb = (existingCell == null) ? new GridViewCheckBoxCell() : (GridViewCheckBoxCell)existingCell;
                // Expects the text form of a bool, such as "True" or "False"; other text makes
                // bool.Parse throw.
                _cb.Checked = bool.Parse(valueText);
                return _cb;
            }
            if (valueType == typeof(Melmedex.Utilities.Color))
            {
                var _ctrl = (existingCell == null) ? new GridViewColourDropDown(1, dialog) : (GridViewColourDropDown)existingCell;
                _ctrl.Text = valueText;
                _ctrl.AutoApply = true;
                // The value text must be four space-separated bytes, as ParseColor requires.
                _ctrl.Colors = new Color[] {ParseColor(valueText)};
                return _ctrl;
            }
            if (DerivesFromOrIs<IEnumerable<Color>>(valueType))
            {
                // For example, "255 0 0 255,0 0 255 255" gives two colours; empty entries between
                // commas are dropped.
                var _split = valueText.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
                var _colors = new List<Color>();
                foreach(var _value in _split)
                {
                    _colors.Add(ParseColor(_value));
                }

                var _ctrl = (existingCell == null) ? new GridViewColourDropDown(_colors.Count*2, dialog) : (GridViewColourDropDown)existingCell;
                _ctrl.Text = valueText;
                // The existing comment applies here; changes in this control are not applied
                // automatically.
                _ctrl.AutoApply = false; // alot of property changes as array iterated, keep manual
                _ctrl.Colors = _colors;
                return _ctrl;
            }
            {
                // Default to text cell and ToString method of value.
                var _do = (existingCell == null) ? new GridViewTextCell() : (GridViewTextCell)existingCell;
                _do.TextAlignment = Alignment.MiddleLeft;
                _do.TextWrap = TextWrap.Wrap;
                _do.Text = valueText;
                return _do;
            }
        }

        /// <summary>
        /// Parses four space-separated numbers into a Color in constructor order. For example, "255
        /// 128 0 255" gives Color(255, 128, 0, 255). A count other than four raises ParseError.
        /// Convert.ToByte throws FormatException for non-numbers and OverflowException outside
        /// 0–255.
        /// </summary>
        private static Color ParseColor(string valueText)
        {
            var _split = valueText.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
            if (_split.Length != 4) throw new ParseError(string.Format("{0} cannot be parsed as color", valueText));
            return new Color(Convert.ToByte(_split[0]), Convert.ToByte(_split[1]), Convert.ToByte(_split[2]), Convert.ToByte(_split[3]));
        }

        /// <summary>
        /// Numeric and colour sequences are joined with commas; for example, the doubles 1, 2.5 and
        /// 3 give "1,2.5,3". Any other value uses its own ToString. The edit converters split on
        /// the same comma separator.
        /// </summary>
        private static string PropertyToString(object value, Type valueType)
        {
            if (DerivesFromOrIs<IEnumerable<double>>(valueType))
            {
                return string.Join(",", (new List<double>(value as IEnumerable<double>)).ConvertAll<string>(x => x.ToString()));
            }
            if (DerivesFromOrIs<IEnumerable<Color>>(valueType))
            {
                return string.Join(",", (new List<Color>(value as IEnumerable<Color>)).ConvertAll<string>(x => x.ToString()));
            }
            return value.ToString();
        }

        /// <summary>
        /// Returns a converter that parses cell text for the declared type and calls the
        /// reflector's setter, or null when no case matches. Exact types are tested first. Then
        /// come double sequences, colour sequences, RelativeViewport and finally enums. The order
        /// matters because the sequence tests accept any assignable type. A null converter makes
        /// the value cell read-only.
        /// </summary>
        private static ConvertAndSetValue GetFromStringDelegate(Type valueType, IInspector<Node>.SetPropertyValue setter)
        {
            ConvertAndSetValue setterDelegate;

            ConvertAndSetValue intSetter = null;
            ConvertAndSetValue uintSetter = null;
            ConvertAndSetValue stringSetter = null;
            ConvertAndSetValue boolSetter = null;
            ConvertAndSetValue doubleSetter = null;
            ConvertAndSetValue floatSetter = null;
            ConvertAndSetValue colorSetter = null;
            ConvertAndSetValue doubleQuantitySetter = null;
            ConvertAndSetValue rangeQuantitySetter = null;
            ConvertAndSetValue quantityUnitSetter = null;
            ConvertAndSetValue vec2Setter = null;
            ConvertAndSetValue vec3Setter = null;
            ConvertAndSetValue vec4Setter = null;
            ConvertAndSetValue QuaternionSetter = null;
            ConvertAndSetValue doubleArraySetter = null;
            ConvertAndSetValue colorArraySetter = null;
            ConvertAndSetValue viewportSetter = null;
            ConvertAndSetValue enumSetter = null;

            setterDelegate = null;
            if (valueType == typeof(int))
            {
                // Convert.ToInt32 throws on non-numeric or out-of-range text; the edit handler
                // catches it.
                if (intSetter == null) intSetter = value => setter(Convert.ToInt32(value));
                setterDelegate = intSetter;
            }
            else if (valueType == typeof(UInt32))
            {
                if (uintSetter == null) uintSetter = value => setter(Convert.ToUInt32(value));
                setterDelegate = uintSetter;
            }
            else if (valueType == typeof(string))
            {
                if (stringSetter == null) stringSetter = value => setter(value);
                setterDelegate = stringSetter;
            }
            else if (valueType == typeof(bool))
            {
                if (boolSetter == null) boolSetter = value => setter(Convert.ToBoolean(value));
                setterDelegate = boolSetter;
            }
            else if (valueType == typeof(double))
            {
                if (doubleSetter == null) doubleSetter = value => setter(Convert.ToDouble(value));
                setterDelegate = doubleSetter;
            }
            else if (valueType == typeof(float))
            {
                if (floatSetter == null) floatSetter = value => setter(Convert.ToSingle(value));
                setterDelegate = floatSetter;
            }
            else if (valueType == typeof(Melmedex.Utilities.Color))
            {
                // Checks for four space-separated parts before ParseColor parses them; either
                // failure raises ParseError.
                if (colorSetter == null) colorSetter = value =>
                {
                    var _func = new Func<string, string>(x =>
                    {
                        var _strs =  value.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
                        if(_strs.Length != 4) throw new ParseError(string.Format("{0} cannot be parsed as color", x)); 
                        return x; 
                    });
                    var _input = _func(value); // trigger above throw if there is an error
                    setter(ParseColor(value));
                };
                setterDelegate = colorSetter;
            }
            else if (valueType == typeof(Quantity<double>))
            {
                if (doubleQuantitySetter == null) doubleQuantitySetter = value =>
                {
                    // Needs exactly three comma-separated parts. For example, "1.5,a,b" passes 1.5
                    // and the strings "a" and "b" to the constructor.
                    var _inputs = ParseTuple(value, 3, valueType);
                    var _numeric = double.Parse(_inputs[0]);
                    setter(new Quantity<double>(_numeric, _inputs[1], _inputs[2]));
                };
                setterDelegate = doubleQuantitySetter;
            }
            else if (valueType == typeof(Quantity<MinMax<double>>))
            {
                if (rangeQuantitySetter == null) rangeQuantitySetter = value =>
                {
                    // Needs four parts: minimum, maximum and two strings; "0,10,a,b" gives the
                    // range 0 to 10.
                    var _inputs = ParseTuple(value, 4, valueType);
                    var _min = double.Parse(_inputs[0]);
                    var _max = double.Parse(_inputs[1]);
                    setter(new Quantity<MinMax<double>>(new MinMax<double>(_min, _max), _inputs[2], _inputs[3]));
                };
                setterDelegate = rangeQuantitySetter;
            }
            else if (valueType == typeof(QuantityUnit))
            {
                if (quantityUnitSetter == null) quantityUnitSetter = value =>
                {
                    // Needs exactly two comma-separated strings, passed to the constructor in
                    // order.
                    var _inputs = ParseTuple(value, 2, valueType);
                    setter(new QuantityUnit(_inputs[0], _inputs[1]));
                };
                setterDelegate = quantityUnitSetter;
            }
            else if (valueType == typeof(Vector2))
            {
                if (vec2Setter == null) vec2Setter = value =>
                    {
                        // Each vector and quaternion component is read with double.Parse, which
                        // throws FormatException on non-numeric parts.
                        var _inputs = ParseTuple(value, 2, valueType);
                        setter(new Vector2(double.Parse(_inputs[0]),double.Parse(_inputs[1])));
                    };
                setterDelegate = vec2Setter;
            }
            else if (valueType == typeof(Vector3))
            {
                if (vec3Setter == null) vec3Setter = value =>
                    {
                        var _inputs = ParseTuple(value, 3, valueType);
                        setter(new Vector3(double.Parse(_inputs[0]), double.Parse(_inputs[1]), double.Parse(_inputs[2])));
                    };
                setterDelegate = vec3Setter;
            }
            else if (valueType == typeof(Vector4))
            {
                if (vec4Setter == null) vec4Setter = value =>
                    {
                        var _inputs = ParseTuple(value, 4, valueType);
                        setter(new Vector4(double.Parse(_inputs[0]), double.Parse(_inputs[1]), double.Parse(_inputs[2]), double.Parse(_inputs[3])));
                    };
                setterDelegate = vec4Setter;
            }
            else if (valueType == typeof(Quaternion))
            {
                if (QuaternionSetter == null) QuaternionSetter = value =>
                    {
                        var _inputs = ParseTuple(value, 4, valueType);
                        setter(new Quaternion(double.Parse(_inputs[0]), double.Parse(_inputs[1]), double.Parse(_inputs[2]), double.Parse(_inputs[3])));
                    };
                setterDelegate = QuaternionSetter;
            }
            else if (DerivesFromOrIs<IEnumerable<double>>(valueType))
            {
                if (doubleArraySetter == null) doubleArraySetter = value =>
                {
                    var _input = new List<double>();
                    // For example, "1,2,3" gives [1, 2, 3]. Empty entries are dropped, so an empty
                    // string sets an empty list.
                    var _array = value.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
                    foreach(var _i in _array)
                    {
                        _input.Add(double.Parse(_i));
                    }
                    setter(_input);
                };
                setterDelegate = doubleArraySetter;
            }
            else if (DerivesFromOrIs<IEnumerable<Color>>(valueType))
            {
                if (colorArraySetter == null) colorArraySetter = value =>
                {
                    var _input = new List<Color>();
                    // Each comma-separated entry must be four space-separated bytes for
                    // ParseColor.
                    var _array = value.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var _i in _array)
                    {
                        _input.Add(ParseColor(_i));
                    }
                    setter(_input);
                };
                setterDelegate = colorArraySetter;
            }
            else if (valueType == typeof(RelativeViewport))
            {
                // Reads twelve comma-separated fields in a fixed order. They are X, Y, width and
                // height numbers, four SizeDefinition names, a VerticalEdge name for X, a
                // HorizontalEdge name for Y, and the X and Y alignment points. Fewer fields make
                // the indexing throw IndexOutOfRangeException, which the edit handler logs.
                if (viewportSetter == null) viewportSetter = value =>
                {
                    var _inputs = value.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
                    RelativeViewport port = new RelativeViewport();
                    port.X.X = float.Parse(_inputs[0]);
                    port.Y.Y = float.Parse(_inputs[1]);
                    port.Width.Width = float.Parse(_inputs[2]);
                    port.Height.Height = float.Parse(_inputs[3]);
                    port.X.DefinedAs = (SizeDefinition)Enum.Parse(typeof(SizeDefinition), _inputs[4]);
                    port.Y.DefinedAs = (SizeDefinition)Enum.Parse(typeof(SizeDefinition), _inputs[5]);
                    port.Width.DefinedAs = (SizeDefinition)Enum.Parse(typeof(SizeDefinition), _inputs[6]);
                    port.Height.DefinedAs = (SizeDefinition)Enum.Parse(typeof(SizeDefinition), _inputs[7]);
                    port.X.DefinedFrom = (VerticalEdge)Enum.Parse(typeof(VerticalEdge), _inputs[8]);
                    port.Y.DefinedFrom = (HorizontalEdge)Enum.Parse(typeof(HorizontalEdge), _inputs[9]);
                    port.X.AlignmentPoint = float.Parse(_inputs[10]);
                    port.Y.AlignmentPoint = float.Parse(_inputs[11]);
                    setter(port);
                };
                setterDelegate = viewportSetter;
            }
            else if (valueType.IsEnum)
            {
                // Matches enum names case-insensitively; valueType is captured for the parse.
                if (enumSetter == null) enumSetter = value => setter(Enum.Parse(valueType, value, true));
                setterDelegate = enumSetter;
            }
            return setterDelegate;
        }

        /// <summary>
        /// Splits on commas with empty entries dropped, so "1,,2" counts as two parts. A count that
        /// differs from expectedCount raises ParseError; for example, "1,2" fails for a Vector3.
        /// </summary>
        private static string[] ParseTuple(string value, uint expectedCount, Type typeInfo)
        {
            string[] _inputs = value.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
            if (_inputs.Length != expectedCount)
                throw new ParseError(string.Format("{0} cannot be parsed as a {1}", value, typeInfo));
            return _inputs;
        }

        /// <summary>
        /// Carries parse failures to the edit handler, which shows the message in the message grid.
        /// </summary>
        private class ParseError : Exception
        {
            public ParseError(string message) : base(message)
            {
            }
        }

        /// <summary>
        /// True for T itself and any type assignable to it; for IEnumerable&lt;double&gt; that
        /// includes double[] and List&lt;double&gt;.
        /// </summary>
        private static bool DerivesFromOrIs<T>(Type p_type)
        {
            return typeof(T).IsAssignableFrom(p_type);
        }

        /// <summary>
        /// Multiplies HSV value by 1.5; used for text under disabled rows and for successive inner
        /// exceptions.
        /// </summary>
        private Color MakeBrighter(Color color)
        {
            HSVColor _hsv = color.ToHSVA();
            _hsv.Value *= 1.5f;
            return _hsv.ToRGBA();
        }

        /// <summary>
        /// Divides HSV value by 1.2; used to mark property cells that have no converter and cannot
        /// be edited.
        /// </summary>
        private Color MakeDarker(Color color)
        {
            HSVColor _hsv = color.ToHSVA();
            _hsv.Value /= 1.2f;
            return _hsv.ToRGBA();
        }
    }
}
