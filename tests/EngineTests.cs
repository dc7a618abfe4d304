using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Melmedex.Core.Events;
using Melmedex.UI;
using Melmedex.UI.Toolkit;
using Melviren.SceneGraphChart.Events;
using Melviren.SceneGraphChart.Nodes;
using Melviren.SceneGraphChart.View;
using Microsoft.Win32;
using Xunit;
using StandIn = SceneGraphChart.Components.StandIn;
using Vector3 = Melviren.SceneGraphChart.Properties.Vector3;

namespace Melviren.SceneGraphChart.Tests
{
    /// <summary>Collects the events its filter lets through.</summary>
    class Observer : IEventObserver, IEventFilter
    {
        /// <summary>
        /// The filter is chosen at construction; null lets every event through.
        /// </summary>
        readonly Func<IEvent, bool> _filter;
        public readonly List<IEvent> Events = new List<IEvent>();

        public Observer(EventManager bus, Func<IEvent, bool> filter = null)
        {
            _filter = filter ?? (e => true);
            // Subscribes at once, passing itself as both observer and filter, so events are
            // collected from construction on.
            bus.Subscribe(this, this);
        }

        public bool IsMatch(IEvent e) { return _filter(e); }
        public void Receive(IEvent e) { Events.Add(e); }
        /// <summary>
        /// Returns the recorded events of type T, in the order they arrived.
        /// </summary>
        public IEnumerable<T> Of<T>() { return Events.OfType<T>(); }
    }

    // Jobs the engine starts; the test plays the engine through what the add-in registered with it:
    // Selection, hover/tooltip/context menu/cursor, change notifications, pop-out, units,
    // engine messages, locale tracking.
    public class EngineTests
    {
        readonly NodeFactory _factory = new NodeFactory();

        [Fact]
        public void SelectionReachesTheEngineAndItsEchoTheView()
        {
            using (var host = new Host())
            {
                var view = host.OpenView();
                var engine = host.Engine;
                var root = _factory.Create<Group>("root");
                var a = _factory.Create<SimpleObject>(root, "a");
                var b = _factory.Create<SimpleObject>(root, "b");
                view.Bind = root;
                var selections = new Observer(host.UI.EventManager, e => e is UISelectionEvent);
                var selection = ((Window)view.Control).Renderer.Selection;
                // recordA carries subordinate 5 and context 7, and recordB carries neither; each
                // node has a single instance path under root.
                var recordA = new HitRecord(view.QueryByPath.GetNodePaths(a).Single(), a, 5ul, 7ul);
                var recordB = new HitRecord(view.QueryByPath.GetNodePaths(b).Single(), b);

                // The engine takes the entry at once, but the view hears of it only through the
                // echoed callback, which waits in the queue until ProcessQueue.
                selection.AddSelection(recordA);
                Assert.Equal(5ul, engine.Selection.Single().Subordinate);
                Assert.Empty(view.GetSelection<HitRecord>());
                host.UI.ProcessQueue();
                Assert.Equal(new[] { recordA }, view.GetSelection<HitRecord>());
                Assert.Single(selections.Events);

                // recordA is already selected, so the window adds only recordB and echoes only it;
                // the view then lists A followed by B.
                selection.AddSelection(new[] { recordA, recordB });
                host.UI.ProcessQueue();
                Assert.Equal(2, engine.Selection.Count);
                Assert.Equal(new[] { recordA, recordB }, view.GetSelection<HitRecord>());
                selection.RemSelection(new[] { recordA });
                host.UI.ProcessQueue();
                Assert.Equal(new[] { recordB }, view.GetSelection<HitRecord>());

                // The host drives the view's own selection calls.
                view.SetSelection(new[] { recordA });
                host.UI.ProcessQueue();
                Assert.Equal(new[] { recordA }, view.GetSelection<HitRecord>());
                view.RemoveSelection(new[] { recordA });
                host.UI.ProcessQueue();
                Assert.Empty(engine.Selection);
                view.AddSelection(new[] { recordB });
                host.UI.ProcessQueue();
                int events = selections.Events.Count;
                view.ClearSelection();
                host.UI.ProcessQueue();
                Assert.Empty(engine.Selection);
                Assert.Empty(view.GetSelection<HitRecord>());
                Assert.True(selections.Events.Count > events);
                // With nothing selected, the window neither clears nor echoes, so ProcessQueue
                // finds nothing to run and returns 0.
                selection.ClearSelection();
                Assert.Equal(0, host.UI.ProcessQueue());
                Assert.Throws<NullReferenceException>(() => selection.AddSelection(new HitRecord(new NodePath(), a)));
            }
        }

