/*
 * Holds an RGBA color as four doubles tagged with a color space and moves it between managed
 * callers and a native struct of floats. Alpha passes through every path unchanged. The
 * Color3-based constructor adds it, ConvertTo sends only RGB to the ColorSpace helper and
 * reattaches the current Alpha, and the native mapping copies it as a fourth float. Space mapping
 * to and from the native enum covers three spaces and throws otherwise, so any constructor or
 * conversion that touches the native side can fail on an unknown space.
 */
using System;
using System.Linq;
using System.Text;

namespace Melviren.SceneGraphChart.Properties
{
    [Melviren.SceneGraphChart.DataSpecs.ComplexPropertySpec]
    public class Color4
    {
        /* Properties */
        [Melmedex.Core.DataSpecs.Spec]
        public double Red
        {
            get { return _red; }
        }
        [Melmedex.Core.DataSpecs.Spec]
        public double Green
        {
            get { return _green; }
        }
        [Melmedex.Core.DataSpecs.Spec]
        public double Blue
        {
            get { return _blue; }
        }
        [Melmedex.Core.DataSpecs.Spec]
        public double Alpha
        {
            get { return _alpha; }
        }
        [Melmedex.Core.DataSpecs.Spec]
        public ColorSpaceType Space
        {
            get { return _colorSpace; }
        }

        /* Constructors */
        public Color4()
        {
            // _alpha is not assigned and keeps its field default of 0.0, so this gives (0, 0, 0,
            // 0) in Linear.
            _colorSpace = ColorSpaceType.Linear;
            _red = 0.0;
            _green = 0.0;
            _blue = 0.0;
        }
        [Melviren.SceneGraphChart.DataSpecs.ImmutableTypeConstructor(new string[] { "Space", "Red", "Green", "Blue", "Alpha" })]
        public Color4(ColorSpaceType colorSpace, double red, double green, double blue, double alpha)
        {
            _red = red;
            _green = green;
            _blue = blue;
            _alpha = alpha;
            _colorSpace = colorSpace;
        }
        public Color4(ColorSpaceType colorSpace, Melmedex.Utilities.Color color)
        {
            _red = color.RedF;
            _green = color.GreenF;
            _blue = color.BlueF;
            // AlphaF is copied like the other channels, with no rescaling.
            _alpha = color.AlphaF;
            _colorSpace = colorSpace;
        }
        /// <summary>
        /// Copies the channels and Space from a Color3; leaving out alpha gives an opaque color, so
        /// new Color4(c) has Alpha 1.0.
        /// </summary>
        public Color4(Color3 color, double alpha = 1.0)
        {
            _red = color.Red;
            _green = color.Green;
            _blue = color.Blue;
            _alpha = alpha;
            _colorSpace = color.Space;
        }
        /// <summary>
        /// internal Constructor using native Color4 type
        /// </summary>
        internal Color4(Melviren.SceneGraphChart.Components.Color4 color)
        {
            _red = color.red;
            _green = color.green;
            _blue = color.blue;
            _alpha = color.alpha;
            // Throws InvalidOperationException if the native struct carries an unmapped space.
            _colorSpace = FromMelvirenColorSpace(color.colorSpace);
        }

        internal Melviren.SceneGraphChart.Components.Color4 ToInteropType
        {
            get
            {
                return this.ToMelvirenColor4();
            }
        }
        internal void FreeInteropType(Melviren.SceneGraphChart.Components.Color4 value)
        {
        }

        /// <summary>
        /// Conversion between color spaces
        /// </summary>
        public Color4 ConvertTo(ColorSpaceType colorSpace)
        {
            // Alpha is left out of the array because the conversion works on three channels; it is
            // reattached unchanged below.
            var components = new ColorSpace.Components(Space, new double[] { Red, Green, Blue });
            var _colorspace = ColorSpace.Convert(components, colorSpace).ToList();
            // As in Color3, at least three converted values must come back or indexing throws.
            return new Color4(colorSpace, _colorspace[0], _colorspace[1], _colorspace[2], this.Alpha);
        }

