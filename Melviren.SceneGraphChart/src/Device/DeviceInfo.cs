using System;
using Melmedex.Core.DataSpecs;

namespace Melviren.SceneGraphChart.Device
{
    /// <summary>
    /// General information about the rendering device
    /// </summary>
    public class DeviceInfo
    {
        private Feature _features;
        private Vendor _vendor = Vendor.Unknown;
        private Version _versionOpenGL = Version.Any;
        private Version _versionGLSL = Version.Any;

        internal DeviceInfo(Renderer p_renderer)
        {
            _vendor = p_renderer.QueryDeviceVendor();
            _features = p_renderer.QueryDeviceFeatures();
            _versionOpenGL = p_renderer.QueryDeviceVersion(VersionId.OpenGL);
            _versionGLSL = p_renderer.QueryDeviceVersion(VersionId.GLSL);
        }

        public Vendor Vendor
        {
            get { return _vendor; }
        }
        /// <summary>
        /// Unknown vendors count as supported, as do NVIDIA devices.
        /// </summary>
        public bool IsSupportedHardware
        {
            get { return (_vendor == Vendor.Unknown) || (_vendor == Vendor.NVIDIA); }  
        }
        public Version VersionOpenGL
        {
            get { return _versionOpenGL; }
        }
        public Version VersionGLSL
        {
            get { return _versionGLSL; }
        }
        public Feature Features
        {
            get { return _features; }
        }
    }

    public static class Features
    {
        private static readonly Feature _all = AllFeatures();

        public static Feature All { get { return _all; } }

        /// <summary>
        /// ORs every defined Feature value together, so flags added to the enum are picked up
        /// automatically.
        /// </summary>
        private static Feature AllFeatures()
        {
            Feature all = Feature.None;
            foreach (var feature in Enum.GetValues(typeof(Feature)))
            {
                all = all | ((Feature)feature);
            }
            return all;
        }
        /// <summary>Computes a Feature flag representing the value of unsupported features.</summary>
        /// <param name="p_supported">extensions reported as available</param>
        /// <returns>result == UnSupported becomes if you xor (^) p_supported </returns>
        public static Feature Unsupported(Feature p_supported)
        {
            // For example, if All is 0b111 and p_supported is 0b101, the result is 0b010. Bits in
            // p_supported that lie outside All are dropped.
            return All & ~p_supported;
        }
    }

    /// <summary> Version numbering encapsulation supporting standard Semantic Versioning.</summary>
    /// <remarks> Note: wildcard semantics are denoted in the constructor function by the use of a '*' character and 
    /// apply to the "shift left" semantics as per Semantic Versioning Guidelines. e.g. 2.0 means 2.0.* and 2.* means 2.*.* </remarks>
    [Melmedex.Core.DataSpecs.TypeSpecAttribute]
    public class Version : IComparable
    {
        /// <summary>
        /// Marks a wildcard component when parsing; it is stored as null.
        /// </summary>
        public static readonly string Wildcard = "*";

        /// <summary>An instance of any version allowing for absolute comparison between two truncated instances.</summary>
        public static readonly Version Any = new Version();


        private int? _major;
        /// <summary>Major Semantic Version</summary>
        [Melmedex.Core.DataSpecs.Spec]
        public int? Major
        {
            get { return _major; }
            set { _major = value; }
        }

        private int? _minor;
        /// <summary>Minor Semantic Version</summary>
        [Melmedex.Core.DataSpecs.Spec]
        public int? Minor
        {
            get { return _minor; }
            set { _minor = value; }
        }

        private int? _patch;
        /// <summary>Patch Semantic Version</summary>
        [Melmedex.Core.DataSpecs.Spec]
        public int? Patch
        {
            get { return _patch; }
            set { _patch = value; }
        }

        public Version()
        {
        }