        /// <summary>
        /// Builds a renderer-side vector with only x set; y and z stay 0.
        /// </summary>
        static Components.Vector3 At(double x) { return new Components.Vector3 { x = x }; }

        [Fact]
        public void HoverSetsTheTransientSelectionAndTooltip()
        {
            using (var host = new Host())
            {
                var view = host.OpenView();
                var engine = host.Engine;
                var root = _factory.Create<Group>("root");
                var shape = _factory.Create<SimpleObject>(root, "shape");
                shape.Label = "the shape";
                view.Bind = root;
                var transient = new Observer(host.UI.EventManager, e => e is IUITransientSelectionEvent);
                string path = view.QueryByPath.GetNodePaths(shape).Single().Path;

                // A hover with subordinate 3 and a position whose x is 1.5 becomes the transient
                // selection, and the node's label becomes the tooltip.
                engine.ContextCallback.ContextChange(path, shape.Model, true, 3, false, 0, true, At(1.5), false, new Components.Pos());
                host.UI.ProcessQueue();
                Assert.Equal(shape, view.TransientSelection.Node);
                Assert.Equal(3ul, view.TransientSelection.SubObjectId);
                Assert.Equal(1.5f, view.TransientSelection.Position.Value.X);
                Assert.Equal("the shape", view.Control.ToolTipText);
                Assert.Equal("Transient Selection Changed", transient.Events.Single().Name);

                shape.Label = "";
                // With an empty label, the tooltip falls back to text that begins with the node's
                // type name and name.
                engine.ContextCallback.ContextChange(path, shape.Model, false, 0, false, 0, false, At(0), false, new Components.Pos());
                host.UI.ProcessQueue();
                Assert.StartsWith("SimpleObject: shape", view.Control.ToolTipText);

                // A tooltip delegate takes over the text; once the context is cleared, it is
                // called with null.
                view.TooltipDelegate = hit => hit == null ? "nothing" : "custom " + hit.Node.Name;
                engine.ContextCallback.ContextChange(path, shape.Model, false, 0, false, 0, false, At(0), false, new Components.Pos());
                host.UI.ProcessQueue();
                Assert.Equal("custom shape", view.Control.ToolTipText);
                engine.ContextCallback.ContextClear();
                host.UI.ProcessQueue();
                Assert.Null(view.TransientSelection);
                Assert.Equal("nothing", view.Control.ToolTipText);
                Assert.Equal("Transient Selection Cleared", transient.Events.Last().Name);
            }
        }

        [Fact]
        public void RightButtonReleaseShowsTheContextMenuUnlessTheWebViewIsEmbedded()
        {
            using (var host = new Host())
            {
                var view = host.OpenView();
                // A left-button release opens no menu, while a right-button release opens the menu
                // with its single Save Image As... entry.
                view.Control.RaiseMouseUp(new MouseEventArgs(Melmedex.UI.Toolkit.MouseButton.Left, 1, 1));
                Assert.Null(view.LastContextMenu);
                view.Control.RaiseMouseUp(new MouseEventArgs(Melmedex.UI.Toolkit.MouseButton.Right, 1, 1));
                Assert.Equal(new[] { "Save Image As..." }, view.LastContextMenu);

                var other = new SceneGraphView("other");
                host.UI.ActiveWorkspace.AddView(new Melmedex.UI.Views.HtmlView("WebUIView", other));
                // With this variable set, the view hosted inside the web view gets no menu, while
                // a view not hosted there still does; the finally block clears the variable so
                // later tests see the default.
                Environment.SetEnvironmentVariable("MELMEDEX_DISABLE_GRAPHICS_CONTEXT_MENU", "1");
                try
                {
                    other.Control.RaiseMouseUp(new MouseEventArgs(Melmedex.UI.Toolkit.MouseButton.Right, 1, 1));
                    Assert.Null(other.LastContextMenu);
                    var plain = new SceneGraphView("plain");
                    plain.Control.RaiseMouseUp(new MouseEventArgs(Melmedex.UI.Toolkit.MouseButton.Right, 2, 2));
                    Assert.NotNull(plain.LastContextMenu);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("MELMEDEX_DISABLE_GRAPHICS_CONTEXT_MENU", null);
                }
            }
        }

