/*
 * Converts per-channel color values between color spaces by routing each value through linear
 * light: ToLinear decodes from the source space, then FromLinear encodes into the target.
 * Components pairs a value sequence with the space it is in.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Melviren.SceneGraphChart.Properties
{
    public class ColorSpace
    {
        public class Components
        {
            public readonly ColorSpaceType Space;
            public readonly IEnumerable<double> Values;

            public Components (ColorSpaceType space, IEnumerable<double> values)
            {
                Space = space;
                Values = values;
            }
        }

        /// <summary>
        /// The LINQ is deferred, so nothing is converted and an unknown space throws only when the
        /// result is enumerated; enumerating twice repeats the work and rereads Values.
        /// </summary>
        public static IEnumerable<double> Convert (ColorSpace.Components components, ColorSpaceType toColorSpace)
        {
            var linearValues = components.Values.Select (x => ToLinear (components.Space, x));
            return linearValues.Select (x => FromLinear (toColorSpace, x));
        }

        public static double ToLinear (ColorSpaceType fromColorSpace, double fromValue)
        {
            switch (fromColorSpace) {
            case ColorSpaceType.Linear: return fromValue;
            // sRGB and Gamma22 both use a plain 2.2 power; for example, 0.5 decodes to about
            // 0.218.
            case ColorSpaceType.sRGB: return Math.Pow (fromValue, 2.2);
            case ColorSpaceType.Gamma22: return Math.Pow (fromValue, 2.2);
            default: throw new InvalidOperationException ("Unknown color space!");
            };
        }

        public static double FromLinear (ColorSpaceType toColorSpace, double linear)
        {
            switch (toColorSpace) {
            case ColorSpaceType.Linear: return linear;
            // The inverse exponent makes this undo ToLinear, so 0.218 encodes back to about 0.5.
            case ColorSpaceType.sRGB: return Math.Pow (linear, 1.0 / 2.2);
            case ColorSpaceType.Gamma22: return Math.Pow (linear, 1.0 / 2.2);
            default: throw new InvalidOperationException ("Unknown color space!");
            };
        }
    }
}
