// Stand-in for the Melmedex host application: the UI toolkit as plain objects that keep their state.
// The host delivers input to a control through the Raise* methods, which call the control's own handlers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Melmedex.UI.Toolkit.Drawing;
using Color = Melmedex.Utilities.Color;

namespace Melmedex.UI.Toolkit
{
    public class EventArgs : System.EventArgs
    {
    }

    [Flags]
    public enum Keys
    {
        None = 0,
        Shift = 0x10000,
        Control = 0x20000,
        Menu = 0x40000
    }

    public enum MouseButton
    {
        None,
        Left,
        Right,
        Middle
    }

    public class MouseEventArgs : EventArgs
    {
        public MouseEventArgs(MouseButton button, int x, int y, int delta = 0, Keys modifiers = Keys.None)
        {
            Button = button; X = x; Y = y; Delta = delta; Modifiers = modifiers;
        }

        public MouseButton Button { get; private set; }
        public int X { get; private set; }
        public int Y { get; private set; }
        public int Delta { get; private set; }
        public Keys Modifiers { get; private set; }
    }

    public class KeyEventArgs : EventArgs
    {
        public KeyEventArgs(int keyValue, Keys modifiers = Keys.None)
        {
            KeyValue = keyValue; Modifiers = modifiers;
        }

        public int KeyValue { get; private set; }
        public Keys Modifiers { get; private set; }
    }

    public class SizeChangedEventArgs : EventArgs
    {
        public SizeChangedEventArgs(int width, int height)
        {
            Width = width; Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
    }

    public class Cursor
    {
        public Cursor(Image image)
        {
            Image = image;
        }

        public Image Image { get; private set; }
    }

    public static class Cursors
    {
        public static readonly Cursor Default = new Cursor(null);
    }

    /// <summary>An image loaded from a file.</summary>
    public class Image
    {
        public Image(string file)
        {
            File = file;
        }

        public string File { get; private set; }
    }

    /// <summary>Images by file name without extension; a missing file is refused.</summary>
    public class ImageLibrary
    {
        private readonly Dictionary<string, Image> _images = new Dictionary<string, Image>();

        public void AddImageFromFile(string path)
        {
            if (!System.IO.File.Exists(path))
                throw new FileNotFoundException("Image file not found.", path);
            _images[Path.GetFileNameWithoutExtension(path)] = new Image(path);
        }

        public Image this[string key]
        {
            get { return _images[key]; }
        }
    }

    /// <summary>A control; BeginInvoke queues work for the UI thread.</summary>
    public class Control : IDisposable
    {
        private static long _nextHandle;
        private readonly IntPtr _handle = new IntPtr(Interlocked.Increment(ref _nextHandle));

        public IntPtr Handle { get { return _handle; } }
        public Cursor Cursor { get; set; }
        public string ToolTipText { get; set; }
        public bool IsDisposed { get; private set; }

        public void BeginInvoke(Delegate method, params object[] args)
        {
            UIManager.Instance.InvokeAsync(method.Method.Name, () => method.DynamicInvoke(args));
        }

        public virtual void Dispose()
        {
            IsDisposed = true;
        }

        public void RaisePaint() { OnPaint(new PaintEventArgs()); }
        public void RaiseSizeChanged(int width, int height) { OnSizeChanged(new SizeChangedEventArgs(width, height)); }
        public void RaiseGotFocus() { OnGotFocus(new EventArgs()); }
        public void RaiseLostFocus() { OnLostFocus(new EventArgs()); }
        public void RaiseMouseEnter() { OnMouseEnter(new EventArgs()); }
        public void RaiseMouseLeave() { OnMouseLeave(new EventArgs()); }
        public void RaiseMouseDown(MouseEventArgs args) { OnMouseDown(args); }
        public void RaiseMouseUp(MouseEventArgs args) { OnMouseUp(args); }
        public void RaiseMouseMove(MouseEventArgs args) { OnMouseMove(args); }
        public void RaiseMouseWheel(MouseEventArgs args) { OnMouseWheel(args); }
        public void RaiseMouseDoubleClick(MouseEventArgs args) { OnMouseDoubleClick(args); }
        public void RaiseKeyDown(KeyEventArgs args) { OnKeyDown(args); }
        public void RaiseKeyUp(KeyEventArgs args) { OnKeyUp(args); }

