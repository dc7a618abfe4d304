/*
 * Wraps a leaf scene node and exposes its declared properties (color, animate, pickable, origin,
 * offset, orientation, size, sizeDefinition, renderWhenOccluded) as typed C# members, plus a
 * reference to a Symbol node. Each property is stored in the inherited PropertyMap under the name
 * that GetQualifiedPropertyName builds from a literal key. For each key there is a group of
 * members: one returns the qualified name, one resets the entry, one reports whether it is
 * defined, one touches it, and one reads and writes the value. The value accessors first check
 * that the entry exists and has the expected type, then convert between the public types and the
 * Components interop types. Shape uses the inherited reference helpers instead of the property
 * map.
 */
namespace Melviren.SceneGraphChart.Nodes {
		using System;
		using Melviren.SceneGraphChart.Components;
		using Melviren.SceneGraphChart.Properties;
		using Melviren.SceneGraphChart.Attributes;

/// <summary>
/// The string keys in these attributes are the same literals the accessors below pass to
/// GetQualifiedPropertyName, so renaming a property means changing both the attribute and every
/// accessor of its group together.
/// </summary>
[Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(Melviren.SceneGraphChart.Components.SymbolSizeDefinition), "sizeDefinition")]
[Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(bool), "renderWhenOccluded")]
[Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(Melmedex.Utilities.Color), "color")]
[Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(bool), "animate")]
[Melviren.SceneGraphChart.Attributes.SceneNodeDecl(Melviren.SceneGraphChart.Attributes.BranchOrLeaf.Leaf)]
[Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(Melviren.SceneGraphChart.Properties.Vector3), "origin")]
[Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(Melviren.SceneGraphChart.Properties.Vector3), "size")]
[Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(bool), "pickable")]
[Melviren.SceneGraphChart.Attributes.SceneNodeReference(typeof(Melviren.SceneGraphChart.Nodes.Symbol), Melviren.SceneGraphChart.Attributes.NodeReferenceType.Ref, "shape")]
[Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(Melviren.SceneGraphChart.Properties.Vector3), "offset")]
[Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(Melviren.SceneGraphChart.Properties.Vector3), "orientation")]
public class SimpleObject : Melviren.SceneGraphChart.Nodes.Node
{
	/// <summary>
	/// Internal, so only code in this assembly can create the wrapper; all property access below
	/// goes through the PropertyMap and reference helpers that the Node base provides for
	/// p_modelNode.
	/// </summary>
	internal SimpleObject(INode p_modelNode) : 
			base(p_modelNode)
	{
	}
	
	/// <summary>
	/// Wraps the qualified name rather than the raw "color" key, so callers can address this node's
	/// entry elsewhere without rebuilding the name themselves.
	/// </summary>
	public Melviren.SceneGraphChart.Properties.PropertyName ColorName
	{
    	get
    	{
    		return new Melviren.SceneGraphChart.Properties.PropertyName(GetQualifiedPropertyName("color"));
    	}
    }

	/// <summary>
	/// Hands the qualified name straight to ResetProperty, without the existence and type checks
	/// that the Color accessors make.
	/// </summary>
	public void ColorReset()
    {
		this.PropertyMap.ResetProperty(GetQualifiedPropertyName("color"));
    }

