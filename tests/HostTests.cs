/*
 * Tests that load the scene-graph add-in through a Host and check configuration paths, view
 * binding, input forwarding, image saving, the developer window and the renderer factory. Host
 * builds a UIManager and the add-in, loads the add-in with a renderer choice and optional GUI
 * definition, and on Dispose unloads it and clears the enabled features. Each test wraps its Host
 * in using, so features and registrations do not carry over into the next test. Several tests
 * change process-wide state: the default configuration, environment variables and Console.In.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Melmedex.Core.Addins;
using Melmedex.UI;
using Melmedex.UI.Toolkit;
using Melmedex.UI.Toolkit.Drawing;
using Melmedex.Utilities;
using Melviren.SceneGraphChart.Device;
using Melviren.SceneGraphChart.Nodes;
using Melviren.SceneGraphChart.View;
using Xunit;
using StandIn = SceneGraphChart.Components.StandIn;

namespace Melviren.SceneGraphChart.Tests
{
    /// <summary>The host: a UI manager on the test's thread and the add-in loaded as the host loads it.</summary>
    public class Host : IDisposable
    {
        /// <summary>A development run: the view's debug tooltip falls back to the hit record.</summary>
        static Host()
        {
            // Runs once per process, before any Host is constructed, so every load in these tests
            // sees the variable.
            Environment.SetEnvironmentVariable("MELMEDEX_FRAMEWORK_DEVELOPMENT", "1");
        }

        public readonly UIManager UI = new UIManager();
        public readonly SceneGraphAddin Addin = new SceneGraphAddin();

        /// <summary>
        /// Convenience form that always defines the GUI, with "Software" as the default renderer.
        /// </summary>
        public Host(string renderer = "Software", params string[] features)
            : this(true, renderer, features)
        {
        }

        public Host(bool defineGui, string renderer, params string[] features)
        {
            // Features go into the process-wide default configuration before Load, so the add-in
            // sees them while loading; Dispose clears the whole set, not only these.
            foreach (string feature in features)
                ApplicationConfiguration.DefaultConfiguration.EnabledFeatures.Add(feature);
            // The renderer choice travels as one key-value pair; the second Load with
            // GuiDefineContext is the step that registers views and operations, and is skipped
            // when defineGui is false.
            Addin.Load(new AddinLoadContext(new[] { new KeyValuePair<string, string>("Melviren.SceneGraph.UseRenderer", renderer) }));
            if (defineGui)
                Addin.Load(new GuiDefineContext());
        }

        public SceneGraphView OpenView()
        {
            // The cast fails with InvalidCastException if the UI returns another view type for
            // this name.
            return (SceneGraphView)UI.OpenView(SceneGraphView.ViewName);
        }

        /// <summary>
        /// The most recently created engine window, so read it right after creating a view; Last
        /// throws if no window exists yet.
        /// </summary>
        public StandIn.Window Engine { get { return StandIn.Window.Windows.Last(); } }

        public void Dispose()
        {
            // Unloads first, then clears the features that the constructor added.
            Addin.Unload(new AddinUnloadContext());
            ApplicationConfiguration.DefaultConfiguration.EnabledFeatures.Clear();
        }
    }

    // Add-in load, configuration, the view, window input, saving images, the developer window, the renderer factory.
    public class HostTests
    {
        /// <summary>
        /// xUnit builds a new HostTests instance for each test, so each test gets its own factory.
        /// </summary>
        readonly NodeFactory _factory = new NodeFactory();

        [Fact]
        public void AddinLoadsDefinesItsGuiAndUnloads()
        {
            using (var host = new Host("Software"))
            {
                Assert.True(Directory.Exists(SystemConfig.MelmedexTemporaryDirectory));
                Assert.True(SceneGraphAddin.SessionSettings.UseSoftwareGL());
                Assert.True(StandIn.Engine.Configuration.UseSoftwareGL());
                Assert.NotNull(StandIn.Engine.ErrorHandler);
                Assert.NotNull(StandIn.Engine.ControlFactory);
                // Unregistering removes the control factory from the engine while the host is
                // still loaded.
                ControlFactory.Unregister();
                Assert.Null(StandIn.Engine.ControlFactory);
                Assert.Equal(typeof(SceneGraphView), host.UI.RegisteredViews["GraphScene"]);
                Assert.Contains("Save Image As...", host.UI.GuiOperations.Select(o => o.Name));
                Assert.Contains("CoreAddins/SceneGraphChart", Melmedex.Core.Locale.TranslationFile.Loaded);
            }
            // After Dispose the engine configuration is gone and no GUI operations remain
            // registered.
            Assert.Null(StandIn.Engine.Configuration);
            Assert.Empty(UIManager.Instance.GuiOperations);
            using (new Host("Hardware"))
                Assert.True(SceneGraphAddin.SessionSettings.UseSoftwareGL()); // the setting stays for the process
        }

        [Fact]
        public void ConfigurationResolvesTheShippedLayoutAndRefusesMissingParts()
        {
            // Checks against the installed layout under the configured root; the two-flag form
            // fails and names the missing SceneGraph_tests.ini.
            var config = new SystemConfig(false);
            string root = ApplicationConfiguration.DefaultConfiguration.WorkbenchInstallRootDirectoryPath;
            Assert.Equal(root + "/Framework/Chart/Textures", config.ImagePath());
            Assert.True(File.Exists(config.DebugControlFile()));
            Assert.True(Directory.Exists(config.TempDirPath()));
            Assert.Contains("SceneGraph_tests.ini", Assert.Throws<Exception>(() => new SystemConfig(true, true)).Message);

            // An empty, uniquely named temporary folder used as the install root to show which
            // check fails first.
            string empty = Path.Combine(Path.GetTempPath(), "sgc-layout-" + Guid.NewGuid().ToString("N"));
            ApplicationConfiguration.DefaultConfiguration.WorkbenchInstallRootDirectoryPath = empty;
            try
            {
                // With nothing present, the image path is reported; once Textures and Fonts exist,
                // the next failure is the DebugControl path, which shows the order of the checks.
                Assert.Contains("Image Path", Assert.Throws<Exception>(() => new SystemConfig(false)).Message);
                Directory.CreateDirectory(empty + "/Framework/Chart/Textures");
                Directory.CreateDirectory(empty + "/Framework/Chart/Fonts");
                Assert.Contains("DebugControl Path", Assert.Throws<Exception>(() => new SystemConfig(false)).Message);
            }
            finally
            {
                // Restores the real root so later tests see the shipped layout again.
                ApplicationConfiguration.DefaultConfiguration.WorkbenchInstallRootDirectoryPath = root;
                Directory.Delete(empty, true);
            }

            // A build-tree layout driven by three environment variables: textures and the ini
            // under src, fonts under bin; these variables are left set after the test.
            string tree = Path.Combine(Path.GetTempPath(), "sgc-tree-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tree + "/src/Core/etc/Textures");
            Directory.CreateDirectory(tree + "/bin/etc/Fonts");
            File.WriteAllText(tree + "/src/Core/etc/SceneGraph_tests.ini", "");
            Environment.SetEnvironmentVariable("GFX_TESTLOG_DIRECTORY", tree + "/log");
            Environment.SetEnvironmentVariable("GFX_SOURCE_DIRECTORY", tree + "/src");
            Environment.SetEnvironmentVariable("GFX_OUTPUT_DIRECTORY", tree + "/bin");
            var build = new Testing.BuildTreeConfig();
            Assert.Equal(tree + "/bin/etc/Fonts", build.FontPath());
            Assert.True(Directory.Exists(build.TempDirPath()));
            // With the ini removed, BuildTreeConfig fails on the DebugControl path, so that check
            // depends on this file.
            File.Delete(tree + "/src/Core/etc/SceneGraph_tests.ini");
            Assert.Contains("DebugControl Path", Assert.Throws<Exception>(() => new Testing.BuildTreeConfig()).Message);
            // The tree is left behind if an assertion above fails.
            Directory.Delete(tree, true);
        }

        [Fact]
        public void ViewBindsAndReportsLocaleAndDevice()
        {
            using (var host = new Host())
            {
                // Created directly with locale enabled and geometry shaders disabled; the flags
                // decide what the engine window reports.
                var view = new SceneGraphView("locale view", SceneGraphView.CreationFlags.EnableSceneGraphLocale | SceneGraphView.CreationFlags.DisableGeometryShaders);
                // Captured now because opening another view later makes Engine return a different
                // window.
                var engine = host.Engine;
                Assert.True(engine.FormatRequest.software);
                var root = _factory.Create<Group>("root");
                view.Bind = root;
                // Binding a group makes the engine root carry the same node id.
                Assert.Equal(root.UniqueNodeId, (ulong)engine.Root.Id());
                Assert.Equal(view.Capabilities.UniqueNodeId, (ulong)engine.Capabilities.Id());
                Assert.Equal(view.Locale.UniqueNodeId, (ulong)engine.Locale.Id());
                Assert.Equal(System.Globalization.CultureInfo.CurrentCulture.Name, view.Locale.Culture);
                // Compares only the first character of the current culture's decimal separator.
                Assert.Equal(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0], view.Locale.Preferred.Decimal);
                Assert.Equal(Vendor.MESA, view.DeviceVendor);
                Assert.Equal(new Device.Version(4, 5, 0), view.VersionOpenGL);
                Assert.Equal(Feature.None, view.DeviceFeatures & Feature.OpenGL_GeometryShader);
                // A view opened without the disable flag does report geometry shader support.
                Assert.NotEqual(Feature.None, host.OpenView().DeviceFeatures & Feature.OpenGL_GeometryShader);
                // The window of the view just opened, since Engine returns the last one created.
                var plain = host.Engine;
                // Unbinding clears the root but keeps the locale node.
                view.Bind = null;
                Assert.Null(engine.Root);
                Assert.NotNull(engine.Locale);

                ((SceneGraphView)host.UI.ActiveWorkspace.GetView(SceneGraphView.ViewName)).Bind = root;
                // The view opened through the UI was made without the locale flag, so its window
                // has no locale even after binding.
                Assert.Null(plain.Locale);
                // Building a view off the test's thread throws InvalidOperationException, which
                // Wait wraps in AggregateException.
                var error = Assert.Throws<AggregateException>(() => Task.Run(() => new SceneGraphView("off thread")).Wait());
                Assert.IsType<InvalidOperationException>(error.InnerException);
            }
        }

        /// <summary>
        /// Records each callback as a short string so a test can compare both which events arrived
        /// and their order; down, wheel and key include X, Delta and KeyValue.
        /// </summary>
        internal class Listener : InputEventListener
        {
            public readonly List<string> Seen = new List<string>();
            public void OnMouseEnter(Melmedex.UI.Toolkit.EventArgs args) { Seen.Add("enter"); }
            public void OnMouseLeave(Melmedex.UI.Toolkit.EventArgs args) { Seen.Add("leave"); }
            public void OnMouseDown(MouseEventArgs args) { Seen.Add("down " + args.X); }
            public void OnMouseUp(MouseEventArgs args) { Seen.Add("up"); }
            public void OnMouseMove(MouseEventArgs args) { Seen.Add("move"); }
            public void OnMouseWheel(MouseEventArgs args) { Seen.Add("wheel " + args.Delta); }
            public void OnKeyDown(KeyEventArgs args) { Seen.Add("key " + args.KeyValue); }
            public void OnKeyUp(KeyEventArgs args) { Seen.Add("keyup"); }
            public void OnMouseDoubleClick(MouseEventArgs args) { Seen.Add("double"); }
            public void OnCursorChange(Cursor cursor) { Seen.Add("cursor"); }
        }

        [Fact]
        public void InputReachesTheRendererAndListenersWhoTakeOverTheCursor()
        {
            using (var host = new Host())
            {
                var view = host.OpenView();
                var engine = host.Engine;
                var window = (Window)view.Control;
                // Resizes before painting so the renderer already has the 300x200 size.
                window.RaiseSizeChanged(300, 200);
                window.RaisePaint();
                // Control and Shift map to ModifierCtrl and ModifierShift, a wheel event without
                // keys maps to ModifierNone, and Keys.Menu maps to ModifierAlt.
                window.RaiseMouseDown(new MouseEventArgs(Melmedex.UI.Toolkit.MouseButton.Middle, 3, 4, 0, Keys.Control | Keys.Shift));
                window.RaiseMouseWheel(new MouseEventArgs(Melmedex.UI.Toolkit.MouseButton.None, 3, 4, -120));
                window.RaiseKeyDown(new KeyEventArgs(65, Keys.Menu));
                Assert.Equal(300u, window.Renderer.Size.width);
                Assert.Contains("Resize 300x200", engine.Input);
                Assert.Contains("Paint " + window.Handle, engine.Input);
                Assert.Contains("MouseDown MouseMiddle 3,4 " + (Components.Modifier.ModifierCtrl | Components.Modifier.ModifierShift), engine.Input);
                Assert.Contains("MouseWheel -120 3,4 ModifierNone", engine.Input);
                Assert.Contains("KeyDown 65 ModifierAlt", engine.Input);

                // Set before any listener is registered, so this cursor reaches the window.
                var cursor = new Cursor(null);
                window.SetCursor(cursor);
                Assert.Same(cursor, window.Cursor);
                var listener = new Listener();
                IDisposable registration = view.RegisterInputEventListener(listener);
                // Registering the same listener a second time throws ArgumentException.
                Assert.Throws<ArgumentException>(() => view.RegisterInputEventListener(listener));
                window.RaiseMouseEnter();
                window.RaiseMouseDown(new MouseEventArgs(Melmedex.UI.Toolkit.MouseButton.Left, 7, 8));
                window.RaiseMouseDoubleClick(new MouseEventArgs(Melmedex.UI.Toolkit.MouseButton.Left, 7, 8));
                // With a listener registered, a cursor change goes to OnCursorChange and the
                // window keeps its earlier cursor.
                window.SetCursor(Cursors.Default);
                // No "up" or "move" entries appear because no such events were raised.
                Assert.Equal(new[] { "enter", "down 7", "double", "cursor" }, listener.Seen);
                Assert.Same(cursor, window.Cursor);
                // Disposing twice must not throw; afterwards the leave event reaches only the
                // engine, so the count stays at four.
                registration.Dispose();
                registration.Dispose();
                window.RaiseMouseLeave();
                Assert.Equal(4, listener.Seen.Count);
                Assert.Contains("MouseLeave", engine.Input);
            }
        }

        [Fact]
        public void ImagesAreSavedAsAskedAndOtherRequestsRefused()
        {
            // A unique folder per run, so parallel or repeated runs do not collide.
            string folder = Path.Combine(Path.GetTempPath(), "sgc-save-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            using (var host = new Host())
            {
                var view = host.OpenView();
                // The saved PNG is read back with System.Drawing to check that the requested 40x30
                // size was kept.
                view.SaveImage(folder + "/a.png", new Size(40, 30), ImageFormat.Png);
                using (var image = new System.Drawing.Bitmap(folder + "/a.png"))
                    Assert.Equal(new System.Drawing.Size(40, 30), image.Size);
                // PrintScene takes the format before the size, the reverse of SaveImage.
                Gui.PrintScene.Invoke(view, folder + "/b.bmp", ImageFormat.Bmp, new Size(8, 6));
                // BMP files begin with the "BM" signature, so the first byte is 'B'.
                Assert.Equal((byte)'B', File.ReadAllBytes(folder + "/b.bmp")[0]);
                // An empty path ends in NullReferenceException and JPEG is refused with Exception.
                Assert.Throws<NullReferenceException>(() => view.SaveImage("", new Size(8, 6), ImageFormat.Png));
                Assert.Throws<Exception>(() => view.SaveImage(folder + "/c.jpg", new Size(8, 6), ImageFormat.Jpeg));

                // "Save Image As..." asks the host dialog, which reads standard input.
                var saveAs = host.UI.GuiOperations.Single(o => o.Name == "Save Image As...");
                // Offered only for a scene graph view, not for a plain view.
                Assert.True(saveAs.IsVisible(view));
                Assert.False(saveAs.IsVisible(new Melmedex.UI.Views.View("other")));
                TextReader input = Console.In;
                try
                {
                    // Scripted standard input: the path line, a "20 10" size line, then a blank
                    // line; the second call with empty input must return without throwing.
                    Console.SetIn(new StringReader(folder + "/d.bmp\n20 10\n\n"));
                    saveAs.Invoke(view);
                    Console.SetIn(new StringReader(""));
                    saveAs.Invoke(view);
                }
                finally
                {
                    // Restores the original standard input even when an invoke throws.
                    Console.SetIn(input);
                }
                using (var image = new System.Drawing.Bitmap(folder + "/d.bmp"))
                    Assert.Equal(new System.Drawing.Size(20, 10), image.Size);
                // After the dialog save, the project UI folder option equals the folder that was
                // used.
                Assert.Equal(folder, OptionsHelper.GetProjectFileUIFolder());
            }
            // An offscreen renderer saves directly, without any view or UI manager.
            using (var offscreen = new Offscreen(true, new Properties.Size(16, 12)))
            {
                offscreen.Renderer.SaveImage(folder + "/e.png", 16, 12, Renderer.ImageFormat.Png);
                Assert.True(File.Exists(folder + "/e.png"));
            }
            // The folder is left behind if an assertion above fails.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Expects exactly one open dialog whose content is a split container with the grid in its
        /// first panel; Single throws otherwise.
        /// </summary>
        static GridView Grid(UIManager ui)
        {
            return (GridView)((HSplitContainer)ui.OpenDialogs.Single().Content).Panel1;
        }

        static int Row(GridView grid, string name)
        {
            // Returns the first row whose column 0 text equals name, skipping rows with an empty
            // first cell; First throws InvalidOperationException when none match.
            return grid.Rows.First(r => grid.Cells[r.Index, 0] != null && (string)grid.Cells[r.Index, 0].Value == name).Index;
        }

        [Fact]
        public void DeveloperWindowListsTheSceneAndEditsIt()
        {
            // The extra feature is what makes the developer operations visible.
            using (var host = new Host("Software", "SceneGraph.Developer.Tree"))
            {
                var view = host.OpenView();
                var root = _factory.Create<Group>("root");
                var shape = _factory.Create<SimpleObject>(root, "shape");
                // A style whose colour map's colour list is unset.
                _factory.Create<VariableRenderStyle>(root, "style");
                view.Bind = root;
                var full = host.UI.GuiOperations.Single(o => o.Name.StartsWith("DEVELOPER: FULL"));
                Assert.True(full.IsVisible(view));
                full.Invoke(view);
                var grid = Grid(host.UI);
                int label = Row(grid, "Label");
                // Column 2 holds the value; the edit is applied to the node, and column 1 of that
                // row then holds true.
                Assert.True(grid.EditCell(label, 2, "edited"));
                Assert.Equal("edited", root.Label);
                Assert.True((bool)grid.Cells[label, 1].Value);

                root.Label = "changed in code";
                // The grid shows a change made in code only after the UI queue is processed.
                host.UI.ProcessQueue();
                Assert.Equal("changed in code", grid.Cells[label, 2].Value);

                // Closing and reopening gives a fresh grid that still writes through to the node.
                host.UI.OpenDialogs.Single().Close();
                full.Invoke(view);
                grid = Grid(host.UI);
                Assert.True(grid.EditCell(Row(grid, "Label"), 2, "again"));
                Assert.Equal("again", root.Label);

                var light = host.UI.GuiOperations.Single(o => o.Name.StartsWith("DEVELOPER: LIGHT"));
                light.Invoke(view);
                grid = Grid(host.UI);
                // The light view lists only type rows, marked by "[" and starting with the type
                // name, in scene order.
                Assert.Equal(new[] { "Group", "SimpleObject", "VariableRenderStyle" }, grid.Rows.Select(r => (string)grid.Cells[r.Index, 0].Value).Where(t => t.Contains("[")).Select(t => t.Split(' ')[0]));
                // The light view has no Label row, so Row throws.
                Assert.Throws<InvalidOperationException>(() => Row(grid, "Label"));
            }
            // Without the feature, the full developer operation stays hidden.
            using (var host = new Host())
                Assert.False(host.UI.GuiOperations.Single(o => o.Name.StartsWith("DEVELOPER: FULL")).IsVisible(host.OpenView()));
        }

        [Fact]
        public void RendererFactoryIsHandedToTheEngine()
        {
            using (var host = new Host())
            {
                var view = host.OpenView();
                // Registering a factory on the view is enough for the engine window to hold one.
                var factory = new Components.BoostSharedPtr();
                view.RegisterRendererFactory(factory);
                Assert.NotNull(host.Engine.RendererFactory);
            }
        }
    }
}