        public static bool operator ==(Color4 a, Color4 b)
        {
            // Same null handling as Color3: one null means unequal, two nulls mean equal.
            if (ReferenceEquals(a, null) ^ ReferenceEquals(b, null)) return false;
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) return true; // Both null

            // All four channels must match exactly; Space is ignored, so equal channels in
            // different spaces compare equal.
            return a.Red == b.Red &&
                a.Green == b.Green &&
                a.Blue == b.Blue &&
                a.Alpha == b.Alpha;
        }

        public static bool operator !=(Color4 a, Color4 b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            if (ReferenceEquals(o, null)) return false;
            return o is Color4 && this == (Color4)o;
        }

        public override int GetHashCode()
        {
            var Redhash = this.Red.GetHashCode();
            var Greenhash = this.Green.GetHashCode();
            var Bluehash = this.Blue.GetHashCode();

            // Alpha does not feed the hash, so colors that differ only in alpha collide; equality
            // still tells them apart, and equal colors keep equal hashes.
            return Redhash ^ Greenhash ^ ~Bluehash;
        }
        ///--------------------
        /// STATIC FUNCTIONS
        ///--------------------
        internal static Color4 MelvirenColor4toColor4(Melviren.SceneGraphChart.Components.Color4 color)
        {
            return new Color4(FromMelvirenColorSpace(color.colorSpace), color.red, color.green, color.blue, color.alpha);
        }

        internal Melviren.SceneGraphChart.Components.Color4 ToMelvirenColor4()
        {
            Melviren.SceneGraphChart.Components.Color4 value;
            value.red = (float)_red;
            value.green = (float)_green;
            value.blue = (float)_blue;
            // Alpha is narrowed to float like the color channels, with the same loss of precision.
            value.alpha = (float)_alpha;
            value.colorSpace = ToMelvirenColorSpace(_colorSpace);
            return value;
        }

        internal static Melviren.SceneGraphChart.Components.ColorSpace ToMelvirenColorSpace(ColorSpaceType colorSpace)
        {
            switch (colorSpace)
            {
                case ColorSpaceType.Linear:
                    return Melviren.SceneGraphChart.Components.ColorSpace.ColorSpaceLinear;
                case ColorSpaceType.sRGB:
                    return Melviren.SceneGraphChart.Components.ColorSpace.ColorSpacesRGB;
                case ColorSpaceType.Gamma22:
                    return Melviren.SceneGraphChart.Components.ColorSpace.ColorSpaceGamma22;
                default:
                    throw new InvalidOperationException("Unsupported ColorState defined!");
            }
        }

        internal static ColorSpaceType FromMelvirenColorSpace(Melviren.SceneGraphChart.Components.ColorSpace colorSpace)
        {
            switch (colorSpace)
            {
                case Melviren.SceneGraphChart.Components.ColorSpace.ColorSpaceLinear:
                    return ColorSpaceType.Linear;
                case Melviren.SceneGraphChart.Components.ColorSpace.ColorSpacesRGB:
                    return ColorSpaceType.sRGB;
                case Melviren.SceneGraphChart.Components.ColorSpace.ColorSpaceGamma22:
                    return ColorSpaceType.Gamma22;
                default:
                    throw new InvalidOperationException("Unsupported ColorState defined!");
            }
        }
        internal string ToColorSpaceString()
        {
            switch (_colorSpace)
            {
                case ColorSpaceType.Linear:
                    return "Linear";
                case ColorSpaceType.sRGB:
                    return "sRGB";
                case ColorSpaceType.Gamma22:
                    return "Gamma22";
                default:
                    throw new InvalidOperationException("Unsupported ColorState defined!");
            }
        }
        public override string ToString()
        {
            // Formats as Space(r,g,b,a), for example "Linear(1,0,0,0.5)", with numbers in
            // current-culture format.
            return string.Format("{0}({1},{2},{3},{4})",
                this.ToColorSpaceString(), this._red, this._green, this._blue, this._alpha);
        }

        private double _red;
        private double _green;
        private double _blue;
        private double _alpha;
        private ColorSpaceType _colorSpace;
    }
}
