/*
 * Checks how the host's spec factory maps the add-in's value types to the host's implementation
 * form and back. Immutable types such as bounding boxes and colours become nested member maps. A
 * single member is changed by building a new instance through the constructor tagged for it.
 * Vector specs accept text, lists and arrays of the right length and refuse the malformed
 * declarations below. Quantity specs convert to the host quantity with its value and unit.
 */
using System;
using System.Collections.Generic;
using Melmedex.Core.DataSpecs;
using Melviren.SceneGraphChart.DataSpecs;
using Melviren.SceneGraphChart.Properties;
using Xunit;

namespace Melviren.SceneGraphChart.Tests
{
    // The host's data specs on the add-in's value types.
    public class DataSpecTests
    {
        /// <summary>
        /// Converts with the spec made for the value's runtime type and casts the result to a
        /// member map, so it suits only specs that yield a dictionary; a null value throws before
        /// any spec is made.
        /// </summary>
        static Dictionary<string, object> Map(object value)
        {
            return (Dictionary<string, object>)SpecFactory.CreateDataSpec(value.GetType()).ConvertToImplementationType(value, null);
        }

        [Fact]
        public void ImmutableValueTypesGoToMemberMapsAndBack()
        {
            var box = new BoundingBox(new Vector3(1, 2, 3), new Vector3(4, 5, 6));
            DataSpec spec = SpecFactory.CreateDataSpec(typeof(BoundingBox));
            Assert.IsType<ComplexPropertySpec>(spec);

            var map = Map(box);
            // A member that is itself a value type nests as a map of its own: Max is (4, 5, 6), so
            // its Y entry is 5.0.
            Assert.Equal(5.0, ((Dictionary<string, object>)map["Max"])["Y"]);
            var back = (BoundingBox)spec.ConvertFromImplementationType(map);
            // The rebuilt box compares equal with ==, and a null value converts to null rather
            // than to an empty map.
            Assert.True(back == box);
            Assert.Null(spec.ConvertToImplementationType(null, null));

            var colour = (Color4)SpecFactory.CreateDataSpec(typeof(Color4)).ConvertFromImplementationType(Map(new Color4(ColorSpaceType.sRGB, 0.1, 0.2, 0.3, 0.4)));
            Assert.Equal(ColorSpaceType.sRGB, colour.Space);
            Assert.Equal(0.4, colour.Alpha);
        }

        [Fact]
        public void ImmutableMembersAreSetByRebuildingThroughTheTaggedConstructor()
        {
            var spec = (ComplexPropertySpec)SpecFactory.CreateDataSpec(typeof(Color3));
            Assert.True(spec.HasImmutableDeclaredType);
            var before = new Color3(ColorSpaceType.Gamma22, 0.1, 0.2, 0.3);
            // Setting Green returns a new Color3 with Red, Blue and the colour space copied over,
            // while the original instance is left as it was.
            var after = (Color3)spec.SetImmutableDeclaredObjectProperty(before, "Green", 0.9);
            Assert.Equal(new[] { 0.1, 0.9, 0.3 }, new[] { after.Red, after.Green, after.Blue });
            Assert.Equal(ColorSpaceType.Gamma22, after.Space);
            Assert.Equal(0.2, before.Green);

            // A nested path rebuilds the inner vector as well.
            var boxSpec = (ComplexPropertySpec)SpecFactory.CreateDataSpec(typeof(BoundingBox));
            // With a dotted path, Min is rebuilt with Z = 9 and the box is then rebuilt around it,
            // which gives Min (1, 2, 9).
            var box = (BoundingBox)boxSpec.SetImmutableDeclaredObjectProperty(new BoundingBox(new Vector3(1, 2, 3), new Vector3(4, 5, 6)), "Min.Z", 9.0);
            Assert.Equal(new Vector3(1, 2, 9), box.Min);
            Assert.Throws<MemberNotFoundException>(() => spec.SetImmutableDeclaredObjectProperty(before, "Hue", 1.0));

            // A mutable member is changed in place and kept in the rebuilt instance.
            var holder = (Holder)((ComplexPropertySpec)SpecFactory.CreateDataSpec(typeof(Holder))).SetImmutableDeclaredObjectProperty(new Holder(new Box()), "Inner.Size", 2.0);
            Assert.Equal(2.0, holder.Inner.Size);
        }