        /// <summary>
        /// Accepts one to three dot-separated parts, for example "2", "2.1" or "2.*.3". Omitted
        /// trailing parts stay null and act as wildcards. Non-numeric parts are wrapped in an
        /// ArgumentException.
        /// </summary>
        public Version(string p_versionString)
        {
            if (string.IsNullOrEmpty(p_versionString))
            {
                throw new ArgumentException("Version string cannot be null or empty: " + p_versionString);
            }
            string[] parts = p_versionString.Trim().Split('.');
            if (parts.Length > 3)
            {
                const string mesg = "Version string '{0}' has too many parts." +
                                    "Should have up to 3 parts, specified optionally using a * as a wildcard";
                throw new ArgumentException(string.Format(mesg, p_versionString));
            }
            try
            {
                _major = null;
                if (parts[0] != Wildcard)
                {
                    _major = int.Parse(parts[0]);
                }

                _minor = null;
                if (parts.Length >= 2 && parts[1] != Wildcard)
                {
                    _minor = int.Parse(parts[1]);
                }
                if (parts.Length >= 3)
                {
                    _patch = null;
                    if (parts[2] != Wildcard)
                    {
                        _patch = int.Parse(parts[2]);
                    }
                }
            }
            catch (Exception e)
            {
                const string mesg = "Exception caught while trying to parse malformed version string {0}. Exception was: {1}";
                throw new ArgumentException(string.Format(mesg, p_versionString, e));
            }
        }


        public Version(int? p_major = null, int? p_minor = null, int?  p_patch = null)
        {
            _major = p_major;
            _minor = p_minor;
            _patch = p_patch;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Any is equal to every version, even though Any.Equals(x) compares by wildcards. A
            // null obj is equal to no version.
            if (ReferenceEquals(obj, Any))
            {
                return true;
            }
            if (obj != null && obj.GetType() == typeof (Version))
            {
                var rhs = obj as Version;
                // Wildcard semantics, e.g. 2.* == 2.*
                return WildcardMatch(Major, rhs.Major) &&
                       WildcardMatch(Minor, rhs.Minor) &&
                       WildcardMatch(Patch, rhs.Patch);
            }

            return false;
        }

        /// <summary>
        /// Hashes on Major only, so versions that differ in minor or patch share a bucket. A null
        /// Major hashes to 0, but wildcard equality still does not satisfy the hashing contract
        /// across different majors.
        /// </summary>
        public override int GetHashCode()
        {
            // If the Major is not defined, because it's Any, give up with formal correctness and cheat by return 0.
            if (!_major.HasValue) return 0;
            return _major.Value;
        }

        /// <summary>
        /// Compares two version numbers, if the first is lower, return -1 , equal 0 ,greater than 1, incomparible throw exception.
        /// </summary>
        /// <param name="p_other">an object of type Version, computations assume direct comparisons between versions, or comparability when one or more portions is indicated to be a wildcard.</param>
        public int CompareTo(object p_other)
        {
            if (ReferenceEquals(this, p_other))
            {
                return 0;
            }

            var versionOther = p_other as Version;
            if (versionOther == null)
            {
                throw new ArgumentException(string.Format("Object {0} is not a Device.Version", p_other));
            }

            // Each level is compared only when the levels above it match. A null at the first
            // differing level makes the comparisons below false, which throws.
            if (WildcardMatch(Major, versionOther.Major))
            {
                if (WildcardMatch(Minor, versionOther.Minor))
                {
                    if (WildcardMatch(Patch, versionOther.Patch))
                    {
                        return 0;
                    }
                    if (Patch < versionOther.Patch)
                    {
                        return -1;
                    }
                    if (Patch > versionOther.Patch)
                    {
                        return 1;
                    }
                    throw new ArgumentException(string.Format("Unexpected outcome comparing {0} and {1}",Patch.Value, versionOther.Patch.Value));
                }
                if (Minor < versionOther.Minor)
                {
                    return -1;
                }
                if (Minor > versionOther.Minor)
                {
                    return 1;
                }
                throw new ArgumentException(string.Format("Unexpected outcome comparing {0} and {1}", Minor.Value, versionOther.Minor.Value));
            }
            if (Major < versionOther.Major)
            {
                return -1;
            }
            if (Major > versionOther.Major)
            {
                return 1;
            }
            throw new ArgumentException(string.Format("Unexpected outcome comparing {0} and {1}", Major.Value, versionOther.Major.Value));
        }

        // Semantic Version "shift left" wild card implementation
        // 1.2 means "any value of Patch"
        public static bool WildcardMatch<T>(T? p_lhs, T? p_rhs) where T: struct
        {
            if (p_lhs.HasValue && p_rhs.HasValue)
            {
                return p_lhs.Value.Equals(p_rhs.Value);
            }
            // At this point, one of them is null and matches anything.
            return true;
        }

        protected string ValueToString(int? p_value)
        {
            return !p_value.HasValue ? "*" : p_value.Value.ToString();
        }

        /// <summary>
        /// Null components print as "*", so Version(2) prints "2.*.*".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}",ValueToString(Major) , ValueToString(Minor), ValueToString(Patch) );
        }
    }
}
