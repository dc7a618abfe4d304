/*
 * Exposes two single-character separators, decimal and thousands, of a composite node property,
 * each kept in the parent's property map as a string under a qualified name. The Decimal and
 * Thousands accessors go through GetChar and SetChar, which first call CheckedName to qualify the
 * label and confirm the map holds a string property by that name. The Reset and IsDefined members
 * call the map directly with the qualified name and skip that check.
 */
namespace Melviren.SceneGraphChart.Properties
{
    using Melviren.SceneGraphChart.Attributes;
    using Melviren.SceneGraphChart.Components;

    /// <summary>
    /// The separators of a number format. Each character is held in the property map as a string
    /// of length one.
    /// </summary>
    [SceneNodeCompositePropertyDecl]
    [SceneNodeProperty(typeof(char), "decimal")]
    [SceneNodeProperty(typeof(char), "thousands")]
    public class NumberFormat : CompositeProperty
    {
        internal NumberFormat(IProperties p_parent, string p_label) : base(p_parent, p_label)
        {
        }
        internal NumberFormat(CompositeProperty p_parent, string p_label) : base(p_parent, p_label)
        {
        }
        public void DecimalReset()
        {
            base.PropertyMap.ResetProperty(base.GetQualifiedPropertyName("decimal"));
        }
        public bool DecimalIsDefined
        {
            get
            {
                bool p_defined;
                base.PropertyMap.IsPropertyDefined(base.GetQualifiedPropertyName("decimal"), out p_defined);
                return p_defined;
            }
        }
        public char Decimal
        {
            get { return GetChar("decimal"); }
            set { SetChar("decimal", value); }
        }
        public void ThousandsReset()
        {
            base.PropertyMap.ResetProperty(base.GetQualifiedPropertyName("thousands"));
        }
        public bool ThousandsIsDefined
        {
            get
            {
                bool p_defined;
                base.PropertyMap.IsPropertyDefined(base.GetQualifiedPropertyName("thousands"), out p_defined);
                return p_defined;
            }
        }
        public char Thousands
        {
            get { return GetChar("thousands"); }
            set { SetChar("thousands", value); }
        }
        /// <summary>
        /// Qualifies the label, then throws UnknownProperty (after writing the name to the console)
        /// when the map has no such property, or InvalidPropertyType naming char when it exists but
        /// is not a string; otherwise it returns the qualified name for the map calls.
        /// </summary>
        private string CheckedName(string p_label)
        {
            string name = base.GetQualifiedPropertyName(p_label);
            if (!base.PropertyMap.IsProperty(name))
            {
                System.Console.WriteLine("Node does not contain a property with name {0}", name);
                throw new Melviren.SceneGraphChart.Nodes.Node.UnknownProperty(name);
            }
            if (!base.PropertyMap.IsPropertyTypeString(name))
            {
                throw new Melviren.SceneGraphChart.Nodes.Node.InvalidPropertyType(name, typeof(char));
            }
            return name;
        }
        private char GetChar(string p_label)
        {
            string result;
            base.PropertyMap.GetPropertyString(CheckedName(p_label), out result);
            // A null or empty stored string reads as '\0'; a longer one gives only its first
            // character, so a stored "ab" reads as 'a'.
            return string.IsNullOrEmpty(result) ? '\0' : result[0];
        }
        private void SetChar(string p_label, char p_value)
        {
            // char.ToString always gives a string of length one: ',' is stored as ",", and '\0' is
            // stored as a one-character string that reads back as '\0'.
            base.PropertyMap.SetPropertyString(CheckedName(p_label), p_value.ToString());
        }
    }
}
