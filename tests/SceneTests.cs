/*
 * Builds nodes through a NodeFactory and checks that what is set on them reads back. It covers
 * names and children, typed properties with their defined flags and resets, composite property
 * groups, and chart axes, series, markers and legend entries. It also covers the triad helper's
 * orientation. Most tests only set and read values. The composite test also binds a node to a view
 * in a Host and collects the modification events that ForceModified raises once the UI queue is
 * processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.View;
using Melviren.SceneGraphChart.Nodes;
using Melviren.SceneGraphChart.Properties;
using Xunit;
using Color = Melmedex.Utilities.Color;
using Vector3 = Melviren.SceneGraphChart.Properties.Vector3;
using RelativeViewport = Melviren.SceneGraphChart.Properties.RelativeViewport;

namespace Melviren.SceneGraphChart.Tests
{
    // Building a scene through NodeFactory; charts; scene objects.
    public class SceneTests
    {
        readonly NodeFactory _factory = new NodeFactory();

        [Fact]
        public void NodesKeepNamesChildrenReferencesAndTypedProperties()
        {
            var root = _factory.Create<Group>("root");
            var shape = _factory.Create<SimpleObject>(root, "shape");
            var symbol = _factory.Create<Symbol>();
            // Shape refers to another node, while Color, Origin and Label are typed properties.
            shape.Shape = symbol;
            shape.Color = new Color(0.25f, 0.5f, 0.75f, 1f);
            shape.Origin = new Vector3(1, 2, 3);
            shape.Label = "a shape";

            Assert.Equal(new[] { "shape" }, root.Select(n => n.Name));
            Assert.IsType<SimpleObject>(root.Single());
            Assert.Equal(symbol, shape.Shape);
            Assert.Equal(new Color(0.25f, 0.5f, 0.75f, 1f), shape.Color);
            Assert.Equal(new Vector3(1, 2, 3), shape.Origin);
            Assert.Equal("a shape", shape.Label);
            Assert.True(shape.OriginIsDefined);
            Assert.Equal("origin", shape.OriginName.ToString());
            // OriginReset clears the defined flag, and Origin then reads the zero vector instead
            // of the value set above.
            shape.OriginReset();
            Assert.False(shape.OriginIsDefined);
            Assert.Equal(new Vector3(0, 0, 0), shape.Origin);

            // The clone gets a new node id but keeps property values such as Label.
            var clone = (SimpleObject)shape.Clone();
            Assert.NotEqual(shape.UniqueNodeId, clone.UniqueNodeId);
            Assert.Equal("a shape", clone.Label);
            root.Detach(shape);
            Assert.Empty(root);
        }
    
        [Fact]
        public void MistakesAreRefusedWithTheirOwnExceptions()
        {
            var chart = _factory.Create<ChartXY>();
            // ChartXY has no reference named legend, so attaching to it throws.
            Assert.Throws<Node.UnknownReference>(() => chart.AttachToRef("legend", _factory.Create<RenderStyle>()));
            Assert.Throws<NodeFactory.UnknownNodeTypeExcept>(() => _factory.Create<Anonymous>());
            // A property read or written as another type than it holds.
            var data = _factory.Create<VariableData>();
            data.Unit = "m";
            // LineStyle and FillStyle read a node's PropertyMap under a group name. VariableData
            // has no line Width to read, while setting a fill pattern on the style's line group is
            // refused as the wrong type.
            Assert.Throws<Node.UnknownProperty>(() => new LineStyle(data.PropertyMap, "line").Width);
            var style = _factory.Create<VariableRenderStyle>();
            Assert.Throws<Node.InvalidPropertyType>(() => new FillStyle(style.PropertyMap, "line").Style = FillPattern.FillPatternSolid);
        }

        [Fact]
        public void CompositesReadAndResetTheirGroup()
        {
            var style = _factory.Create<VariableRenderStyle>();
            // Line, Fill, Bar and ColorMap are composites: each groups its properties under its
            // own name within the same node.
            style.Line.Width = 2.5f;
            style.Line.Color = new Color(1f, 0f, 0f, 1f);
            style.Fill.Style = FillPattern.FillPatternCross;
            style.Bar.TopSize = 4f;
            style.ColorMap.Colors = new[] { new Color(0f, 0f, 1f, 1f), new Color(0f, 1f, 0f, 1f) };
            style.ColorMap.Weightings = new[] { 0.25, 0.75 };
            Assert.Equal(2.5f, style.Line.Width);
            Assert.Equal(FillPattern.FillPatternCross, style.Fill.Style);
            Assert.Equal(new[] { new Color(0f, 0f, 1f, 1f), new Color(0f, 1f, 0f, 1f) }, style.ColorMap.Colors);
            Assert.Equal(new[] { 0.25, 0.75 }, style.ColorMap.Weightings);
            Assert.True(style.LineIsDefined);
            // LineReset clears every property in the line group and leaves the fill group defined.
            style.LineReset();
            Assert.False(style.Line.WidthIsDefined);
            Assert.False(style.Line.ColorIsDefined);
            Assert.True(style.Fill.StyleIsDefined);

            // Touching a composite of a bound node notices each property of its group; one without members, none.
            using (var host = new Host())
            {
                // The style is bound to an opened view so that ForceModified raises events the
                // observer can see.
                host.OpenView().Bind = style;
                // The observer keeps only the events that ModificationEventFilter matches.
                var changes = new Observer(host.UI.EventManager, new ModificationEventFilter().IsMatch);
                style.FillForceModified();
                style.TextForceModified();
                // Queued events are delivered only when ProcessQueue runs, so the assertions
                // follow it.
                host.UI.ProcessQueue();
                // Sorting the names makes the check independent of delivery order; fill yields its
                // three properties.
                Assert.Equal(new[] { "fill.base", "fill.color", "fill.style" },
                             changes.Of<ModificationEvent>().Select(e => e.PropertyName.ToString()).OrderBy(n => n));
            }
        }

        [Fact]
        public void ChartKeepsAxesSeriesDataStylesMarkersAndLegendEntries()
        {
            var chart = _factory.Create<ChartXY>();
            var x = _factory.Create<AxisContinuous>();
            var y = _factory.Create<AxisDiscrete>();
            chart.AxisBottom = x;
            chart.AxisLeft = y;
            // A continuous axis takes a Quantity range with a quantity name and unit; a discrete
            // axis takes labels and a uint range.
            x.Range = new Quantity<MinMax<double>>(new MinMax<double>(0, 10), "Length", "m");
            x.Unit = "m";
            y.AxisLabels = new[] { "low", "high" };
            y.Range = new MinMax<uint>(0, 1);

            var series = _factory.Create<VariableXY>();
            chart.Variables.Attach(series);
            series.XData = _factory.Create<VariableData>();
            // The values 1, 2 and 3 in metres go in as the first argument, with an empty second
            // set; Data then returns the first set.
            series.XData.SetVariableData(new Melviren.TabularData.VariableValues(new object[] { 1.0, 2.0, 3.0 }, Melviren.TabularData.DatamType.TYPE_DOUBLE, "m"),
                                         new Melviren.TabularData.VariableValues(new object[0], Melviren.TabularData.DatamType.TYPE_DOUBLE, "m"));
            series.Style = _factory.Create<VariableRenderStyle>();
            series.Style.Style = VariableStyle.VariableStyleLine;

            var marker = _factory.Create<MarkerBar>();
            marker.Axis = x;
            marker.MarkerValue = new Quantity<double>(5, "Length", "m");
            chart.MarkerBars.Attach(marker);

            var legend = _factory.Create<Legend>();
            var entry = _factory.Create<ChartLegendEntry>();
            // The entry refers to the series' own style and data nodes, so the check below
            // compares the very same data node.
            entry.Style = series.Style;
            entry.Data = series.XData;
            legend.Entries.Attach(entry);

            Assert.Equal(x, chart.AxisBottom);
            Assert.IsType<AxisDiscrete>(chart.AxisLeft);
            Assert.Null(chart.AxisTop);
            // Range prints as minimum, maximum, quantity and unit joined by commas.
            Assert.Equal("0,10,Length,m", chart.AxisBottom is AxisContinuous ? ((AxisContinuous)chart.AxisBottom).Range.ToString() : null);
            Assert.Equal(new[] { "low", "high" }, y.AxisLabels);
            Assert.Equal("0,1", y.Range.ToString());
            Assert.Equal(new[] { series }, chart.Variables);
            Assert.Equal(new[] { 1.0, 2.0, 3.0 }, series.XData.Data);
            Assert.Equal("m", series.XData.Unit);
            Assert.Equal(VariableStyle.VariableStyleLine, series.Style.Style);
            Assert.Equal("5,Length,m", chart.MarkerBars.Single().MarkerValue.ToString());
            Assert.Equal(series.XData, ((ChartLegendEntry)legend.Entries.Single()).Data);
            // Clear detaches every series from the list.
            chart.Variables.Clear();
            Assert.Empty(chart.Variables);
        }

        [Fact]
        public void VariableDataRefusesNonScalarQuantityAndStringData()
        {
            var data = _factory.Create<VariableData>();
            var values = new Melviren.TabularData.VariableValues(new object[] { "a" }, Melviren.TabularData.DatamType.TYPE_STRING, "");
            // String values are refused outright.
            Assert.Throws<ArrayData.InvalidDataType>(() => data.SetVariableData(values, values));
            var vectors = new Melviren.TabularData.VariableValues(new object[] { 1.0, 2.0, 3.0, 4.0 }, Melviren.TabularData.DatamType.TYPE_DOUBLE, "m", (Melviren.TabularData.Dimensions)1);
            // Four doubles marked as dimension 1 are vector values, which SetVariableData refuses
            // when no component is given.
            Assert.Throws<ArrayData.ScalarDataExpected>(() => data.SetVariableData(vectors, vectors));
            // Choosing component Y takes the second value of each pair: (1, 2) and (3, 4) give 2.0
            // and 4.0.
            data.SetVariableData(vectors, vectors, ArrayData.Component.Y);
            Assert.Equal(new[] { 2.0, 4.0 }, data.Data);
            // A null first argument throws NullReferenceException even when a component is given.
            Assert.Throws<NullReferenceException>(() => data.SetVariableData(null, vectors, ArrayData.Component.X));
        }

        [Fact]
        public void TriadBuildsThreeArrowsUnderOneGroup()
        {
            var triad = new Common.TriadGroup(_factory);
            // Triad lists the three arrows in X, Y, Z order.
            Assert.Equal(new[] { triad.XAxis, triad.YAxis, triad.ZAxis }, triad.Triad);
            Assert.Equal(SymbolShape.SymbolShape3DArrow, triad.XAxis.Shape.Shape);
            // The X and Z arrows have equal shapes, both 3D arrow symbols.
            Assert.Equal(triad.XAxis.Shape, triad.ZAxis.Shape);
            Assert.Equal(Melmedex.Utilities.Palette.Green, triad.YAxis.Color);

            // Pointing the triad along +X turns Z onto X and X onto -Z.
            triad.Orientation = new Vector3(2, 0, 0);
            // (2, 0, 0) is not of unit length, yet Z comes out as (1, 0, 0), so the orientation is
            // normalised. X at (0, 0, -1) and Y at (0, 1, 0) keep the frame right-handed.
            AssertClose(new Vector3(1, 0, 0), triad.ZAxis.Orientation);
            AssertClose(new Vector3(0, 0, -1), triad.XAxis.Orientation);
            AssertClose(new Vector3(0, 1, 0), triad.YAxis.Orientation);
            triad.Orientation = new Vector3(0, 0, -1);
            AssertClose(new Vector3(0, 0, -1), triad.ZAxis.Orientation);
        }

        /// <summary>
        /// Passes when the summed absolute component differences stay below 1e-9, and prints the
        /// actual vector on failure.
        /// </summary>
        static void AssertClose(Vector3 expected, Vector3 actual)
        {
            Assert.True(Math.Abs(expected.X - actual.X) + Math.Abs(expected.Y - actual.Y) + Math.Abs(expected.Z - actual.Z) < 1e-9, actual.ToString());
        }

        [Fact]
        public void SceneObjectsKeepWhatWasSet()
        {
            var viewport = _factory.Create<Viewport>();
            // X.X and Width.DefinedAs set parts of the relative viewport; comparing ToString
            // checks the whole value after it is stored in the viewport and read back.
            var dims = new RelativeViewport();
            dims.X.X = 0.25f;
            dims.Width.DefinedAs = SizeDefinition.SizeDefinitionFraction;
            viewport.Dimensions = dims;
            viewport.Background = new Color(0.5f, 0.5f, 0.5f, 1f);
            Assert.Equal(dims.ToString(), viewport.Dimensions.ToString());
            Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), viewport.Background);

            var capabilities = _factory.Create<Core.SceneCapabilities>();
            var locale = _factory.Create<Core.Locale>();
            // Only the Preferred locale is set; Invariant stays undefined.
            locale.Preferred.Decimal = ',';
            Assert.Equal(',', locale.Preferred.Decimal);
            Assert.False(locale.Invariant.DecimalIsDefined);
            capabilities.TranslucencyFactor = 0.5f;
            Assert.Equal(0.5f, capabilities.TranslucencyFactor);
            // A property that was never set reports that it is not defined.
            Assert.False(capabilities.DeferredRenderingIsDefined);
        }
    }
}
