using System;
using System.Collections.Generic;
using System.Linq;
using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Nodes;
using Melviren.SceneGraphChart.Properties;
using Xunit;
using Color = Melmedex.Utilities.Color;
using Vector3 = Melviren.SceneGraphChart.Properties.Vector3;

namespace Melviren.SceneGraphChart.Tests
{
    // J6: building a scene through NodeFactory.
    public class SceneTests
    {
        readonly NodeFactory _factory = new NodeFactory();

        [Fact]
        public void NodesKeepNamesChildrenReferencesAndTypedProperties()
        {
            var root = _factory.Create<Group>("root");
            var shape = _factory.Create<SimpleObject>(root, "shape");
            var symbol = _factory.Create<Symbol>();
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
            shape.OriginReset();
            Assert.False(shape.OriginIsDefined);
            Assert.Equal(new Vector3(0, 0, 0), shape.Origin);

            var clone = (SimpleObject)shape.Clone();
            Assert.NotEqual(shape.UniqueNodeId, clone.UniqueNodeId);
            Assert.Equal("a shape", clone.Label);
            root.Detach(shape);
            Assert.Empty(root);
        }
    }
}