        /// <summary>
        /// Box has a setter and no tagged constructor, so its members are set in place.
        /// </summary>
        [ComplexPropertySpec]
        public class Box
        {
            [Spec] public double Size { get; set; }
        }

        /// <summary>
        /// Inner has no setter, so a change under Inner can only go through the constructor tagged
        /// with that member name.
        /// </summary>
        [ComplexPropertySpec]
        public class Holder
        {
            [ImmutableTypeConstructor("Inner")]
            public Holder(Box inner) { Inner = inner; }
            [Spec] public Box Inner { get; }
        }

        [Fact]
        public void VectorsConvertFromScriptTextListsAndArrays()
        {
            var spec = (VectorSpec<double>)SpecFactory.CreateDataSpec(typeof(Vector3));
            // Script text with three comma-separated numbers is accepted, so "1, 2.5, 3" gives Y =
            // 2.5; a list or an int array of three works as well.
            var fromText = (Dictionary<string, object>)spec.ConvertToImplementationType("1, 2.5, 3", null);
            Assert.Equal(2.5, fromText["Y"]);
            var fromList = (Dictionary<string, object>)spec.ConvertToImplementationType(new List<double> { 4, 5, 6 }, null);
            Assert.Equal(6.0, fromList["Z"]);
            Assert.Throws<FormatException>(() => spec.ConvertToImplementationType(new List<double> { 1, 2 }, null));
            Assert.Equal(new Vector3(7, 8, 9), spec.ConvertFromImplementationType(spec.ConvertToImplementationType(new[] { 7, 8, 9 }, null)));
            // A vector can't be changed member by member in place; from null,
            // SetImmutableDeclaredObjectProperty starts at zero, so setting Y to 2 gives (0, 2,
            // 0).
            Assert.Throws<InvalidOperationException>(() => spec.SetObjectMemberValue(new Vector3(), "X", 1.0, PropertyInclusionMode.All));
            Assert.Equal(new Vector3(0, 2, 0), spec.SetImmutableDeclaredObjectProperty(null, "Y", 2.0));
        }

        /// <summary>
        /// The indices 0 and 2 leave index 1 unused, and the VectorSpec constructor refuses this
        /// with FormatException.
        /// </summary>
        [VectorSpec(typeof(double))]
        public class Sparse
        {
            public Sparse(double a, double b) { }
            [VectorSpecIndex(0)] public double A { get { return 0; } }
            [VectorSpecIndex(2)] public double B { get { return 0; } }
        }

        [GenericVectorSpec]
        public class Pair<T, U>
        {
        }

        [Fact]
        public void MalformedVectorDeclarationsAreRefused()
        {
            Assert.Throws<FormatException>(() => new VectorSpec<double>(typeof(Sparse)));
            Assert.Throws<ArgumentException>(() => new GenericVectorSpecAttribute().CreateDataSpec(typeof(Pair<double, int>)));
            Assert.Throws<ArgumentException>(() => new GenericVectorSpecAttribute("V").CreateDataSpec(typeof(Pair<double, int>)));
        }

        [Fact]
        public void QuantitiesConvertToTheHostQuantityAndBack()
        {
            var spec = new QuantitySpec<Quantity<double>>();
            var core = (Melmedex.Core.Units.Quantity)spec.ConvertToImplementationType(new Quantity<double>(3.5, "Length", "m"), null);
            Assert.Equal(3.5, core.Value);
            Assert.Equal("m", core.Unit);
            var back = (Quantity<double>)spec.ConvertFromImplementationType(core);
            Assert.Equal("3.5,,m", back.ToString());
            // Only a host quantity converts back; a plain string such as "3.5 m" throws
            // FormatException.
            Assert.Throws<FormatException>(() => spec.ConvertFromImplementationType("3.5 m"));
            Assert.Equal(1.5, ((Melmedex.Core.Units.Quantity)new QuantitySpec<Quantity<float>>().ConvertToImplementationType(new Quantity<float>(1.5f, "Length", "m"), null)).Value);
            // An unsupported value type is refused when the spec is built, not when a value is
            // converted.
            Assert.Throws<NotSupportedException>(() => new QuantitySpec<Quantity<List<int>>>());
        }
    }
}