        protected virtual void OnPaint(PaintEventArgs args) { }
        protected virtual void OnSizeChanged(SizeChangedEventArgs args) { }
        protected virtual void OnGotFocus(EventArgs args) { }
        protected virtual void OnLostFocus(EventArgs args) { }
        protected virtual void OnMouseEnter(EventArgs args) { }
        protected virtual void OnMouseLeave(EventArgs args) { }
        protected virtual void OnMouseDown(MouseEventArgs args) { }
        protected virtual void OnMouseUp(MouseEventArgs args) { }
        protected virtual void OnMouseMove(MouseEventArgs args) { }
        protected virtual void OnMouseWheel(MouseEventArgs args) { }
        protected virtual void OnMouseDoubleClick(MouseEventArgs args) { }
        protected virtual void OnKeyDown(KeyEventArgs args) { }
        protected virtual void OnKeyUp(KeyEventArgs args) { }
    }

    public static class GraphicsControlEvents
    {
        public delegate void RegisterControl(IntPtr control);
        public delegate void UnregisterControl(IntPtr control);
        public delegate void RefreshControlImage(IntPtr control, int x, int y, IntPtr image);
        public delegate void RefreshZOrder(IntPtr zOrderList);
    }

    /// <summary>A control a renderer paints into; it keeps the renderer's hooks for child widgets.</summary>
    public class GraphicsControl : Control
    {
        protected GraphicsControlEvents.RegisterControl RegisterControlHandler;
        protected GraphicsControlEvents.UnregisterControl UnregisterControlHandler;
        protected GraphicsControlEvents.RefreshControlImage RefreshControlImageHandler;
        protected GraphicsControlEvents.RefreshZOrder RefreshZOrderHandler;

        protected void SetRegisterControlEventHandler(GraphicsControlEvents.RegisterControl handler) { RegisterControlHandler = handler; }
        protected void SetUnregisterControlEventHandler(GraphicsControlEvents.UnregisterControl handler) { UnregisterControlHandler = handler; }
        protected void SetRefreshControlImageEventHandler(GraphicsControlEvents.RefreshControlImage handler) { RefreshControlImageHandler = handler; }
        protected void SetRefreshZOrderEventHandler(GraphicsControlEvents.RefreshZOrder handler) { RefreshZOrderHandler = handler; }
    }

    [Flags]
    public enum DialogStyle
    {
        None = 0,
        Modal = 1,
        Sizable = 2,
        Close = 4
    }

    public class WindowCloseEventArgs : EventArgs
    {
    }

    /// <summary>A dialog window; it keeps its content and raises BeforeClose when the user closes it.</summary>
    public class Dialog : Control
    {
        public enum DialogStartLocation
        {
            Center,
            Left
        }

        public string Text { get; set; }
        public Size Size { get; set; }
        public DialogStyle Style { get; set; }
        public DialogStartLocation StartLocation { get; set; }
        public Control Content { get; private set; }

        public event EventHandler<WindowCloseEventArgs> BeforeClose;

        public void SetControl(Control control)
        {
            Content = control;
        }

        public void Show(Control owner)
        {
            UIManager.Instance.OpenDialogs.Add(this);
        }

        /// <summary>The user closes the dialog.</summary>
        public void Close()
        {
            var handler = BeforeClose;
            if (handler != null)
                handler(this, new WindowCloseEventArgs());
            UIManager.Instance.OpenDialogs.Remove(this);
        }
    }

    public class HSplitContainer : Control
    {
        public float SplitPercent { get; set; }
        public Control Panel1 { get; private set; }

        public void SetPanel1(Control control, bool fill) { Panel1 = control; }
        public void SetPanel2(Control control, bool fill) { }
    }

    public enum GridViewAutoSizeMode { None, Updated, Fill }
    public enum GridViewStyles { Default }
    public enum GridViewColumnStyle { Default, Bold }
    public enum Alignment { MiddleLeft, MiddleCenter, MiddleRight }
    public enum TextWrap { None, Wrap }

    public class GridViewColumn
    {
        public int Width { get; set; }
        public GridViewAutoSizeMode AutoSizeMode { get; set; }
        public GridViewColumnStyle Style { get; set; }
        public string Text { get; set; }
    }

    public class GridViewRow
    {
        internal GridViewRow(int index)
        {
            Index = index;
        }

        public int Index { get; internal set; }
        public Alignment TextAlignment { get; set; }
        public GridViewAutoSizeMode AutoSizeMode { get; set; }
    }