	/// <summary>
	/// Only the out value of IsPropertyDefined decides the result, so no exception is thrown here
	/// for an unknown name.
	/// </summary>
	public System.Boolean ColorIsDefined
	{
    	get
    	{
    		bool _defined = false;
    		this.PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("color"), out _defined);
    		return _defined;
    	}
    }

    /// <summary>
    /// Calls TouchProperty on the entry without reading or changing the stored value, for cases
    /// where the entry must count as modified even though no new value is written.
    /// </summary>
    public void ColorForceModified()
    {
		this.PropertyMap.TouchProperty(GetQualifiedPropertyName("color"));
    }

	/// <summary>
	/// Converts between Melmedex.Utilities.Color on the public side and the Components.Color struct
	/// the property map stores.
	/// </summary>
	public Melmedex.Utilities.Color Color
	{
    	get
    	{
    		// The qualified name is rebuilt on every get and set, since nothing in this class
    		// stores it.
    		string propertyName = GetQualifiedPropertyName("color");

            // The existence check runs before the type check, so a missing entry is reported as
            // UnknownProperty, after a console message, rather than as a type mismatch.
            if (!this.PropertyMap.IsProperty(propertyName))
            {
                System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                throw new Node.UnknownProperty(propertyName);
            }

			// An entry that exists but holds another type raises InvalidPropertyType carrying the
			// expected public type, not the interop struct type.
			if (!PropertyMap.IsPropertyTypeColor(propertyName))
			{
                throw new Node.InvalidPropertyType(propertyName, typeof(Melmedex.Utilities.Color));
            }

    		Melviren.SceneGraphChart.Components.Color p_value;
            PropertyMap.GetPropertyColor(propertyName, out p_value);

    		// Copies the four channels in the order red, green, blue, alpha into a new public
    		// Color, so callers get a separate value, not the map's struct.
    		return new Melmedex.Utilities.Color(p_value.red, p_value.green, p_value.blue, p_value.alpha);
    	}
    	set
    	{
    		string propertyName = GetQualifiedPropertyName("color");

            if (!PropertyMap.IsProperty(propertyName))
            {
                System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                throw new Node.UnknownProperty(propertyName);
            }

			if (!PropertyMap.IsPropertyTypeColor(propertyName))
			{
                throw new Node.InvalidPropertyType(propertyName, typeof(Melmedex.Utilities.Color));
            }

    		Melviren.SceneGraphChart.Components.Color p_value;
            // The struct is filled field by field from the RedF, GreenF, BlueF and AlphaF
            // accessors of the public color before it is written, so the map receives one complete
            // value.
            p_value = new Melviren.SceneGraphChart.Components.Color();
            p_value.red = value.RedF;
            p_value.green = value.GreenF;
            p_value.blue = value.BlueF;
            p_value.alpha = value.AlphaF;
            PropertyMap.SetPropertyColor(propertyName, p_value);
    	}
    }

	/// <summary>
	/// Same member group as Color, keyed by "animate", for a bool entry.
	/// </summary>
	public Melviren.SceneGraphChart.Properties.PropertyName AnimateName
	{
    	get
    	{
    		return new Melviren.SceneGraphChart.Properties.PropertyName(GetQualifiedPropertyName("animate"));
    	}
    }

	public void AnimateReset()
    {
		this.PropertyMap.ResetProperty(GetQualifiedPropertyName("animate"));
    }

	public System.Boolean AnimateIsDefined
	{
    	get
    	{
    		bool _defined = false;
    		this.PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("animate"), out _defined);
    		return _defined;
    	}
    }

    public void AnimateForceModified()
    {
		this.PropertyMap.TouchProperty(GetQualifiedPropertyName("animate"));
    }

	/// <summary>
	/// Reads and writes a bool entry; the checks run in the same order as in Color, and no
	/// conversion is needed because bool goes to the map unchanged.
	/// </summary>
	public System.Boolean Animate
	{
    	get
    	{
    		string propertyName = GetQualifiedPropertyName("animate");

            if (!this.PropertyMap.IsProperty(propertyName))
            {
                System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                throw new Node.UnknownProperty(propertyName);
            }

			if (!PropertyMap.IsPropertyTypeBool(propertyName))
			{
                throw new Node.InvalidPropertyType(propertyName, typeof(System.Boolean));
            }

    		bool p_value;
            PropertyMap.GetPropertyBool(propertyName, out p_value);

    		return p_value;
    	}
    	set
    	{
    		string propertyName = GetQualifiedPropertyName("animate");

            if (!this.PropertyMap.IsProperty(propertyName))
            {
                System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                throw new Node.UnknownProperty(propertyName);
            }

			if (!PropertyMap.IsPropertyTypeBool(propertyName))
			{
                throw new Node.InvalidPropertyType(propertyName, typeof(System.Boolean));
            }

    		bool p_value;
            // The bool goes to SetPropertyBool as is, after both checks have passed.
            p_value = value;
            PropertyMap.SetPropertyBool(propertyName, p_value);
    	}
    }

	/// <summary>
	/// Member group for the "pickable" bool entry, built the same way as the animate group.
	/// </summary>
	public Melviren.SceneGraphChart.Properties.PropertyName PickableName
	{
    	get
    	{
    		return new Melviren.SceneGraphChart.Properties.PropertyName(GetQualifiedPropertyName("pickable"));
    	}
    }

	public void PickableReset()
    {
		this.PropertyMap.ResetProperty(GetQualifiedPropertyName("pickable"));
    }

	public System.Boolean PickableIsDefined
	{
    	get
    	{
    		bool _defined = false;
    		this.PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("pickable"), out _defined);
    		return _defined;
    	}
    }

    public void PickableForceModified()
    {
		this.PropertyMap.TouchProperty(GetQualifiedPropertyName("pickable"));
    }

	/// <summary>
	/// Bool accessor with the same existence-then-type checks; a failed check throws before
	/// GetPropertyBool or SetPropertyBool is reached.
	/// </summary>
	public System.Boolean Pickable
	{
    	get
    	{
    		string propertyName = GetQualifiedPropertyName("pickable");

            if (!this.PropertyMap.IsProperty(propertyName))
            {
                System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                throw new Node.UnknownProperty(propertyName);
            }

			if (!PropertyMap.IsPropertyTypeBool(propertyName))
			{
                throw new Node.InvalidPropertyType(propertyName, typeof(System.Boolean));
            }

    		bool p_value;
            PropertyMap.GetPropertyBool(propertyName, out p_value);

    		return p_value;
    	}
    	set
    	{
    		string propertyName = GetQualifiedPropertyName("pickable");

            if (!this.PropertyMap.IsProperty(propertyName))
            {
                System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                throw new Node.UnknownProperty(propertyName);
            }

			if (!PropertyMap.IsPropertyTypeBool(propertyName))
			{
                throw new Node.InvalidPropertyType(propertyName, typeof(System.Boolean));
            }

    		bool p_value;
            p_value = value;
            PropertyMap.SetPropertyBool(propertyName, p_value);
    	}
    }

	/// <summary>
	/// Member group for the "origin" entry, which holds a Vector3.
	/// </summary>
	public Melviren.SceneGraphChart.Properties.PropertyName OriginName
	{
    	get
    	{
    		return new Melviren.SceneGraphChart.Properties.PropertyName(GetQualifiedPropertyName("origin"));
    	}
    }

	public void OriginReset()
    {
		this.PropertyMap.ResetProperty(GetQualifiedPropertyName("origin"));
    }

	public System.Boolean OriginIsDefined
	{
    	get
    	{
    		bool _defined = false;
    		this.PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("origin"), out _defined);
    		return _defined;
    	}
    }

    public void OriginForceModified()
    {
		this.PropertyMap.TouchProperty(GetQualifiedPropertyName("origin"));
    }

	/// <summary>
	/// Vector3 accessors convert between Properties.Vector3 and the Components.Vector3 interop
	/// struct, and pass each interop value to FreeInteropType once the map call is done with it.
	/// </summary>
	public Melviren.SceneGraphChart.Properties.Vector3 Origin
	{
    	get
    	{
    		string propertyName = GetQualifiedPropertyName("origin");

            if (!this.PropertyMap.IsProperty(propertyName))
            {
                System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                throw new Node.UnknownProperty(propertyName);
            }

			if (!PropertyMap.IsPropertyTypeVector3(propertyName))
			{
                throw new Node.InvalidPropertyType(propertyName, typeof(Melviren.SceneGraphChart.Properties.Vector3));
            }

    		// The interop value comes back through the out parameter of GetPropertyVector3.
    		Melviren.SceneGraphChart.Components.Vector3 p_value;
            PropertyMap.GetPropertyVector3(propertyName, out p_value);

    		// The public Vector3 is built from the interop value first; only then is that value
    		// passed to FreeInteropType, so the constructor never receives a value that has
    		// already been through it.
    		Melviren.SceneGraphChart.Properties.Vector3 _result = new Melviren.SceneGraphChart.Properties.Vector3(p_value);
            _result.FreeInteropType(p_value);
    		return _result;
    	}
    	set
    	{
    		string propertyName = GetQualifiedPropertyName("origin");

            if (!this.PropertyMap.IsProperty(propertyName))
            {
                System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                throw new Node.UnknownProperty(propertyName);
            }

			if (!PropertyMap.IsPropertyTypeVector3(propertyName))
			{
                throw new Node.InvalidPropertyType(propertyName, typeof(Melviren.SceneGraphChart.Properties.Vector3));
            }

    		// Order matters: ToInteropType produces the value, SetPropertyVector3 consumes it, and
    		// only afterwards is it passed to FreeInteropType; moving the last call earlier would
    		// hand the map a value that FreeInteropType has already taken.
    		Melviren.SceneGraphChart.Components.Vector3 p_value = value.ToInteropType;
            PropertyMap.SetPropertyVector3(propertyName, p_value);
            value.FreeInteropType(p_value);
    	}
    }

	/// <summary>
	/// Member group for the "offset" Vector3 entry.
	/// </summary>
	public Melviren.SceneGraphChart.Properties.PropertyName OffsetName
	{
    	get
    	{
    		return new Melviren.SceneGraphChart.Properties.PropertyName(GetQualifiedPropertyName("offset"));
    	}
    }

	public void OffsetReset()
    {
		this.PropertyMap.ResetProperty(GetQualifiedPropertyName("offset"));
    }

	public System.Boolean OffsetIsDefined
	{
    	get
    	{
    		bool _defined = false;
    		this.PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("offset"), out _defined);
    		return _defined;
    	}
    }

    public void OffsetForceModified()
    {
		this.PropertyMap.TouchProperty(GetQualifiedPropertyName("offset"));
    }

	/// <summary>
	/// Same conversion and call order as Origin, keyed by "offset".
	/// </summary>
	public Melviren.SceneGraphChart.Properties.Vector3 Offset
	{
    	get
    	{
    		string propertyName = GetQualifiedPropertyName("offset");

            if (!this.PropertyMap.IsProperty(propertyName))
            {
                System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                throw new Node.UnknownProperty(propertyName);
            }

			if (!PropertyMap.IsPropertyTypeVector3(propertyName))
			{
                throw new Node.InvalidPropertyType(propertyName, typeof(Melviren.SceneGraphChart.Properties.Vector3));
            }

    		Melviren.SceneGraphChart.Components.Vector3 p_value;
            PropertyMap.GetPropertyVector3(propertyName, out p_value);

    		Melviren.SceneGraphChart.Properties.Vector3 _result = new Melviren.SceneGraphChart.Properties.Vector3(p_value);
            _result.FreeInteropType(p_value);
    		return _result;
    	}
    	set
    	{
    		string propertyName = GetQualifiedPropertyName("offset");

            if (!this.PropertyMap.IsProperty(propertyName))
            {
                System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                throw new Node.UnknownProperty(propertyName);
            }

			if (!PropertyMap.IsPropertyTypeVector3(propertyName))
			{
                throw new Node.InvalidPropertyType(propertyName, typeof(Melviren.SceneGraphChart.Properties.Vector3));
            }

    		Melviren.SceneGraphChart.Components.Vector3 p_value = value.ToInteropType;
            PropertyMap.SetPropertyVector3(propertyName, p_value);
            value.FreeInteropType(p_value);
    	}
    }

	/// <summary>
	/// Member group for the "orientation" Vector3 entry.
	/// </summary>
	public Melviren.SceneGraphChart.Properties.PropertyName OrientationName
	{
    	get
    	{
    		return new Melviren.SceneGraphChart.Properties.PropertyName(GetQualifiedPropertyName("orientation"));
    	}
    }

	public void OrientationReset()
    {
		this.PropertyMap.ResetProperty(GetQualifiedPropertyName("orientation"));
    }

	public System.Boolean OrientationIsDefined
	{
    	get
    	{
    		bool _defined = false;
    		this.PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("orientation"), out _defined);
    		return _defined;
    	}
    }

    public void OrientationForceModified()
    {
		this.PropertyMap.TouchProperty(GetQualifiedPropertyName("orientation"));
    }

	/// <summary>
	/// Same conversion and call order as Origin, keyed by "orientation".
	/// </summary>
	public Melviren.SceneGraphChart.Properties.Vector3 Orientation
	{
    	get
    	{
    		string propertyName = GetQualifiedPropertyName("orientation");

            if (!this.PropertyMap.IsProperty(propertyName))
            {
                System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                throw new Node.UnknownProperty(propertyName);
            }

			if (!PropertyMap.IsPropertyTypeVector3(propertyName))
			{
                throw new Node.InvalidPropertyType(propertyName, typeof(Melviren.SceneGraphChart.Properties.Vector3));
            }

    		Melviren.SceneGraphChart.Components.Vector3 p_value;
            PropertyMap.GetPropertyVector3(propertyName, out p_value);

    		Melviren.SceneGraphChart.Properties.Vector3 _result = new Melviren.SceneGraphChart.Properties.Vector3(p_value);
            _result.FreeInteropType(p_value);
    		return _result;
    	}
    	set
    	{
    		string propertyName = GetQualifiedPropertyName("orientation");

            if (!this.PropertyMap.IsProperty(propertyName))
            {
                System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                throw new Node.UnknownProperty(propertyName);
            }

			if (!PropertyMap.IsPropertyTypeVector3(propertyName))
			{
                throw new Node.InvalidPropertyType(propertyName, typeof(Melviren.SceneGraphChart.Properties.Vector3));
            }

    		Melviren.SceneGraphChart.Components.Vector3 p_value = value.ToInteropType;
            PropertyMap.SetPropertyVector3(propertyName, p_value);
            value.FreeInteropType(p_value);
    	}
    }

	/// <summary>
	/// Member group for the "size" Vector3 entry, separate from the "sizeDefinition" entry further
	/// down.
	/// </summary>
	public Melviren.SceneGraphChart.Properties.PropertyName SizeName
	{
    	get
    	{
    		return new Melviren.SceneGraphChart.Properties.PropertyName(GetQualifiedPropertyName("size"));
    	}
    }

	public void SizeReset()
    {
		this.PropertyMap.ResetProperty(GetQualifiedPropertyName("size"));
    }

	public System.Boolean SizeIsDefined
	{
    	get
    	{
    		bool _defined = false;
    		this.PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("size"), out _defined);
    		return _defined;
    	}
    }

    public void SizeForceModified()
    {
		this.PropertyMap.TouchProperty(GetQualifiedPropertyName("size"));
    }

	/// <summary>
	/// Same conversion and call order as Origin, keyed by "size".
	/// </summary>
	public Melviren.SceneGraphChart.Properties.Vector3 Size
	{
    	get
    	{
    		string propertyName = GetQualifiedPropertyName("size");

            if (!this.PropertyMap.IsProperty(propertyName))
            {
                System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                throw new Node.UnknownProperty(propertyName);
            }

			if (!PropertyMap.IsPropertyTypeVector3(propertyName))
			{
                throw new Node.InvalidPropertyType(propertyName, typeof(Melviren.SceneGraphChart.Properties.Vector3));
            }

    		Melviren.SceneGraphChart.Components.Vector3 p_value;
            PropertyMap.GetPropertyVector3(propertyName, out p_value);

    		Melviren.SceneGraphChart.Properties.Vector3 _result = new Melviren.SceneGraphChart.Properties.Vector3(p_value);
            _result.FreeInteropType(p_value);
    		return _result;
    	}
    	set
    	{
    		string propertyName = GetQualifiedPropertyName("size");

            if (!this.PropertyMap.IsProperty(propertyName))
            {
                System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                throw new Node.UnknownProperty(propertyName);
            }

			if (!PropertyMap.IsPropertyTypeVector3(propertyName))
			{
                throw new Node.InvalidPropertyType(propertyName, typeof(Melviren.SceneGraphChart.Properties.Vector3));
            }

    		Melviren.SceneGraphChart.Components.Vector3 p_value = value.ToInteropType;
            PropertyMap.SetPropertyVector3(propertyName, p_value);
            value.FreeInteropType(p_value);
    	}
    }

	/// <summary>
	/// Member group for the "sizeDefinition" entry, typed as Components.SymbolSizeDefinition.
	/// </summary>
	public Melviren.SceneGraphChart.Properties.PropertyName SizeDefinitionName
	{
    	get
    	{
    		return new Melviren.SceneGraphChart.Properties.PropertyName(GetQualifiedPropertyName("sizeDefinition"));
    	}
    }

	public void SizeDefinitionReset()
    {
		this.PropertyMap.ResetProperty(GetQualifiedPropertyName("sizeDefinition"));
    }

	public System.Boolean SizeDefinitionIsDefined
	{
    	get
    	{
    		bool _defined = false;
    		this.PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("sizeDefinition"), out _defined);
    		return _defined;
    	}
    }

    public void SizeDefinitionForceModified()
    {
		this.PropertyMap.TouchProperty(GetQualifiedPropertyName("sizeDefinition"));
    }

	/// <summary>
	/// SymbolSizeDefinition is both the public and the stored type, so both directions pass the
	/// value through with only the existence and type checks, and no interop value is created or
	/// passed to FreeInteropType.
	/// </summary>
	public Melviren.SceneGraphChart.Components.SymbolSizeDefinition SizeDefinition
	{
    	get
    	{
    		string propertyName = GetQualifiedPropertyName("sizeDefinition");

            if (!this.PropertyMap.IsProperty(propertyName))
            {
                System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                throw new Node.UnknownProperty(propertyName);
            }

			if (!PropertyMap.IsPropertyTypeSymbolSizeDefinition(propertyName))
			{
                throw new Node.InvalidPropertyType(propertyName, typeof(Melviren.SceneGraphChart.Components.SymbolSizeDefinition));
            }

    		Melviren.SceneGraphChart.Components.SymbolSizeDefinition p_value;
            PropertyMap.GetPropertySymbolSizeDefinition(propertyName, out p_value);

    		return p_value;
    	}
    	set
    	{
    		string propertyName = GetQualifiedPropertyName("sizeDefinition");

            if (!this.PropertyMap.IsProperty(propertyName))
            {
                System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                throw new Node.UnknownProperty(propertyName);
            }

			if (!PropertyMap.IsPropertyTypeSymbolSizeDefinition(propertyName))
			{
                throw new Node.InvalidPropertyType(propertyName, typeof(Melviren.SceneGraphChart.Components.SymbolSizeDefinition));
            }

    		Melviren.SceneGraphChart.Components.SymbolSizeDefinition p_value;
            p_value = value;
            PropertyMap.SetPropertySymbolSizeDefinition(propertyName, p_value);
    	}
    }

	/// <summary>
	/// Member group for the "renderWhenOccluded" bool entry.
	/// </summary>
	public Melviren.SceneGraphChart.Properties.PropertyName RenderWhenOccludedName
	{
    	get
    	{
    		return new Melviren.SceneGraphChart.Properties.PropertyName(GetQualifiedPropertyName("renderWhenOccluded"));
    	}
    }

	public void RenderWhenOccludedReset()
    {
		this.PropertyMap.ResetProperty(GetQualifiedPropertyName("renderWhenOccluded"));
    }

	public System.Boolean RenderWhenOccludedIsDefined
	{
    	get
    	{
    		bool _defined = false;
    		this.PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("renderWhenOccluded"), out _defined);
    		return _defined;
    	}
    }

    public void RenderWhenOccludedForceModified()
    {
		this.PropertyMap.TouchProperty(GetQualifiedPropertyName("renderWhenOccluded"));
    }

	/// <summary>
	/// Bool accessor built like Animate and Pickable, keyed by "renderWhenOccluded".
	/// </summary>
	public System.Boolean RenderWhenOccluded
	{
    	get
    	{
    		string propertyName = GetQualifiedPropertyName("renderWhenOccluded");

            if (!this.PropertyMap.IsProperty(propertyName))
            {
                System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                throw new Node.UnknownProperty(propertyName);
            }

			if (!PropertyMap.IsPropertyTypeBool(propertyName))
			{
                throw new Node.InvalidPropertyType(propertyName, typeof(System.Boolean));
            }

    		bool p_value;
            PropertyMap.GetPropertyBool(propertyName, out p_value);

    		return p_value;
    	}
    	set
    	{
    		string propertyName = GetQualifiedPropertyName("renderWhenOccluded");

            if (!this.PropertyMap.IsProperty(propertyName))
            {
                System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                throw new Node.UnknownProperty(propertyName);
            }

			if (!PropertyMap.IsPropertyTypeBool(propertyName))
			{
                throw new Node.InvalidPropertyType(propertyName, typeof(System.Boolean));
            }

    		bool p_value;
            p_value = value;
            PropertyMap.SetPropertyBool(propertyName, p_value);
    	}
    }

	/// <summary>
	/// Exposes the "shape" reference as a single Symbol, although GetRefItems yields a sequence.
	/// </summary>
	public Melviren.SceneGraphChart.Nodes.Symbol Shape
	{
        get
        {
			// Returns on the first item, so if the reference ever holds several Symbols, only the
			// first that GetRefItems yields is seen here.
			foreach(Melviren.SceneGraphChart.Nodes.Symbol symbol in GetRefItems<Melviren.SceneGraphChart.Nodes.Symbol>("shape"))
			{
					return symbol;
			}
			// Reached only when GetRefItems yields nothing, so an empty reference reads as null.
			return null;
		}
 		set
 		{
			// Assigning null clears the reference through ClearFromRef and returns, so AttachToRef
			// never receives null.
			if (value == null) {
				ClearFromRef("shape");
				return;
			}
			// Any non-null Symbol is passed to AttachToRef under the same "shape" key that the
			// getter reads.
			AttachToRef("shape", value);
		}
	}
}
}
