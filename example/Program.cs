/*
 * Runs the add-in from start to end in a console: the first argument, when given, becomes the
 * renderer setting passed to the load, and every later argument is added to the enabled features
 * before loading. It then opens the scene view, binds a chart built by BuildChart, sends a resize
 * and a click to the view's control, and invokes each GUI operation visible for the view, printing
 * its outcome and any dialogs it opened. Finally it processes queued UI tasks, unbinds the scene,
 * unloads the add-in and returns 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melmedex.Core.Addins;
using Melmedex.UI;
using Melmedex.UI.Toolkit;
using Melviren.SceneGraphChart;
using Melviren.SceneGraphChart.Nodes;
using Melviren.SceneGraphChart.Properties;
using Melviren.SceneGraphChart.View;
using Melviren.TabularData;

namespace Melviren.SceneGraphChart.Example
{
    /// <summary>
    /// Does the host's part: loads the add-in, opens its scene view, binds a small chart, delivers input,
    /// runs the GUI operations visible for the view and unloads the add-in.
    /// Arguments: [renderer setting, e.g. Software] [host features to turn on, e.g. SceneGraph.Developer.Tree]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Created before the add-in loads; the listings of registered views and operations
            // below are read from this instance.
            var ui = new UIManager();
            // Skip(1) leaves out the renderer argument, and the features are added before Load
            // runs.
            foreach (string feature in args.Skip(1))
                Melmedex.Utilities.ApplicationConfiguration.DefaultConfiguration.EnabledFeatures.Add(feature);
            var settings = new List<KeyValuePair<string, string>>();
            // With no arguments the list stays empty and no renderer setting is passed.
            if (args.Length > 0)
                settings.Add(new KeyValuePair<string, string>("Melviren.SceneGraph.UseRenderer", args[0]));

            var addin = new SceneGraphAddin();
            addin.Load(new AddinLoadContext(settings));
            addin.Load(new GuiDefineContext());
            Console.WriteLine("Loaded the add-in; renderer setting: {0}", args.Length > 0 ? args[0] : "(none)");
            Console.WriteLine("Registered views: {0}", string.Join(", ", ui.RegisteredViews.Keys));
            Console.WriteLine("Registered operations: {0}", string.Join(", ", ui.GuiOperations.Select(o => o.Name)));

            // The cast throws InvalidCastException if the opened view is not a SceneGraphView.
            var view = (SceneGraphView)ui.OpenView(SceneGraphView.ViewName);
            Console.WriteLine("Opened view {0} ({1}) in workspace {2}", view.Name, view.ViewMenuText, view.Workspace.Name);
            Console.WriteLine("Device: {0}, OpenGL {1}, GLSL {2}, features {3}, supported hardware {4}",
                view.DeviceVendor, view.VersionOpenGL, view.VersionGLSL, view.DeviceFeatures, view.DeviceIsSupportedHardware);

            var root = BuildChart(new NodeFactory());
            view.Bind = root;
            Console.WriteLine("Bound scene:");
            Print(root, "  ");

            // A resize to 640x480, then a press and release at its centre, 320,240; the size
            // printed after is read from the control cast to Window, which throws if the control
            // is another type.
            view.Control.RaiseSizeChanged(640, 480);
            view.Control.RaiseMouseDown(new MouseEventArgs(Melmedex.UI.Toolkit.MouseButton.Left, 320, 240));
            view.Control.RaiseMouseUp(new MouseEventArgs(Melmedex.UI.Toolkit.MouseButton.Left, 320, 240));
            var size = ((Window)view.Control).Renderer.Size;
            Console.WriteLine("Resized to {0}x{1} and clicked at 320,240", size.width, size.height);

            // ToList takes the visible operations before any is invoked, so operations that change
            // the list do not disturb the loop; each runs inside try, so a failure is printed as
            // its message and the loop goes on.
            foreach (GuiOperationInfo operation in ui.GuiOperations.Where(o => o.IsVisible(view)).ToList())
            {
                try
                {
                    // The dialog count before the call lets Skip(dialogs) below list only dialogs
                    // added after it.
                    int dialogs = ui.OpenDialogs.Count;
                    operation.Invoke(view);
                    Console.WriteLine("Ran \"{0}\": done", operation.Name);
                    // The casts expect each new dialog to hold an HSplitContainer with a GridView
                    // as its first panel; otherwise the catch prints the message right after
                    // "done" has already been printed.
                    foreach (Dialog dialog in ui.OpenDialogs.Skip(dialogs))
                        Console.WriteLine("  shows \"{0}\" with {1} rows", dialog.Text, ((GridView)((HSplitContainer)dialog.Content).Panel1).Rows.Count);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Ran \"{0}\": {1}", operation.Name, e.Message);
                }
            }
            // ProcessQueue returns the number of tasks it ran, which is printed.
            Console.WriteLine("Processed {0} queued UI tasks", ui.ProcessQueue());

            // Unbinds the scene before the add-in is unloaded.
            view.Bind = null;
            addin.Unload(new AddinUnloadContext());
            Console.WriteLine("Unloaded the add-in");
            return 0;
        }

        /// <summary>A chart with two axes and one series with data, and a legend with an entry for the series.</summary>
        static Node BuildChart(NodeFactory factory)
        {
            // Only the chart and legend are created under root; the axes, series, data and entry
            // are created without a parent and are reached through the properties and lists they
            // are set on.
            var root = factory.Create<Group>("scene");
            var chart = factory.Create<ChartXY>(root, "chart");
            var time = factory.Create<AxisContinuous>("time");
            time.QuantityType = "Time";
            time.Unit = "s";
            // Only the time axis gets a range, 0 to 4 s, matching the x data below; the height
            // axis keeps whatever default it has.
            time.Range = new Quantity<MinMax<double>>(new MinMax<double>(0, 4), "Time", "s");
            var height = factory.Create<AxisContinuous>("height");
            height.QuantityType = "Length";
            height.Unit = "m";
            chart.AxisBottom = time;
            chart.AxisLeft = height;

            var series = factory.Create<VariableXY>("height over time");
            series.XData = factory.Create<VariableData>("t");
            // Each SetVariableData call gets the values plus a second, empty list of the same type
            // and unit; x runs from 0 to 4 s in steps of 1 and y is 4.9·t² m, e.g. 4.9 × 3² = 44.1
            // at t = 3.
            series.XData.SetVariableData(new VariableValues(new object[] { 0.0, 1.0, 2.0, 3.0, 4.0 }, DatamType.TYPE_DOUBLE, "s"),
                                         new VariableValues(new object[0], DatamType.TYPE_DOUBLE, "s"));
            series.YData = factory.Create<VariableData>("h");
            series.YData.SetVariableData(new VariableValues(new object[] { 0.0, 4.9, 19.6, 44.1, 78.4 }, DatamType.TYPE_DOUBLE, "m"),
                                         new VariableValues(new object[0], DatamType.TYPE_DOUBLE, "m"));
            series.Style = factory.Create<VariableRenderStyle>("line");
            series.Style.Style = Melviren.SceneGraphChart.Components.VariableStyle.VariableStyleLine;
            chart.Variables.Attach(series);

            var legend = factory.Create<Legend>(root, "legend");
            var entry = factory.Create<ChartLegendEntry>("height");
            // Reuses the style and y data set on the series and the left axis rather than creating
            // new nodes.
            entry.Style = series.Style;
            entry.Data = series.YData;
            entry.Axis = height;
            legend.Entries.Attach(entry);
            return root;
        }

        /// <summary>
        /// Writes one line per node, depth first, indenting two more spaces per level; the children
        /// come from enumerating the node.
        /// </summary>
        static void Print(Node node, string indent)
        {
            Console.WriteLine("{0}{1} \"{2}\"{3}", indent, node.GetType().Name, node.Name, Describe(node));
            foreach (Node child in node)
                Print(child, indent + "  ");
        }

        /// <summary>
        /// Adds detail only for ChartXY and Legend nodes and an empty string for any other; the
        /// chart branch reads both axes and every series's x and y data, so it expects all of them
        /// to be set.
        /// </summary>
        static string Describe(Node node)
        {
            var chart = node as ChartXY;
            if (chart != null)
                return string.Format(": bottom axis \"{0}\", left axis \"{1}\", series {2}", chart.AxisBottom.Name, chart.AxisLeft.Name,
                    string.Join(", ", chart.Variables.Select(v => string.Format("\"{0}\" x [{1}] y [{2}] {3}", v.Name, string.Join(" ", v.XData.Data), string.Join(" ", v.YData.Data), v.YData.Unit))));
            var legend = node as Legend;
            if (legend != null)
                return string.Format(": entries {0}", string.Join(", ", legend.Entries.Select(e => "\"" + e.Name + "\"")));
            return "";
        }
    }
}
