// Stand-in for the Melmedex host application: views and workspaces.
using System;
using System.Collections.Generic;
using System.Linq;
using Melmedex.UI.Toolkit;
using Melmedex.UI.Toolkit.Drawing;
using Melmedex.UI.Workspaces;

namespace Melmedex.UI.Views
{
    public enum ViewCategory
    {
        Graphics,
        SceneGraph
    }

    /// <summary>A view: a named control in a workspace, with a selection per item type.</summary>
    public class View : IDisposable
    {
        public delegate void OperationDelegate();

        private readonly Dictionary<Type, List<object>> _selection = new Dictionary<Type, List<object>>();
        private int _selectionTransactions;
        private bool _selectionChanged;
        protected string _tabText;

        public View(string name)
        {
            Name = name;
            _tabText = name;
        }

        public string Name { get; private set; }
        public virtual string ViewMenuText { get { return Name; } }
        public Control Control { get; set; }
        public Workspace Workspace { get; internal set; }
        public bool IsDisposed { get; private set; }

        public event EventHandler<Melmedex.UI.Toolkit.EventArgs> ViewClosed;

        /// <summary>The context-menu operations visible for this view, by priority; the host shows them.</summary>
        public IList<string> ShowContextMenu(Control sender)
        {
            LastContextMenu = UIManager.Instance.GuiOperations
                .Where(o => o.ContextMenuEntry != null && o.IsVisible(this))
                .OrderBy(o => o.ContextMenuEntry.Priority)
                .Select(o => o.Name).ToList();
            return LastContextMenu;
        }

        /// <summary>The entries of the context menu shown last, or null.</summary>
        public IList<string> LastContextMenu { get; private set; }

        // The host's selection calls; each goes through the overridable hook.
        public void AddSelection<T>(IEnumerable<T> items, bool fireEvent = true) { DoAddSelection(items, fireEvent); }
        public void RemoveSelection<T>(IEnumerable<T> items, bool fireEvent = true) { DoRemoveSelection(items, fireEvent); }
        public void SetSelection<T>(IEnumerable<T> items) { DoSetSelection(items); }
        public void ClearSelection(bool fireEvent = true) { DoClearSelection(fireEvent); }

        public List<T> GetSelection<T>()
        {
            return Items<T>().Cast<T>().ToList();
        }

        private List<object> Items<T>()
        {
            List<object> items;
            if (!_selection.TryGetValue(typeof(T), out items))
                _selection[typeof(T)] = items = new List<object>();
            return items;
        }

        protected virtual void DoAddSelection<T>(IEnumerable<T> items, bool fireEvent)
        {
            List<object> selected = Items<T>();
            foreach (T item in items)
                if (!selected.Contains(item))
                    selected.Add(item);
            SelectionChanged(fireEvent);
        }

        protected virtual void DoRemoveSelection<T>(IEnumerable<T> items, bool fireEvent)
        {
            foreach (T item in items)
                Items<T>().Remove(item);
            SelectionChanged(fireEvent);
        }

        protected virtual void DoRemoveSelection<T>(bool fireEvent)
        {
            Items<T>().Clear();
            SelectionChanged(fireEvent);
        }

        protected virtual void DoSetSelection<T>(IEnumerable<T> items)
        {
            Items<T>().Clear();
            Items<T>().AddRange(items.Cast<object>());
            SelectionChanged(true);
        }

        protected virtual void DoClearSelection(bool fireEvent)
        {
            _selection.Clear();
            SelectionChanged(fireEvent);
        }

        /// <summary>Selection events are held back until the transaction is disposed, then one is published.</summary>
        public IDisposable SelectionChangeTransaction
        {
            get
            {
                ++_selectionTransactions;
                return new SelectionTransaction(this);
            }
        }

        private void SelectionChanged(bool fireEvent)
        {
            if (!fireEvent)
                return;
            if (_selectionTransactions > 0)
                _selectionChanged = true;
            else
                UIManager.Instance.EventManager.Publish(new UISelectionEvent(this));
        }

        private class SelectionTransaction : IDisposable
        {
            private View _view;

            public SelectionTransaction(View view)
            {
                _view = view;
            }

            public void Dispose()
            {
                if (_view == null)
                    return;
                if (--_view._selectionTransactions == 0 && _view._selectionChanged)
                {
                    _view._selectionChanged = false;
                    _view.SelectionChanged(true);
                }
                _view = null;
            }
        }

        /// <summary>The user closes the view.</summary>
        public void Close()
        {
            var handler = ViewClosed;
            if (handler != null)
                handler(this, new Melmedex.UI.Toolkit.EventArgs());
        }

        public virtual void Dispose()
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            if (Control != null)
                Control.Dispose();
        }
    }

    public interface IEmbeddedView
    {
        View Host { get; }
    }

    /// <summary>A web page view that can be embedded in another view.</summary>
    public class HtmlView : View, IEmbeddedView
    {
        public HtmlView(string name, View host)
            : base(name)
        {
            Host = host;
        }

        public View Host { get; private set; }
    }
}

namespace Melmedex.UI.Workspaces
{
    using Melmedex.UI.Views;

    /// <summary>Holds views by name.</summary>
    public class Workspace
    {
        private readonly Dictionary<string, View> _views = new Dictionary<string, View>();

        public Workspace(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public IEnumerable<View> Views { get { return _views.Values.ToList(); } }

        public void AddView(View view)
        {
            _views.Add(view.Name, view);
            view.Workspace = this;
        }

        public void RegisterCustomerView(string category, View view, Point location, Size size, bool show)
        {
            AddView(view);
        }

        public void UnregisterCustomerView(string viewName)
        {
            View view;
            if (_views.TryGetValue(viewName, out view))
            {
                _views.Remove(viewName);
                view.Workspace = null;
            }
        }

        public View GetView(string viewName)
        {
            View view;
            return _views.TryGetValue(viewName, out view) ? view : null;
        }
    }
}
