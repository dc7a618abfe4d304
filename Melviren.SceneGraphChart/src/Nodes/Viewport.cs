/*
 * Wraps a scene-graph model node as a viewport and exposes its typed properties through
 * PropertyMap, keyed by names that GetQualifiedPropertyName derives from short stored names. Each
 * property comes as a group of members: its qualified name, reset, is-defined, force-modified and
 * a typed value accessor. These all pass the short name to shared private helpers. Typed reads and
 * writes first go through CheckedPropertyName, which rejects missing or wrongly typed properties.
 * Colour and relative-viewport values are converted between managed types and interop structs on
 * every access, so nothing is cached on this object.
 */
namespace Melviren.SceneGraphChart.Nodes
{
    #region Viewport
    /// <summary>
    /// Declares the node as a branch and lists each property's type and stored name; where a second
    /// name is given, it matches the public accessor, as "viewport" is exposed as Dimensions below.
    /// </summary>
    [Melviren.SceneGraphChart.Attributes.SceneNodeDecl(Melviren.SceneGraphChart.Attributes.BranchOrLeaf.Branch)]
    [Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(bool), "alwaysShowTitlebar", "AlwaysShowTitlebar")]
    [Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(bool), "snapToParent")]
    [Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(Melmedex.Utilities.Color), "background")]
    [Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(Melmedex.Utilities.Color), "background2")]
    [Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(Melviren.SceneGraphChart.Properties.RelativeViewport), "viewport", "Dimensions")]
    [Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(bool), "allowProjectionChange")]
    [Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(bool), "detachable")]
    [Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(bool), "boxSelectable")]
    [Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(bool), "movable")]
    [Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(Melmedex.Utilities.Color), "border")]
    [Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(bool), "resizable")]
    public class Viewport
        : Node
    {
        /// <summary>
        /// Construction is internal, so outside code cannot create a Viewport directly; the model
        /// node is handed to Node unchanged.
        /// </summary>
        internal Viewport(Melviren.SceneGraphChart.Components.INode p_modelNode) : base(p_modelNode) { }

        /// <summary>
        /// Validates in a fixed order: existence first, then type, so an unknown name is never
        /// reported as a type mismatch. For example, if "movable" exists but IsPropertyTypeBool
        /// rejects it, InvalidPropertyType is thrown carrying typeof(bool). The qualified name is
        /// returned so callers do not compute it again.
        /// </summary>
        private string CheckedPropertyName(string p_name, System.Func<string, bool> p_isOfType, System.Type p_type)
        {
            string qualifiedName = GetQualifiedPropertyName(p_name);
            if (!PropertyMap.IsProperty(qualifiedName))
            {
                // A missing property is written to the console just before the exception, so it
                // shows up even if a caller swallows UnknownProperty.
                System.Console.WriteLine("Node does not contain a property with name {0}", qualifiedName);
                throw new Node.UnknownProperty(qualifiedName);
            }
            if (!p_isOfType(qualifiedName))
            {
                // p_type is used only here, to record in the exception which type the caller
                // expected.
                throw new Node.InvalidPropertyType(qualifiedName, p_type);
            }
            return qualifiedName;
        }

        /// <summary>
        /// Unlike the typed accessors, this helper and the three below it skip CheckedPropertyName
        /// and pass the qualified name straight to PropertyMap.
        /// </summary>
        private Melviren.SceneGraphChart.Properties.PropertyName NamedPropertyName(string p_name)
        {
            return new Melviren.SceneGraphChart.Properties.PropertyName(GetQualifiedPropertyName(p_name));
        }

        private void ResetNamedProperty(string p_name)
        {
            PropertyMap.ResetProperty(GetQualifiedPropertyName(p_name));
        }

        private bool IsNamedPropertyDefined(string p_name)
        {
            bool isDefined;
            // The answer comes back through the out parameter; only that value is returned.
            PropertyMap.IsPropertyDefined(GetQualifiedPropertyName(p_name), out isDefined);
            return isDefined;
        }

        private void TouchNamedProperty(string p_name)
        {
            PropertyMap.TouchProperty(GetQualifiedPropertyName(p_name));
        }

        private bool GetBoolProperty(string p_name)
        {
            // The type test is passed as a method group, so CheckedPropertyName can serve bool,
            // colour and viewport properties alike.
            string qualifiedName = CheckedPropertyName(p_name, PropertyMap.IsPropertyTypeBool, typeof(bool));
            bool result;
            // Only runs after the existence and type checks have passed, so the out value is read
            // from a property known to be a bool.
            PropertyMap.GetPropertyBool(qualifiedName, out result);
            return result;
        }

        private void SetBoolProperty(string p_name, bool p_value)
        {
            // The same check as the getter, applied before writing, so a write can never change a
            // property's stored type.
            string qualifiedName = CheckedPropertyName(p_name, PropertyMap.IsPropertyTypeBool, typeof(bool));
            PropertyMap.SetPropertyBool(qualifiedName, p_value);
        }

        private Melmedex.Utilities.Color GetColorProperty(string p_name)
        {
            string qualifiedName = CheckedPropertyName(p_name, PropertyMap.IsPropertyTypeColor, typeof(Melmedex.Utilities.Color));
            Melviren.SceneGraphChart.Components.Color interopColor;
            PropertyMap.GetPropertyColor(qualifiedName, out interopColor);
            // The interop struct's four channels are copied into the constructor in red, green,
            // blue, alpha order, the same order SetColorProperty writes them.
            return new Melmedex.Utilities.Color(interopColor.red, interopColor.green, interopColor.blue, interopColor.alpha);
        }

        private void SetColorProperty(string p_name, Melmedex.Utilities.Color p_value)
        {
            string qualifiedName = CheckedPropertyName(p_name, PropertyMap.IsPropertyTypeColor, typeof(Melmedex.Utilities.Color));
            // Starts from the default struct, then assigns all four channels, so no field keeps a
            // leftover value.
            Melviren.SceneGraphChart.Components.Color interopColor = default(Melviren.SceneGraphChart.Components.Color);
            // The F-suffixed channel accessors supply the values that the interop fields carry and
            // that GetColorProperty reads back.
            interopColor.red = p_value.RedF;
            interopColor.green = p_value.GreenF;
            interopColor.blue = p_value.BlueF;
            interopColor.alpha = p_value.AlphaF;
            PropertyMap.SetPropertyColor(qualifiedName, interopColor);
        }

        /// <summary>
        /// Each group has the same five members over one stored name. The Name, Reset, IsDefined
        /// and ForceModified members skip the type check, while the value accessor enforces it.
        /// </summary>
        public Melviren.SceneGraphChart.Properties.PropertyName MovableName { get { return NamedPropertyName("movable"); } }
        public void MovableReset() { ResetNamedProperty("movable"); }
        public bool MovableIsDefined { get { return IsNamedPropertyDefined("movable"); } }
        public void MovableForceModified() { TouchNamedProperty("movable"); }
        public bool Movable { get { return GetBoolProperty("movable"); } set { SetBoolProperty("movable", value); } }

        public Melviren.SceneGraphChart.Properties.PropertyName ResizableName { get { return NamedPropertyName("resizable"); } }
        public void ResizableReset() { ResetNamedProperty("resizable"); }
        public bool ResizableIsDefined { get { return IsNamedPropertyDefined("resizable"); } }
        public void ResizableForceModified() { TouchNamedProperty("resizable"); }
        public bool Resizable { get { return GetBoolProperty("resizable"); } set { SetBoolProperty("resizable", value); } }

        public Melviren.SceneGraphChart.Properties.PropertyName BoxSelectableName { get { return NamedPropertyName("boxSelectable"); } }
        public void BoxSelectableReset() { ResetNamedProperty("boxSelectable"); }
        public bool BoxSelectableIsDefined { get { return IsNamedPropertyDefined("boxSelectable"); } }
        public void BoxSelectableForceModified() { TouchNamedProperty("boxSelectable"); }
        public bool BoxSelectable { get { return GetBoolProperty("boxSelectable"); } set { SetBoolProperty("boxSelectable", value); } }

        public Melviren.SceneGraphChart.Properties.PropertyName DetachableName { get { return NamedPropertyName("detachable"); } }
        public void DetachableReset() { ResetNamedProperty("detachable"); }
        public bool DetachableIsDefined { get { return IsNamedPropertyDefined("detachable"); } }
        public void DetachableForceModified() { TouchNamedProperty("detachable"); }
        public bool Detachable { get { return GetBoolProperty("detachable"); } set { SetBoolProperty("detachable", value); } }

        public Melviren.SceneGraphChart.Properties.PropertyName BorderName { get { return NamedPropertyName("border"); } }
        public void BorderReset() { ResetNamedProperty("border"); }
        public bool BorderIsDefined { get { return IsNamedPropertyDefined("border"); } }
        public void BorderForceModified() { TouchNamedProperty("border"); }
        /// <summary>
        /// Colour accessors build a new Color on every read, so changing a returned value does not
        /// affect the node until it is assigned back.
        /// </summary>
        public Melmedex.Utilities.Color Border { get { return GetColorProperty("border"); } set { SetColorProperty("border", value); } }

        public Melviren.SceneGraphChart.Properties.PropertyName BackgroundName { get { return NamedPropertyName("background"); } }
        public void BackgroundReset() { ResetNamedProperty("background"); }
        public bool BackgroundIsDefined { get { return IsNamedPropertyDefined("background"); } }
        public void BackgroundForceModified() { TouchNamedProperty("background"); }
        public Melmedex.Utilities.Color Background { get { return GetColorProperty("background"); } set { SetColorProperty("background", value); } }

        public Melviren.SceneGraphChart.Properties.PropertyName Background2Name { get { return NamedPropertyName("background2"); } }
        public void Background2Reset() { ResetNamedProperty("background2"); }
        public bool Background2IsDefined { get { return IsNamedPropertyDefined("background2"); } }
        public void Background2ForceModified() { TouchNamedProperty("background2"); }
        public Melmedex.Utilities.Color Background2 { get { return GetColorProperty("background2"); } set { SetColorProperty("background2", value); } }

        public Melviren.SceneGraphChart.Properties.PropertyName AllowProjectionChangeName { get { return NamedPropertyName("allowProjectionChange"); } }
        public void AllowProjectionChangeReset() { ResetNamedProperty("allowProjectionChange"); }
        public bool AllowProjectionChangeIsDefined { get { return IsNamedPropertyDefined("allowProjectionChange"); } }
        public void AllowProjectionChangeForceModified() { TouchNamedProperty("allowProjectionChange"); }
        public bool AllowProjectionChange { get { return GetBoolProperty("allowProjectionChange"); } set { SetBoolProperty("allowProjectionChange", value); } }

        public Melviren.SceneGraphChart.Properties.PropertyName SnapToParentName { get { return NamedPropertyName("snapToParent"); } }
        public void SnapToParentReset() { ResetNamedProperty("snapToParent"); }
        public bool SnapToParentIsDefined { get { return IsNamedPropertyDefined("snapToParent"); } }
        public void SnapToParentForceModified() { TouchNamedProperty("snapToParent"); }
        public bool SnapToParent { get { return GetBoolProperty("snapToParent"); } set { SetBoolProperty("snapToParent", value); } }

        public Melviren.SceneGraphChart.Properties.PropertyName AlwaysShowTitlebarName { get { return NamedPropertyName("alwaysShowTitlebar"); } }
        public void AlwaysShowTitlebarReset() { ResetNamedProperty("alwaysShowTitlebar"); }
        public bool AlwaysShowTitlebarIsDefined { get { return IsNamedPropertyDefined("alwaysShowTitlebar"); } }
        public void AlwaysShowTitlebarForceModified() { TouchNamedProperty("alwaysShowTitlebar"); }
        public bool AlwaysShowTitlebar { get { return GetBoolProperty("alwaysShowTitlebar"); } set { SetBoolProperty("alwaysShowTitlebar", value); } }

        /// <summary>
        /// This group uses the stored name "viewport" rather than the accessor name Dimensions, so
        /// all five members address the same entry declared in the attributes.
        /// </summary>
        public Melviren.SceneGraphChart.Properties.PropertyName DimensionsName { get { return NamedPropertyName("viewport"); } }
        public void DimensionsReset() { ResetNamedProperty("viewport"); }
        public bool DimensionsIsDefined { get { return IsNamedPropertyDefined("viewport"); } }
        public void DimensionsForceModified() { TouchNamedProperty("viewport"); }
        public Melviren.SceneGraphChart.Properties.RelativeViewport Dimensions
        {
            get
            {
                // RelativeViewport has no shared helper, so the check and conversion are written
                // inline in both the getter and the setter.
                string qualifiedName = CheckedPropertyName("viewport", PropertyMap.IsPropertyTypeRelativeViewport, typeof(Melviren.SceneGraphChart.Properties.RelativeViewport));
                Melviren.SceneGraphChart.Components.RelativeViewport interopViewport;
                PropertyMap.GetPropertyRelativeViewport(qualifiedName, out interopViewport);
                // The managed result is built from the interop struct before FreeInteropType runs
                // on that struct, so the returned value does not depend on it.
                Melviren.SceneGraphChart.Properties.RelativeViewport result = new Melviren.SceneGraphChart.Properties.RelativeViewport(interopViewport);
                result.FreeInteropType(interopViewport);
                return result;
            }
            set
            {
                string qualifiedName = CheckedPropertyName("viewport", PropertyMap.IsPropertyTypeRelativeViewport, typeof(Melviren.SceneGraphChart.Properties.RelativeViewport));
                // Each assignment converts the whole value again through ToInteropType. No partial
                // update of the stored viewport is made.
                Melviren.SceneGraphChart.Components.RelativeViewport interopViewport = value.ToInteropType;
                PropertyMap.SetPropertyRelativeViewport(qualifiedName, interopViewport);
                // FreeInteropType runs only after SetPropertyRelativeViewport has taken the
                // struct, so the interop value is still intact while PropertyMap uses it.
                value.FreeInteropType(interopViewport);
            }
        }
    }
    #endregion
}
