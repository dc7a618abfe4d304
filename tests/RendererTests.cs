/*
 * Tests the renderer-side helpers against an offscreen renderer and throwaway image files. xUnit
 * makes a new instance for each test, so each test gets its own temporary folder and offscreen
 * renderer. Dispose releases the renderer and deletes the folder with everything written through
 * File and Png. The path tests bind a small tree to the renderer, query and edit it through node
 * paths, then unbind it. The image and schema tests paint PNGs pixel by pixel with Png and pass
 * them to the comparers and the Schema reader.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Melviren.SceneGraphChart.Nodes;
using Melviren.SceneGraphChart.Testing;
using Xunit;
using StandIn = SceneGraphChart.Components.StandIn;
using Bitmap = System.Drawing.Bitmap;

namespace Melviren.SceneGraphChart.Tests
{
    // Node paths, transactions, image comparison, the colour schema, the testing API.
    public class RendererTests : IDisposable
    {
        readonly NodeFactory _factory = new NodeFactory();
        /// <summary>
        /// A 64 by 48 offscreen renderer; its Renderer is bound, queried and given a schema in the
        /// tests, and Dispose releases it.
        /// </summary>
        readonly Offscreen _offscreen = new Offscreen(true, new Properties.Size(64, 48));
        /// <summary>
        /// The Guid, with its hyphens removed, makes the folder name unique to each test instance,
        /// so tests never share files.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), "sgc-tests-" + Guid.NewGuid().ToString("N"));

        public RendererTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            _offscreen.Dispose();
            // The renderer is disposed first; then the folder is deleted recursively with every
            // PNG and label file written into it.
            Directory.Delete(_folder, true);
        }

        string File(string name)
        {
            return Path.Combine(_folder, name);
        }

        /// <summary>
        /// Writes a width by height PNG into the test folder, asking colour for each pixel row by
        /// row, and returns its full path. For example, an 8 by 8 call paints 64 pixels.
        /// </summary>
        string Png(string name, int width, int height, Func<int, int, System.Drawing.Color> colour)
        {
            using (var bitmap = new Bitmap(width, height))
            {
                for (int y = 0; y < height; ++y)
                    for (int x = 0; x < width; ++x)
                        bitmap.SetPixel(x, y, colour(x, y));
                bitmap.Save(File(name), System.Drawing.Imaging.ImageFormat.Png);
            }
            return File(name);
        }

        [Fact]
        public void PathsQueryAndModifyTheBoundTree()
        {
            var root = _factory.Create<Group>("root");
            var a = _factory.Create<Group>(root, "a");
            var leaf = _factory.Create<SimpleObject>(a, "leaf");
            // Attaching leaf under a second group, b, gives it two parents, hence the two paths
            // asserted below.
            _factory.Create<Group>(root, "b").Attach(leaf);
            // Paths exist only while the tree is bound; after Unbind at the end, the same query
            // returns none.
            _offscreen.Renderer.Bind(root, _factory.Create<Core.SceneCapabilities>());
            var query = _offscreen.Renderer.QueryByPath;

            var paths = query.GetNodePaths(leaf).ToList();
            Assert.Equal(2, paths.Count);
            Assert.All(paths, p => Assert.True(query.IsLiveNode(p)));
            Assert.True(leaf == query.GetNodeByPath(paths[0], _factory));
            NodePath parent;
            Assert.True(query.GetParentPath(paths[0], out parent));
            // The first path runs through a, since its parent path resolves back to a.
            Assert.True(a == query.GetNodeByPath(parent, _factory));
            // Restricting the search to ancestor a keeps the path through a and drops the one
            // through b.
            Assert.Single(query.GetNodePaths<Node>(a, leaf));
            // A node whose path only begins with the ancestor's text is not under it.
            Node tank;
            do tank = _factory.Create<SimpleObject>(); while (!tank.UniqueNodeId.ToString().StartsWith(a.UniqueNodeId.ToString()));
            root.Attach(tank);
            Assert.Empty(query.GetNodePaths<Node>(a, tank));
            // One path for a plus two for leaf gives 3.
            Assert.Equal(3, query.GetNodePaths(new Node[] { a, leaf }).Count());
            NodePath top;
            // The root's only path has no parent, so GetParentPath reports false.
            Assert.False(query.GetParentPath(query.GetNodePaths(root).Single(), out top));

            var modify = _offscreen.Renderer.ModifyByPath;
            NodePath leafPath = query.GetNodePaths<Node>(a, leaf).Single();
            // InsertAbove puts a new Group between a and leaf and updates leafPath by ref so that
            // it runs through that group; parentOf relies on this on the next line.
            var inserted = modify.InsertAbove<Group>(ref leafPath, _factory);
            Assert.True(inserted == a.Single());
            Assert.True(inserted == query.GetNodeByPath(parentOf(query, leafPath), _factory));
            // InsertBelow puts a Group under leaf, making it leaf's only child.
            var below = modify.InsertBelow<Group>(ref leafPath, _factory);
            Assert.True(below == leaf.Single());
            // Removing the inserted group moves its child, leaf, back under a, and the removed
            // group is returned.
            Assert.True(inserted == modify.RemoveNodeReparentChildren(query.GetNodePaths(inserted).Single(), _factory));
            Assert.True(leaf == a.Single());
            // RemoveNode detaches leaf from a only; it stays under b, so one path remains and the
            // old path is no longer live.
            Assert.True(leaf == modify.RemoveNode(query.GetNodePaths<Node>(a, leaf).Single(), _factory));
            Assert.Single(query.GetNodePaths(leaf));
            Assert.False(query.IsLiveNode(leafPath));
            _offscreen.Renderer.Unbind();
            Assert.Empty(query.GetNodePaths(leaf));
        }

        /// <summary>
        /// Ignores whether a parent was found, so callers pass only paths that have one.
        /// </summary>
        static NodePath parentOf(QueryByNodePath query, NodePath path)
        {
            NodePath parent;
            query.GetParentPath(path, out parent);
            return parent;
        }

        [Fact]
        public void TransactionsNestAndIgnoreASecondDispose()
        {
            // Counts are read relative to the engine's current total, so transactions opened
            // before the test don't matter.
            int before = StandIn.Engine.TransactionCount;
            // Reading TransactionBoundary opens one transaction and the nested using opens a
            // second, hence before + 2 inside the block.
            var outer = _offscreen.Renderer.TransactionBoundary;
            using (new TransactionBoundary())
                Assert.Equal(before + 2, StandIn.Engine.TransactionCount);
            // Disposing outer twice closes it once, so the count returns to before and does not
            // drop below it.
            outer.Dispose();
            outer.Dispose();
            Assert.Equal(before, StandIn.Engine.TransactionCount);
        }

        [Fact]
        public void ImagesCompareEqualOrNotAndWriteADifferenceImage()
        {
            string blue = Png("blue.png", 8, 8, (x, y) => System.Drawing.Color.Blue);
            // Same as blue except for one red pixel at (4, 4).
            string dotted = Png("dot.png", 8, 8, (x, y) => x == 4 && y == 4 ? System.Drawing.Color.Red : System.Drawing.Color.Blue);

            Assert.Equal(0.0, ImageCompare.CompareImages(blue, blue, 0, File("same.png")));
            // One differing pixel out of 64, with zero tolerance, gives an error of 1/64 =
            // 0.015625; the difference image marks that pixel opaque red.
            Assert.Equal(1.0 / 64, ImageCompare.CompareImages(dotted, blue, 0, File("diff.png")));
            using (var diff = new Bitmap(File("diff.png")))
                Assert.Equal(System.Drawing.Color.FromArgb(255, 255, 0, 0), diff.GetPixel(4, 4));

            // With the default tolerance, a blue of 255 against 245 counts no differing pixels.
            // Setting jitter to 0 below makes the red dot count, again 1 of 64.
            HSLError same = ImageCompareHSL.CompareImages(blue, Png("nearly.png", 8, 8, (x, y) => System.Drawing.Color.FromArgb(0, 0, 245)), File("hsl.png"));
            Assert.Equal(0u, same.pixelCount);
            HSLError different = ImageCompareHSL.CompareImages(dotted, blue, new HSLToleranceClass { jitter = 0 }, File("hsl2.png"));
            Assert.Equal(1u, different.pixelCount);
            Assert.Equal(1.0 / 64, different.pixelError);
        }

        [Fact]
        public void SchemaReadsColoursAndColourMapsFromImageBlocks()
        {
            var gray = System.Drawing.Color.FromArgb(128, 128, 128);
            var white = System.Drawing.Color.White;
            // Blocks are indexed by block row, then column: 3 rows of 2.
            var blocks = new[,] { { System.Drawing.Color.Red, System.Drawing.Color.Lime }, { white, white }, { System.Drawing.Color.Blue, gray } };
            // The middle row is striped, so it holds no colours; its comment-only line takes up the row and nothing else.
            string image = Png("schema.png", 128, 192, (x, y) => y / 64 == 1 && x % 2 == 0 ? System.Drawing.Color.Black : blocks[y / 64, x / 64]);
            // Labels follow the block rows in order and the blocks along each row: Red and Green
            // on the first row, Heat and Gray on the third.
            System.IO.File.WriteAllText(File("labels.txt"), "Color.Red, Color.Green // first row\n// striped row\nColorMap.Heat, Color.Gray\n");
            var schema = new Schema(image, File("labels.txt"));

            Assert.Equal(new Melmedex.Utilities.Color(1f, 0f, 0f, 1f), schema.TryGetColor("Red"));
            // The label Green reads the Lime block (0, 255, 0), so names come from the labels and
            // not from the pixels.
            Assert.Equal(new Melmedex.Utilities.Color(0f, 1f, 0f, 1f), schema.TryGetColor("Green"));
            // Heat is labelled as a ColorMap, so it is not a single colour; as a map it yields the
            // third row's blue and gray blocks.
            Assert.Null(schema.TryGetColor("Heat"));
            Assert.Equal(new[] { new Melmedex.Utilities.Color(0f, 0f, 1f, 1f), new Melmedex.Utilities.Color(128, 128, 128, 255) }, schema.TryGetColorMap("Heat"));
            // The gamma adjustment raises each channel to its power.
            Assert.Equal(Math.Pow(128 / 255.0, 2), new Schema(image, File("labels.txt"), 2f).TryGetColor("Gray").RedF, 5);
            // A gamma of 0 is refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => new Schema(image, File("labels.txt"), 0f));
            System.IO.File.WriteAllText(File("wide.txt"), "Color.A, Color.B, Color.C\n");
            // Three labels on a line, against an image with two blocks per row, is refused.
            Assert.Throws<InvalidOperationException>(() => new Schema(image, File("wide.txt")));

            _offscreen.Renderer.ApplySchema(schema);
            var engineSide = StandIn.Window.Windows.Last().Schema;
            Melviren.SceneGraphChart.Components.Color found;
            Assert.True(engineSide.FindColor("Red", out found));
            Assert.Equal(1f, found.red);
            Assert.False(engineSide.FindColor("Blue", out found));
        }

        /// <summary>
        /// Inspector that logs each callback as a short text line and keeps each reference setter
        /// under its member name, so the test can write through it afterwards.
        /// </summary>
        class Recorder : IInspector<Node>
        {
            public readonly List<string> Seen = new List<string>();
            public override void DoBegin(Node node) { Seen.Add("node " + node.Name); }
            public override void DoEnd() { }
            public override void DoCompositeBegin(string name) { Seen.Add("composite " + name); }
            public override void DoCompositeEnd() { }
            public override void DoUnmanagedProperty(string name, Type valueType, ResetPropertyValue resetter, IsPropertyDefined isdefined) { Seen.Add("unmanaged " + name); }
            /// <summary>
            /// Logs the current value through getter, so a Width of 3f shows as "Width=3".
            /// </summary>
            public override void DoProperty(string name, Type valueType, GetPropertyValue getter, SetPropertyValue setter, ResetPropertyValue resetter, IsPropertyDefined isdefined) { Seen.Add("property " + name + "=" + getter()); }
            public readonly Dictionary<string, SetPropertyValue> ReferenceSetters = new Dictionary<string, SetPropertyValue>();
            public override void DoReference(string name, Type refType, GetPropertyValue getter, SetPropertyValue setter) { Seen.Add("reference " + name); ReferenceSetters[name] = setter; }
            /// <summary>
            /// Logs the list's current count, so one attached variable gives "Variables=1".
            /// </summary>
            public override void DoReferenceList(string name, Type valueType, EditReferenceList attacher, EditReferenceList detacher, ClearReferenceList clearRefList, GetReferenceList getRefList) { Seen.Add("list " + name + "=" + getRefList().Count()); }
        }

        [Fact]
        public void ReflectorVisitsEveryDeclaredMemberAndManipulatorsEveryNode()
        {
            var chart = _factory.Create<ChartXY>("chart");
            chart.Variables.Attach(_factory.Create<VariableXY>());
            chart.Crosshairs.Width = 3f;
            var first = new Recorder();
            var second = new Recorder();
            // MultiInspector passes each callback to both recorders, so their logs must match
            // entry for entry.
            new Reflector<Node>(new MultiInspector<Node>(new IInspector<Node>[] { first, second })).Inspect(chart);
            Assert.Equal(first.Seen, second.Seen);
            Assert.Contains("node chart", first.Seen);
            Assert.Contains("composite Crosshairs", first.Seen);
            Assert.Contains("property Width=3", first.Seen);
            Assert.Contains("reference AxisLeft", first.Seen);
            Assert.Contains("list Variables=1", first.Seen);
            // A reference typed as a base node type takes a derived node.
            var axis = _factory.Create<AxisContinuous>("axis");
            // Writes through the captured setter rather than through chart.AxisLeft.
            first.ReferenceSetters["AxisLeft"](axis);
            Assert.Equal(axis.UniqueNodeId, chart.AxisLeft.UniqueNodeId);

            var root = _factory.Create<Group>("root");
            var inner = _factory.Create<Group>(root, "inner");
            _factory.Create<Group>(inner, "deep");
            _factory.Create<SimpleObject>(root, "shape");
            var visited = new List<string>();
            // Apply<Group> runs only on Group nodes, depth first from root: root, inner, deep.
            // shape is a SimpleObject and is skipped.
            new SceneManipulators(root).Apply<Group>(g => visited.Add(g.Name));
            Assert.Equal(new[] { "root", "inner", "deep" }, visited);
            visited.Clear();
            // The predicate skips only inner's own action; its child, deep, is still visited, and
            // then shape.
            new SceneManipulators(root).Apply<Node>(n => visited.Add(n.Name), n => n.Name != "inner");
            Assert.Equal(new[] { "root", "deep", "shape" }, visited);
        }
    }
}