    public class GridViewGroup
    {
        public GridViewGroup(GridViewRow header)
        {
            Header = header;
        }

        public GridViewRow Header { get; private set; }
        public List<GridViewRow> Children { get; } = new List<GridViewRow>();

        public void Collapse() { }
    }

    public class GridViewRowCollection : IEnumerable<GridViewRow>
    {
        private readonly GridView _grid;
        internal readonly List<GridViewRow> Rows = new List<GridViewRow>();

        internal GridViewRowCollection(GridView grid)
        {
            _grid = grid;
        }

        public int Count { get { return Rows.Count; } }

        public GridViewRow Add(GridViewAutoSizeMode mode)
        {
            var row = new GridViewRow(Rows.Count) { AutoSizeMode = mode };
            Rows.Add(row);
            return row;
        }

        /// <summary>Inserts a row; the rows and cells below it move down by one.</summary>
        public GridViewRow InsertAt(int index)
        {
            var row = new GridViewRow(index);
            Rows.Insert(index, row);
            for (int i = index + 1; i < Rows.Count; ++i)
                Rows[i].Index = i;
            _grid.Cells.ShiftRows(index);
            return row;
        }

        public IEnumerator<GridViewRow> GetEnumerator() { return Rows.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class GridViewCellCollection
    {
        private Dictionary<KeyValuePair<int, int>, GridViewCell> _cells = new Dictionary<KeyValuePair<int, int>, GridViewCell>();

        public GridViewCell this[int row, int column]
        {
            get
            {
                GridViewCell cell;
                return _cells.TryGetValue(new KeyValuePair<int, int>(row, column), out cell) ? cell : null;
            }
        }

        public void SetCell(int row, int column, GridViewCell cell)
        {
            cell.EndRowIndex = row;
            cell.EndColumnIndex = column;
            _cells[new KeyValuePair<int, int>(row, column)] = cell;
        }

        internal void ShiftRows(int fromRow)
        {
            var moved = new Dictionary<KeyValuePair<int, int>, GridViewCell>();
            foreach (var c in _cells)
            {
                int row = c.Key.Key >= fromRow ? c.Key.Key + 1 : c.Key.Key;
                c.Value.EndRowIndex = row;
                moved[new KeyValuePair<int, int>(row, c.Key.Value)] = c.Value;
            }
            _cells = moved;
        }

        internal void Clear() { _cells.Clear(); }
    }

    /// <summary>A grid of rows and cells; the host edits a cell through EditCell.</summary>
    public class GridView : Control
    {
        private readonly List<GridViewColumn> _columns = new List<GridViewColumn>();

        public GridView()
        {
            Rows = new GridViewRowCollection(this);
        }

        public bool ColumnHeadersVisible { get; set; }
        public GridViewStyles Style { get; set; }
        public GridViewRowCollection Rows { get; private set; }
        public GridViewCellCollection Cells { get; } = new GridViewCellCollection();
        public IList<GridViewColumn> Columns { get { return _columns; } }

        public int ColumnCount
        {
            get { return _columns.Count; }
            set
            {
                while (_columns.Count < value) _columns.Add(new GridViewColumn());
                while (_columns.Count > value) _columns.RemoveAt(_columns.Count - 1);
            }
        }

        public event EventHandler<GridViewCellEditEventArgs> AfterCellEdit;

        public void BeginUpdate() { }
        public void EndUpdate() { }

        public void Clear()
        {
            Rows.Rows.Clear();
            Cells.Clear();
        }

        /// <summary>The user edits a cell: the handlers see the new value and may change or cancel it; returns whether it was kept.</summary>
        public bool EditCell(int row, int column, object value)
        {
            GridViewCell cell = Cells[row, column];
            if (cell == null || cell.ReadOnly)
                return false;
            var args = new GridViewCellEditEventArgs(cell, value);
            var handler = AfterCellEdit;
            if (handler != null)
                handler(this, args);
            if (args.CancelEdit)
                return false;
            cell.Value = args.Value;
            return true;
        }
    }

    public class GridViewCellEditEventArgs : EventArgs
    {
        public GridViewCellEditEventArgs(GridViewCell cell, object value)
        {
            Cell = cell;
            Value = value;
        }

        public GridViewCell Cell { get; private set; }
        public object Value { get; set; }
        public bool CancelEdit { get; set; }
    }

    public abstract class GridViewCell
    {
        public object Tag { get; set; }
        public int EndRowIndex { get; internal set; }
        public int EndColumnIndex { get; internal set; }
        public bool ReadOnly { get; set; }
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public bool TabStop { get; set; }
        public Font Font { get; set; } = new Font();
        public string ToolTipText { get; set; }

        /// <summary>What the cell shows: its text, or its check state.</summary>
        public abstract object Value { get; set; }
    }

    public class GridViewTextCell : GridViewCell
    {
        public GridViewTextCell() : this("") { }
        public GridViewTextCell(string text) { Text = text; }

        public string Text { get; set; }
        public Alignment TextAlignment { get; set; }
        public TextWrap TextWrap { get; set; }
        public override object Value { get { return Text; } set { Text = Convert.ToString(value); } }
    }

    public class GridViewCheckBoxCell : GridViewCell
    {
        public bool Checked { get; set; }
        public override object Value { get { return Checked; } set { Checked = Convert.ToBoolean(value); } }
    }

    public class GridViewDropDownCell : GridViewCell
    {
        public GridViewDropDownCell(string text) { Text = text; }

        public string Text { get; set; }
        public void AddItems(string[] items) { }
        public override object Value { get { return Text; } set { Text = Convert.ToString(value); } }
    }

    public class GridViewColourDropDown : GridViewCell
    {
        public GridViewColourDropDown(int slotCount, Dialog owner)
        {
        }

        public string Text { get; set; }
        public bool AutoApply { get; set; }
        public IEnumerable<Color> Colors { get; set; }
        public override object Value { get { return Text; } set { Text = Convert.ToString(value); } }
    }
}

namespace Melmedex.UI.Toolkit.Drawing
{
    public struct Point
    {
        public Point(int x, int y) : this()
        {
            X = x; Y = y;
        }

