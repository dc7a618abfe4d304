/*
 * Holds an RGB color as three doubles tagged with a color space, read-only after construction, and
 * converts it to and from a native struct of floats plus a native color-space enum. The
 * native-facing constructor, MelvirenColor3toColor3, ToMelvirenColor3 and ToInteropType all map
 * the space through the paired methods ToMelvirenColorSpace and FromMelvirenColorSpace. Those
 * methods accept exactly three spaces and throw for anything else. ConvertTo passes the channels
 * to the ColorSpace helper and wraps the result in a new instance, leaving this one unchanged.
 * Equality and hashing look at the three channels only.
 */
using System;
using System.Linq;
using System.Text;

namespace Melviren.SceneGraphChart.Properties
{
    [Melviren.SceneGraphChart.DataSpecs.ComplexPropertySpec]
    public class Color3
    {
        /******************/
        #region Properties
        /******************/
      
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
        public ColorSpaceType Space
        {
            get { return _colorSpace; }
        }
        #endregion // Properties

        /********************/
        #region Constructors
        /********************/
        /// Default Constructor:
        public Color3()
        {
            // The parameterless form yields black (0, 0, 0) in the Linear space.
            _colorSpace = ColorSpaceType.Linear;
            _red = 0.0;
            _green = 0.0;
            _blue = 0.0;
        }
        [Melviren.SceneGraphChart.DataSpecs.ImmutableTypeConstructor(new string[] { "Space", "Red", "Green", "Blue" })]
        public Color3(ColorSpaceType colorSpace, double red, double green, double blue)
        {
            _red = red;
            _green = green;
            _blue = blue;
            _colorSpace = colorSpace;
        }
        public Color3(ColorSpaceType colorSpace, Melmedex.Utilities.Color color)
        {
            // RedF, GreenF and BlueF are copied as they are with no rescaling, so whatever range
            // they use is the range stored.
            _red = color.RedF;
            _green = color.GreenF;
            _blue = color.BlueF;
            _colorSpace = colorSpace;
        }
        /// Constructor using internal type:
        internal Color3(Melviren.SceneGraphChart.Components.Color3 color)
        {
            _red = color.red;
            _green = color.green;
            _blue = color.blue;
            // An unknown native space throws InvalidOperationException here, so construction fails
            // rather than producing a partly set color.
            _colorSpace = FromMelvirenColorSpace(color.colorSpace);
        }
        #endregion // Constructors

        /*************/
        #region Methods
        /*************/
        /// Conversion between color spaces:
        public Color3 ConvertTo(ColorSpaceType colorSpace)
        {
            // The current Space travels with the channels so the helper knows the source space;
            // the target may equal the source.
            var components = new ColorSpace.Components(Space, new double[] { Red, Green, Blue });
            var _colorspace = ColorSpace.Convert(components, colorSpace).ToList();
            // Only the first three converted values are read; if fewer come back, indexing throws
            // ArgumentOutOfRangeException.
            return new Color3(colorSpace, _colorspace[0], _colorspace[1], _colorspace[2]);
        }
        /// Hooks for conversion to the native implementation:
        internal Melviren.SceneGraphChart.Components.Color3 ToInteropType
        {
            get
            {
                // Builds a fresh value-type copy on each read, so changes made to it do not reach
                // this object.
                return this.ToMelvirenColor3();
            }
        }
        internal void FreeInteropType(Melviren.SceneGraphChart.Components.Color3 value)
        {
        }
        #endregion // Methods

        /***********/
        #region Operators
        /***********/
        public static bool operator ==(Color3 a, Color3 b)
        {
            // Exclusive-or is true when exactly one side is null, which makes them unequal; the
            // next line handles both null, so the member access below only ever sees two non-null
            // operands.
            if (ReferenceEquals(a, null) ^ ReferenceEquals(b, null)) return false;
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) return true; // Both null

            // Space is not compared: Linear(0.5, 0.5, 0.5) and sRGB(0.5, 0.5, 0.5) are equal.
            // Doubles compare exactly, so a NaN channel makes a color unequal to itself.
            return a.Red == b.Red &&
                a.Green == b.Green &&
                a.Blue == b.Blue;
        }

        public static bool operator !=(Color3 a, Color3 b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            if (ReferenceEquals(o, null)) return false;
            // The type test means a Color4 with the same channels never equals a Color3.
            return o is Color3 && this == (Color3)o;
        }

        public override int GetHashCode()
        {
            var Redhash = this.Red.GetHashCode();
            var Greenhash = this.Green.GetHashCode();
            var Bluehash = this.Blue.GetHashCode();

            // Because XOR is symmetric, swapping Red and Green gives the same hash. Only compared
            // fields feed it, so equal colors always share a hash.
            return Redhash ^ Greenhash ^ ~Bluehash;
        }
        #endregion // Operators

        /*****************/
        #region Static API
        /*****************/
        internal static Color3 MelvirenColor3toColor3(Melviren.SceneGraphChart.Components.Color3 color)
        {
            return new Color3(FromMelvirenColorSpace(color.colorSpace), color.red, color.green, color.blue);
        }
        internal Melviren.SceneGraphChart.Components.Color3 ToMelvirenColor3()
        {
            Melviren.SceneGraphChart.Components.Color3 value;
            // Narrowing to float drops precision, so 0.1 comes back as the nearest float and a
            // round trip through the native struct need not compare equal to the original.
            value.red = (float)_red;
            value.green = (float)_green;
            value.blue = (float)_blue;
            // Throws InvalidOperationException for a space outside the three mapped ones.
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
                    // Reached for any enum value outside the three named ones, such as an
                    // arbitrary integer cast to ColorSpaceType.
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
            // Produces text such as "sRGB(1,0.5,0)", with numbers in current-culture format; an
            // unmapped space makes this throw.
            return string.Format("{0}({1},{2},{3})",
                this.ToColorSpaceString(), this._red, this._green, this._blue);
        }
        #endregion // Static API

        private double _red;
        private double _green;
        private double _blue;
        private ColorSpaceType _colorSpace;
    }
}