        [Fact]
        public void CursorChangeEventsSwitchTheCursorOrGoToListeners()
        {
            using (var host = new Host())
            {
                var view = host.OpenView();
                var engine = host.Engine;
                var root = _factory.Create<Group>("root");
                view.Bind = root;
                // Event-args nodes are typed by 200 plus the args kind, the same scheme the window
                // uses for lifetime events.
                var args = new StandIn.Node(200 + (int)Components.SceneEventArgsType.SceneEventArgsTypeCursorChangeEventArgs);
                args.Define("cursorType", "CursorType", Components.CursorType.CursorTypePan);
                engine.ModificationCallback.NodeEvent(root.Model, args);
                host.UI.ProcessQueue();
                Assert.EndsWith("cursorPan.png", view.Control.Cursor.Image.File);

                var listener = new HostTests.Listener();
                // Once an input listener is registered, the cursor change goes to it and is seen
                // as "cursor", and the cursor stays the pan cursor.
                view.RegisterInputEventListener(listener);
                args.Define("cursorType", "CursorType", Components.CursorType.CursorTypeDefault);
                engine.ModificationCallback.NodeEvent(root.Model, args);
                host.UI.ProcessQueue();
                Assert.Equal(new[] { "cursor" }, listener.Seen);
                Assert.EndsWith("cursorPan.png", view.Control.Cursor.Image.File);
            }
        }

        [Fact]
        public void ChangesAndDeletionsReachTheEventBusAndTheNodes()
        {
            using (var host = new Host())
            {
                var view = host.OpenView();
                var engine = host.Engine;
                var root = _factory.Create<Group>("root");
                var shape = _factory.Create<SimpleObject>(root, "shape");
                var outside = _factory.Create<SimpleObject>("outside");
                view.Bind = root;
                var changes = new Observer(host.UI.EventManager, new ModificationEventFilter().IsMatch);
                var nodeEvents = new Observer(host.UI.EventManager, new NodeEventFilter().IsMatch);

                shape.Origin = new Vector3(1, 2, 3);
                shape.Label = "label";
                // outside can't be reached from the bound root, so the window reports no change
                // for it.
                outside.Label = "not bound";
                host.UI.ProcessQueue();
                var changed = changes.Of<ModificationEvent>().ToList();
                Assert.Equal(new[] { "origin", "label" }, changed.Select(e => e.PropertyName.ToString()));
                Assert.Equal(shape, changed[0].Node);
                // Data gives the value only as the type it holds: the origin reads as a Vector3
                // but not as a Quaternion, and the label does not read as a Vector3.
                Assert.Equal(new Vector3(1, 2, 3), changed[0].Data.As<Vector3>());
                Assert.Null(changed[0].Data.As<Properties.Quaternion>());
                Assert.Null(changed[1].Data.As<Vector3>());

                var renderer = ((Window)view.Control).Renderer;
                renderer.WatchNodeForDeletion(shape);
                var deleted = new List<int>();
                var immediate = new List<object>();
                shape.OnNodeDeleted += (sender, e) => deleted.Add(((NodeDeletedArgs)e).NodeId);
                renderer.OnNodeEvent += (sender, e) => immediate.Add(e);
                // Detaching orphans the watched shape. The renderer's node event fires at once,
                // while the node's deletion handler and the bus event wait for the queue.
                root.Detach(shape);
                Assert.IsType<NodeLifetimeEventArgs>(immediate.Single());
                host.UI.ProcessQueue();
                Assert.Equal(new[] { (int)shape.UniqueNodeId }, deleted);
                Assert.Equal(new[] { (int)shape.UniqueNodeId }, ((NodeLifetimeEventArgs)nodeEvents.Of<NodeEvent>().Single().EventArgs).Deleted);

                int completed = 0;
                root.OnPendingUpdateCompleted += (sender, e) => completed++;
                // A pending-update-completed event raises the root node's handler once, and
                // neither observer picks up the other's event type.
                engine.ModificationCallback.NodeEvent(root.Model, new StandIn.Node(200 + (int)Components.SceneEventArgsType.SceneEventArgsTypePendingUpdateCompletedArgs));
                host.UI.ProcessQueue();
                Assert.Equal(1, completed);
                Assert.Empty(changes.Of<NodeEvent>());
                Assert.Empty(nodeEvents.Of<ModificationEvent>());
            }
        }

