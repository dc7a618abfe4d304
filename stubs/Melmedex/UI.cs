// Stand-in for the Melmedex host application: the UI manager, add-in registration of GUI operations and views,
// GUI operation contexts and the UI events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Melmedex.Core.Events;
using Melmedex.UI.Attributes;
using Melmedex.UI.Toolkit;
using Melmedex.UI.Views;
using Melmedex.UI.Workspaces;
using Melmedex.Utilities;

namespace Melmedex.UI
{
    /// <summary>
    /// The UI thread is the thread that created the manager; work queued for it runs when the host
    /// pumps the queue with ProcessQueue.
    /// </summary>
    public class UIManager
    {
        private readonly Thread _uiThread;
        private readonly Queue<KeyValuePair<string, Action>> _queue = new Queue<KeyValuePair<string, Action>>();

        public UIManager()
        {
            _uiThread = Thread.CurrentThread;
            Instance = this;
            ActiveWorkspace = new Workspace("Main");
        }

        public static UIManager Instance { get; private set; }

        public static bool IsRunningInteractively { get; set; } = true;

        public static void AssertIsUIThread(string message = "Not on the UI thread.")
        {
            if (Instance == null || Thread.CurrentThread != Instance._uiThread)
                throw new InvalidOperationException(message);
        }

        public EventManager EventManager { get; } = new EventManager();

        public MainWindow MainWindow { get; } = new MainWindow();

        /// <summary>The dialogs shown and not closed.</summary>
        public IList<Dialog> OpenDialogs { get; } = new List<Dialog>();

        public Workspace ActiveWorkspace { get; set; }

        public Workspace GetActiveWorkspace()
        {
            return ActiveWorkspace;
        }

        public void InvokeAsync(string name, Action action)
        {
            lock (_queue)
                _queue.Enqueue(new KeyValuePair<string, Action>(name, action));
        }

        /// <summary>Runs the queued work, and the work it queues, on the UI thread; returns how many items ran.</summary>
        public int ProcessQueue()
        {
            AssertIsUIThread("The UI queue is processed on the UI thread only.");
            int count = 0;
            while (true)
            {
                KeyValuePair<string, Action> item;
                lock (_queue)
                {
                    if (_queue.Count == 0)
                        return count;
                    item = _queue.Dequeue();
                }
                item.Value();
                ++count;
            }
        }

        /// <summary>The GUI operations registered by the add-ins, in registration order.</summary>
        public IList<GuiOperationInfo> GuiOperations { get; } = new List<GuiOperationInfo>();

        /// <summary>The views registered by the add-ins, by name.</summary>
        public IDictionary<string, Type> RegisteredViews { get; } = new Dictionary<string, Type>();

        /// <summary>Creates the registered view of that name and adds it to the active workspace.</summary>
        public View OpenView(string name)
        {
            AssertIsUIThread("Views are opened on the UI thread.");
            Type type;
            if (!RegisteredViews.TryGetValue(name, out type))
                throw new ArgumentException(string.Format("No view named {0} is registered.", name));
            View view = (View)Activator.CreateInstance(type, name);
            ActiveWorkspace.AddView(view);
            return view;
        }

        internal void Register(Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes())
            {
                var op = type.GetCustomAttribute<GuiOperationAttribute>();
                if (op != null && !type.IsAbstract && typeof(GuiOperation).IsAssignableFrom(type) && !GuiOperations.Any(o => o.Type == type))
                    GuiOperations.Add(new GuiOperationInfo(type, op.Name));
                var view = type.GetCustomAttribute<RegisterViewAttribute>();
                if (view != null)
                    RegisteredViews[view.Name] = type;
            }
        }