        public int X { get; private set; }
        public int Y { get; private set; }
    }

    public struct Size
    {
        public Size(int width, int height) : this()
        {
            Width = width; Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
    }

    public class PaintEventArgs : Melmedex.UI.Toolkit.EventArgs
    {
    }

    public enum ImageFormat
    {
        Png,
        Bmp,
        Jpeg
    }

    public enum FontStyle
    {
        Regular,
        Bold
    }

    public class Font
    {
        public Font() { }

        public Font(Font prototype, FontStyle style)
        {
            Style = style;
        }

        public FontStyle Style { get; private set; }
    }
}

namespace Melmedex.UI.Dialogs
{
    using Melmedex.UI.Toolkit.Drawing;

    /// <summary>Asks on standard input for the file, the size and the format; end of input means Cancel.</summary>
    public static class ImageSaveDialog
    {
        public delegate string DrawImageDelegate(Size previewSize);

        public static DialogResult ShowImageSaveDialog(string initialFolder, DrawImageDelegate draw, out string file, out ImageFormat format, out Size size)
        {
            file = null;
            format = ImageFormat.Png;
            size = new Size(0, 0);
            Console.WriteLine("Save Image As (folder {0})", initialFolder);
            Console.Write("File: ");
            string name = Console.ReadLine();
            if (string.IsNullOrWhiteSpace(name))
                return DialogResult.Cancel;
            Console.Write("Size (width height) [640 480]: ");
            string sizeText = Console.ReadLine();
            if (sizeText == null)
                return DialogResult.Cancel;
            var parts = sizeText.Split(new[] { ' ', 'x', ',' }, StringSplitOptions.RemoveEmptyEntries);
            size = parts.Length == 2 ? new Size(int.Parse(parts[0]), int.Parse(parts[1])) : new Size(640, 480);
            Console.Write("Format (Png, Bmp) [from the file name]: ");
            string formatText = Console.ReadLine();
            if (formatText == null)
                return DialogResult.Cancel;
            if (formatText.Trim().Length == 0)
                formatText = Path.GetExtension(name).TrimStart('.');
            if (!Enum.TryParse(formatText.Trim(), true, out format))
                format = ImageFormat.Png;
            string preview = draw(new Size(160, 120));
            Console.WriteLine("Preview: {0} ({1} bytes)", preview, new FileInfo(preview).Length);
            file = Path.IsPathRooted(name) ? name : Path.Combine(initialFolder, name);
            return DialogResult.OK;
        }
    }
}