        [Fact]
        public void PopOutRequestAddsAViewThatClosingRemoves()
        {
            using (var host = new Host())
            {
                // A pop-out request from the engine only queues the new view, which appears after
                // ProcessQueue.
                StandIn.Engine.ControlFactory.CreateTopLevelControl(new Components.Window(), new Components.Size { width = 320, height = 200 });
                Assert.Empty(host.UI.ActiveWorkspace.Views);
                host.UI.ProcessQueue();
                var popout = (SceneGraphView)host.UI.ActiveWorkspace.Views.Single();
                Assert.StartsWith("Main.Popout.", popout.Name);
                var window = (Window)popout.Control;
                // Closing removes the view from the workspace, disposes it and drops its control's
                // renderer.
                popout.Close();
                Assert.Empty(host.UI.ActiveWorkspace.Views);
                Assert.True(popout.IsDisposed);
                Assert.Null(window.Renderer);
                // Each request gets a new number.
                StandIn.Engine.ControlFactory.CreateTopLevelControl(new Components.Window(), new Components.Size { width = 1, height = 1 });
                host.UI.ProcessQueue();
                string second = host.UI.ActiveWorkspace.Views.Single().Name;
                Assert.NotEqual(popout.Name, second);
                Assert.StartsWith("Main.Popout.", second);
            }
        }

        [Fact]
        public void UnitsComeFromTheHostAndFollowItsUnitEvents()
        {
            var units = new FrameworkUnits(true);
            Assert.True(units.IsConvertable("m", "mm"));
            Assert.False(units.IsConvertable("m", "kg"));
            Assert.False(units.IsConvertable("m", "no such unit"));
            double multiplier, offset;
            // Celsius to Fahrenheit is F = C × 1.8 + 32, so 100 °C gives 212 °F.
            units.GetConversionFactors("Temperature", "°C", "°F", out multiplier, out offset);
            Assert.Equal(1.8, multiplier, 9);
            Assert.Equal(32, offset, 9);
            // Assert.Throws requires exactly Exception here, both for units of different
            // quantities and for blank quantity names.
            Assert.Throws<Exception>(() => units.GetConversionFactors("Length", "m", "kg", out multiplier, out offset));
            string unit;
            units.GetDisplayUnits("Length", out unit);
            Assert.Equal("m", unit);
            Assert.True(units.IsConsistentQuantityUnit("Length", "km"));
            Assert.Throws<Exception>(() => units.GetDisplayUnits(" ", out unit));
            Assert.Throws<Exception>(() => units.IsConsistentQuantityUnit("", "m"));

            using (var host = new Host())
            {
                // The project-unit option counts only while the view is opened; the converter
                // keeps display in preferred units after the option is reset.
                OptionsHelper.UseProjectUnit = true;
                host.OpenView();
                OptionsHelper.UseProjectUnit = false;
                var engine = host.Engine;
                Assert.True(engine.UnitsConverter.GetDisplayInPreferredUnits());
                // A DisplayValuesAsDefined event of the units display category turns preferred
                // units off, and an event of another category leaves the same converter in place.
                EventManager.FrameworkInstance.Publish(new StandardEvent("DisplayValuesAsDefined", "UnitsDisplaySettingsChanged", "test"));
                Assert.False(engine.UnitsConverter.GetDisplayInPreferredUnits());
                var before = engine.UnitsConverter;
                EventManager.FrameworkInstance.Publish(new StandardEvent("DisplayValuesInProjectUnits", "SomethingElse", "test"));
                Assert.Same(before, engine.UnitsConverter);
                var references = new Melmedex.Core.DataModel.DataReferenceSet { new Melmedex.Core.DataModel.DataReference(Melmedex.Core.DataSpecs.TypeSpecAttribute.GetTypeString(typeof(Melmedex.Units.DataModel.UnitSystemEntity))) };
                // A data change that names the unit-system entity type replaces the converter, and
                // the new converter keeps the as-defined setting.
                EventManager.FrameworkInstance.Publish(new StandardDataEvent("Changed", "Data", references));
                Assert.NotSame(before, engine.UnitsConverter);
                Assert.False(engine.UnitsConverter.GetDisplayInPreferredUnits());
            }
        }