        internal void Unregister(Assembly assembly)
        {
            foreach (var op in GuiOperations.Where(o => o.Type.Assembly == assembly).ToList())
                GuiOperations.Remove(op);
            foreach (var view in RegisteredViews.Where(v => v.Value.Assembly == assembly).ToList())
                RegisteredViews.Remove(view.Key);
        }
    }

    public class MainWindow
    {
        public Control Window { get; } = new Control();
    }

    /// <summary>Registers the commands of the calling assembly with the host.</summary>
    public class CommandManager
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RegisterAllFromExecutingAssembly()
        {
            UIManager.Instance.Register(Assembly.GetCallingAssembly());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UnregisterAllFromExecutingAssembly()
        {
            UIManager.Instance.Unregister(Assembly.GetCallingAssembly());
        }
    }

    public interface IDefineGui
    {
        void Load(GuiDefineContext context);
    }

    /// <summary>Registers the GUI operations and views of the calling assembly with the host.</summary>
    public class GuiDefineContext
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RegisterAllFromExecutingAssembly()
        {
            UIManager.Instance.Register(Assembly.GetCallingAssembly());
        }
    }

    /// <summary>A registered GUI operation, as the host lists, shows and invokes it.</summary>
    public class GuiOperationInfo
    {
        internal GuiOperationInfo(Type type, string name)
        {
            Type = type;
            Name = name;
            Visibility = type.GetCustomAttribute<VisibilityAttribute>();
            ContextMenuEntry = type.GetCustomAttribute<ContextMenuEntryAttribute>();
        }

        public Type Type { get; private set; }
        public string Name { get; private set; }
        public VisibilityAttribute Visibility { get; private set; }
        public ContextMenuEntryAttribute ContextMenuEntry { get; private set; }

        /// <summary>Off when its feature is not turned on in the host's configuration; else the operation decides.</summary>
        public bool IsVisible(View view)
        {
            if (Visibility != null && !string.IsNullOrEmpty(Visibility.Feature)
                && !ApplicationConfiguration.DefaultConfiguration.EnabledFeatures.Contains(Visibility.Feature))
                return false;
            var context = new GuiInformationContext(view);
            ((GuiOperation)Activator.CreateInstance(Type)).GuiItemCallBack(context);
            return context.Visible;
        }

        public void Invoke(View view)
        {
            ((GuiOperation)Activator.CreateInstance(Type)).Invoke(new GuiOperationContext(view));
        }
    }

    public abstract class GuiOperation
    {
        public virtual void GuiItemCallBack(GuiInformationContext context)
        {
        }

        public abstract void Invoke(GuiOperationContext context);
    }

    public class GuiInformationContext
    {
        public GuiInformationContext(View view)
        {
            View = view;
        }

        public View View { get; private set; }

        /// <summary>False until the operation says otherwise.</summary>
        public bool Visible { get; set; }
    }

    public class GuiOperationContext
    {
        public GuiOperationContext(View view)
        {
            View = view;
        }

        public View View { get; private set; }
    }

    public enum DialogResult
    {
        None,
        OK,
        Cancel
    }

    public static class OptionsHelper
    {
        private static string _projectFileUIFolder = Environment.CurrentDirectory;

        public static bool UseProjectUnit { get; set; }

        public static string GetProjectFileUIFolder()
        {
            return _projectFileUIFolder;
        }

        public static void SetProjectFileUIFolder(string folder)
        {
            _projectFileUIFolder = folder;
        }
    }

    public class UISelectionEvent : StandardEvent
    {
        public UISelectionEvent(View view)
            : base("Selection Changed", "UI", view.Name)
        {
            View = view;
        }

        public View View { get; private set; }
    }

    public interface IUITransientSelectionEvent
    {
        View View { get; }
    }

    public class UITransientSelectionChangeEvent<T> : StandardEvent, IUITransientSelectionEvent
    {
        public UITransientSelectionChangeEvent(View view, T item)
            : base("Transient Selection Changed", "UI", view.Name)
        {
            View = view;
        }

        public View View { get; private set; }
    }

    public class UITransientSelectionClearEvent : StandardEvent, IUITransientSelectionEvent
    {
        public UITransientSelectionClearEvent(View view)
            : base("Transient Selection Cleared", "UI", view.Name)
        {
            View = view;
        }

        public View View { get; private set; }
    }
}

namespace Melmedex.UI.Attributes
{
    [Flags]
    public enum AttributeOptions
    {
        None = 0,
        Menu = 1,
        ContextMenu = 2,
        ShownInUI = 4,
        ShownInGui = 8,
        ShownInCpp = 16
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class GuiOperationAttribute : Attribute
    {
        public GuiOperationAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class VisibilityAttribute : Attribute
    {
        public VisibilityAttribute(AttributeOptions options)
        {
        }

        public string Feature { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ContextMenuEntryAttribute : Attribute
    {
        public string ContextMenuName { get; set; }
        public float Priority { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RegisterViewAttribute : Attribute
    {
        public RegisterViewAttribute(string name, ViewCategory category)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
