/*
 * Tests the value types on their own, without a renderer: colour space conversion, matrix building
 * and comparison, version parsing with wildcard comparison, and equality of node paths and hit
 * records.
 */
using System;
using System.Linq;
using Melviren.SceneGraphChart;
using Melviren.SceneGraphChart.Device;
using Melviren.SceneGraphChart.Properties;
using Xunit;
using Version = Melviren.SceneGraphChart.Device.Version;

namespace Melviren.SceneGraphChart.Tests
{
    // The add-in's value types.
    public class ValueTypeTests
    {
        [Fact]
        public void ColourSpacesConvertThroughLinear()
        {
            var srgb = new Color3(ColorSpaceType.sRGB, 0.5, 1.0, 0.0);
            var linear = srgb.ConvertTo(ColorSpaceType.Linear);
            // sRGB 0.5 converted to linear gives 0.5^2.2, about 0.2176, the same power the next
            // lines use for Gamma22.
            Assert.Equal(Math.Pow(0.5, 2.2), linear.Red, 12);
            Assert.Equal(ColorSpaceType.Linear, linear.Space);
            Assert.Equal(0.5, linear.ConvertTo(ColorSpaceType.sRGB).Red, 12);
            Assert.Equal(Math.Pow(0.5, 2.2), new Color3(ColorSpaceType.Gamma22, 0.5, 0, 0).ConvertTo(ColorSpaceType.Linear).Red, 12);
            Assert.Equal(0.5, linear.ConvertTo(ColorSpaceType.Gamma22).Red, 12);
            // The interop form carries the colour space both ways.
            var round = Color4.MelvirenColor4toColor4(new Color4(ColorSpaceType.Gamma22, 0.25, 0.5, 0.75, 1).ToMelvirenColor4());
            Assert.Equal(ColorSpaceType.Gamma22, round.Space);
            Assert.Equal(0.75, round.Blue, 6);
        }

        [Fact]
        public void MatrixRotatesTranslatesAndMultiplies()
        {
            var rotation = new Matrix4();
            // A quarter turn about Z: (x, y, z, w) = (0, 0, sin 45°, cos 45°).
            rotation.Rotation(new Quaternion(0, 0, Math.Sqrt(0.5), Math.Sqrt(0.5)));
            // Matrix4 is indexed by column, then row. The -1 is in column 1 of row 0 and the 1 in
            // column 0 of row 1, as in a 90 degree rotation about Z.
            Assert.Equal(0, rotation[Matrix4.ColumnRow._00], 12);
            Assert.Equal(-1, rotation[Matrix4.ColumnRow._10], 12);
            Assert.Equal(1, rotation[Matrix4.ColumnRow._01], 12);

            var translation = new Matrix4();
            translation.Translation(new Vector3(1, 2, 3));
            // The translation is stored in column 3, rows 0 to 2.
            Assert.Equal(new Vector3(1, 2, 3), new Vector3(translation[Matrix4.ColumnRow._30], translation[Matrix4.ColumnRow._31], translation[Matrix4.ColumnRow._32]));
            Assert.True(translation * Matrix4.Identity() == translation);
            Assert.True(Matrix4.MelvirenMatrix4toMatrix4(translation.ToMelvirenMatrix4()) == translation);
            Assert.False(translation == rotation);
            // Comparing with null on either side gives an answer and does not throw.
            Assert.False(translation == null);
            Assert.True(null != translation);
        }

        [Fact]
        public void VersionsParseAndCompareWithWildcards()
        {
            var v = new Version("4.6");
            // A missing third part becomes the wildcard *, which equals any value in that place,
            // here 1.
            Assert.Equal("4.6.*", v.ToString());
            Assert.Equal(new Version(4, 6, 1), v);
            // Parts compare as numbers: 3 is less than 10, so 3.3.1 comes before 3.10.
            Assert.Equal(-1, new Version("3.3.1").CompareTo(new Version("3.10")));
            // The first part decides: 4 beats 3, whatever the wildcard and the 9.
            Assert.Equal(1, new Version(4).CompareTo(new Version("3.*.9")));
            Assert.Equal(0, Version.Any.CompareTo(new Version("1.2.3")));
            Assert.False(v.Equals(null));
            // Four parts, a part that is not a number, and an empty string are each refused.
            Assert.Throws<ArgumentException>(() => new Version("1.2.3.4"));
            Assert.Throws<ArgumentException>(() => new Version("1.x"));
            Assert.Throws<ArgumentException>(() => new Version(""));
        }

        [Fact]
        public void NodePathsAndHitRecordsCompareByInstance()
        {
            // Paths that end in the same element compare equal whatever comes before it, so 4.7.12
            // equals 9.12 but not 4.7.
            Assert.Equal(new NodePath("4.7.12"), new NodePath("9.12"));
            Assert.NotEqual(new NodePath("4.7.12"), new NodePath("4.7"));
            Assert.Equal(-1, new NodePath("4").GetHashCode());
            var a = new HitRecord(new NodePath("1.2"), null, 3ul, 4ul);
            // Hit records follow the same rule for their paths and also compare the two numbers;
            // leaving the numbers out gives a record that is not equal.
            Assert.Equal(a, new HitRecord(new NodePath("5.2"), null, 3ul, 4ul));
            Assert.NotEqual(a, new HitRecord(new NodePath("1.2"), null, 3ul, 5ul));
            Assert.NotEqual(a, new HitRecord(new NodePath("1.2"), null));
        }
    }
}