        [Fact]
        public void EngineMessagesArePublishedOnTheHostBus()
        {
            using (var host = new Host(false, "Software"))
            {
                var framework = new Observer(EventManager.FrameworkInstance, e => e is StandardMessageEvent || e is StandardExceptionEvent);
                // Before the add-in is loaded, engine messages go to the framework bus, and a
                // warning keeps its type and text.
                StandIn.Engine.ErrorHandler.Warning("careful", "details");
                var warning = framework.Of<StandardMessageEvent>().Single();
                Assert.Equal(Melmedex.Core.Messaging.MessageType.Warning, warning.Type);
                Assert.Equal("careful", warning.Message);
                EventManager.FrameworkInstance.Unsubscribe(framework);

                // After loading, messages go to the UI bus. An error becomes an exception event
                // whose message is the details text, a fatal error keeps its FatalError type, and
                // information arrives as a message event.
                host.Addin.Load(new GuiDefineContext());
                var ui = new Observer(host.UI.EventManager);
                StandIn.Engine.ErrorHandler.Error("failed", "because");
                StandIn.Engine.ErrorHandler.FatalError("fatal", "stop");
                StandIn.Engine.ErrorHandler.Information("note", "info");
                var errors = ui.Of<StandardExceptionEvent>().ToList();
                Assert.Equal("because", errors[0].Exception.Message);
                Assert.Equal(Melmedex.Core.Messaging.MessageType.FatalError, errors[1].Type);
                Assert.Equal("note", ui.Of<StandardMessageEvent>().Single().Message);
            }
        }

        [Fact]
        public void LocaleFollowsTheUsersLocaleWithBothFlags()
        {
            using (new Host())
            {
                var view = new SceneGraphView("tracking", SceneGraphView.CreationFlags.EnableSceneGraphLocale | SceneGraphView.CreationFlags.EnableLocaleChangeTracking);
                CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                try
                {
                    // Mono does not raise SystemEvents.UserPreferenceChanged; the event goes to the handler the view made.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                    // The handler is reached through the view's private field and private method
                    // by name, so renaming either breaks this test at run time.
                    object handler = typeof(SceneGraphView).GetField("_userPreferenceHandler", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
                    handler.GetType().GetMethod("SystemEvents_UserPreferencesChanged", BindingFlags.Instance | BindingFlags.NonPublic)
                           .Invoke(handler, new object[] { null, new UserPreferenceChangedEventArgs(UserPreferenceCategory.Locale) });
                    // The view's locale follows the culture current at the notice: German uses a
                    // comma for decimals and a dot for thousands.
                    Assert.Equal("de-DE", view.Locale.Culture);
                    Assert.Equal(',', view.Locale.Preferred.Decimal);
                    Assert.Equal('.', view.Locale.Preferred.Thousands);
                }
                finally
                {
                    // Restores the thread's culture so that later tests keep their number formats.
                    Thread.CurrentThread.CurrentCulture = culture;
                }
            }
        }
    }
}
