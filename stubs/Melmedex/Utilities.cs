// Stand-in for the Melmedex host application: utilities (colours, pairs, sets, trace output, configuration).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Melmedex.Utilities
{
    /// <summary>An RGBA colour; the float forms are 0..1, the byte forms 0..255.</summary>
    public class Color
    {
        public Color(float red, float green, float blue, float alpha)
        {
            RedF = red; GreenF = green; BlueF = blue; AlphaF = alpha;
        }

        public Color(byte red, byte green, byte blue, byte alpha)
            : this(red / 255f, green / 255f, blue / 255f, alpha / 255f)
        {
        }

        /// <summary>The inverse of ToInt: alpha, red, green, blue from the high byte down.</summary>
        public Color(int argb)
            : this((byte)(argb >> 16), (byte)(argb >> 8), (byte)argb, (byte)(argb >> 24))
        {
        }

        /// <summary>The inverse of ToABGR: alpha, blue, green, red from the high byte down.</summary>
        public Color(uint abgr)
            : this((byte)abgr, (byte)(abgr >> 8), (byte)(abgr >> 16), (byte)(abgr >> 24))
        {
        }

        public float RedF { get; private set; }
        public float GreenF { get; private set; }
        public float BlueF { get; private set; }
        public float AlphaF { get; private set; }

        public byte R { get { return ToByte(RedF); } }
        public byte G { get { return ToByte(GreenF); } }
        public byte B { get { return ToByte(BlueF); } }
        public byte A { get { return ToByte(AlphaF); } }

        static byte ToByte(float value)
        {
            return (byte)System.Math.Round(System.Math.Max(0f, System.Math.Min(1f, value)) * 255f);
        }

        public int ToInt()
        {
            return (A << 24) | (R << 16) | (G << 8) | B;
        }

        public uint ToABGR()
        {
            return ((uint)A << 24) | ((uint)B << 16) | ((uint)G << 8) | R;
        }

        public HSVColor ToHSVA()
        {
            float max = System.Math.Max(RedF, System.Math.Max(GreenF, BlueF));
            float min = System.Math.Min(RedF, System.Math.Min(GreenF, BlueF));
            float delta = max - min, hue = 0f;
            if (delta > 0f)
            {
                if (max == RedF) hue = 60f * (((GreenF - BlueF) / delta) % 6f);
                else if (max == GreenF) hue = 60f * ((BlueF - RedF) / delta + 2f);
                else hue = 60f * ((RedF - GreenF) / delta + 4f);
                if (hue < 0f) hue += 360f;
            }
            return new HSVColor(hue, max == 0f ? 0f : delta / max, max, AlphaF);
        }

        public override bool Equals(object obj)
        {
            Color other = obj as Color;
            return !ReferenceEquals(other, null) && other.ToInt() == ToInt();
        }

        public override int GetHashCode()
        {
            return ToInt();
        }

        public static bool operator ==(Color a, Color b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(Color a, Color b)
        {
            return !(a == b);
        }

        /// <summary>"r g b a" as bytes.</summary>
        public override string ToString()
        {
            return string.Format("{0} {1} {2} {3}", R, G, B, A);
        }
    }

    /// <summary>Hue in degrees, saturation, value and alpha 0..1.</summary>
    public class HSVColor
    {
        public HSVColor(float hue, float saturation, float value, float alpha)
        {
            Hue = hue; Saturation = saturation; Value = value; Alpha = alpha;
        }

        public float Hue;
        public float Saturation;
        public float Value;
        public float Alpha;

        public Color ToRGBA()
        {
            float v = System.Math.Max(0f, System.Math.Min(1f, Value));
            float c = v * Saturation, h = Hue / 60f, x = c * (1f - System.Math.Abs(h % 2f - 1f)), m = v - c;
            float r = 0, g = 0, b = 0;
            switch ((int)h % 6)
            {
                case 0: r = c; g = x; break;
                case 1: r = x; g = c; break;
                case 2: g = c; b = x; break;
                case 3: g = x; b = c; break;
                case 4: r = x; b = c; break;
                default: r = c; b = x; break;
            }
            return new Color(r + m, g + m, b + m, Alpha);
        }
    }

    public static class Palette
    {
        public static readonly Color Red = new Color(255, 0, 0, 255);
        public static readonly Color Green = new Color(0, 128, 0, 255);
        public static readonly Color Blue = new Color(0, 0, 255, 255);
        public static readonly Color LightBlue = new Color(173, 216, 230, 255);
        public static readonly Color LightCyan = new Color(224, 255, 255, 255);
        public static readonly Color LightYellow = new Color(255, 255, 224, 255);
        public static readonly Color LightGray = new Color(211, 211, 211, 255);
        public static readonly Color Salmon = new Color(250, 128, 114, 255);
    }

    public class Pair<T1, T2>
    {
        public Pair(T1 first, T2 second)
        {
            First = first; Second = second;
        }

        public T1 First { get; set; }
        public T2 Second { get; set; }
    }

    public static class ListOperations
    {
        public static int Count(IEnumerable items)
        {
            return items.Cast<object>().Count();
        }
    }

    /// <summary>The host's trace output; it goes to the .NET trace listeners.</summary>
    public static class TraceWriter
    {
        public static void WriteLine(string format, params object[] args)
        {
            System.Diagnostics.Trace.WriteLine(string.Format(format, args));
        }
    }

    /// <summary>The host's configuration: an installed layout rooted at the folder the host runs from.</summary>
    public class ApplicationConfiguration
    {
        public static ApplicationConfiguration DefaultConfiguration { get; } = new ApplicationConfiguration();

        public string WorkbenchInstallRootDirectoryPath { get; set; } = Path.GetDirectoryName(typeof(ApplicationConfiguration).Assembly.Location);
        public bool IsInstallFileLayout { get; set; } = true;
        public string AwpRootEnvironmentVariableValue { get { return Environment.GetEnvironmentVariable("AWP_ROOT"); } }
        public PathExpander PathExpander { get; } = new PathExpander();
        public VersionInfo VersionInfo { get; } = new VersionInfo();

        /// <summary>Features the host turns on, by name.</summary>
        public ISet<string> EnabledFeatures { get; } = new HashSet<string>();
    }

    public class PathExpander
    {
        /// <summary>Replaces each $(NAME) by the environment variable NAME; $(TEMP) defaults to the system temp folder.</summary>
        public string Expand(string path)
        {
            return Regex.Replace(path, @"\$\((\w+)\)", m =>
                Environment.GetEnvironmentVariable(m.Groups[1].Value) ?? (m.Groups[1].Value == "TEMP" ? Path.GetTempPath().TrimEnd('/', '\\') : ""));
        }
    }

    public class VersionInfo
    {
        public string VersionString { get { return typeof(VersionInfo).Assembly.GetName().Version.ToString(); } }
    }
}

namespace Melmedex.Utilities.Collections
{
    public class Set<T> : IEnumerable<T>
    {
        private readonly HashSet<T> _items = new HashSet<T>();

        public bool Add(T item) { return _items.Add(item); }
        public bool Remove(T item) { return _items.Remove(item); }
        public int Count { get { return _items.Count; } }
        public IEnumerator<T> GetEnumerator() { return _items.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace Melmedex.Utilities.Sdk
{
    public enum SupportLevel
    {
        Published,
        Internal
    }

    /// <summary>SDK metadata only.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class PublishedAttribute : Attribute
    {
        public PublishedAttribute() : this(SupportLevel.Published) { }
        public PublishedAttribute(SupportLevel level) { Level = level; }
        public SupportLevel Level { get; private set; }
    }
}

namespace Melmedex.Math
{
    public struct Vector3f
    {
        public Vector3f(float x, float y, float z)
        {
            X = x; Y = y; Z = z;
        }

        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}", X, Y, Z);
        }
    }
}
