/*
 * Wraps a branch scene node that describes a symbol, exposing its "shape" and
 * "customShapeFilePath" entries as typed C# properties. Each entry has the same member group as
 * SimpleObject's properties: qualified name, reset, is-defined check, touch, and a checked get and
 * set through the inherited PropertyMap. SimpleObject nodes point to instances of this type
 * through their "shape" reference.
 */
namespace Melviren.SceneGraphChart.Nodes {
		using System;
		using Melviren.SceneGraphChart.Components;
		using Melviren.SceneGraphChart.Properties;
		using Melviren.SceneGraphChart.Attributes;

/// <summary>
/// Here "shape" is a SymbolShape value entry in the property map, unlike the "shape" key on
/// SimpleObject, which names a reference to a Symbol node.
/// </summary>
[Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(string), "customShapeFilePath")]
[Melviren.SceneGraphChart.Attributes.SceneNodeDecl(Melviren.SceneGraphChart.Attributes.BranchOrLeaf.Branch)]
[Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(Melviren.SceneGraphChart.Components.SymbolShape), "shape")]
public class Symbol : Melviren.SceneGraphChart.Nodes.Node
{
	/// <summary>
	/// Internal, so only code in this assembly creates the wrapper around p_model.
	/// </summary>
	internal Symbol(INode p_model) : 
			base(p_model)
	{
	}
	
	/// <summary>
	/// Returns the qualified form of the "shape" key, scoped to this node's own entry rather than
	/// to the SimpleObject reference of the same key.
	/// </summary>
	public Melviren.SceneGraphChart.Properties.PropertyName ShapeName
	{
    	get
    	{
    		return new Melviren.SceneGraphChart.Properties.PropertyName(GetQualifiedPropertyName("shape"));
    	}
    }

	public void ShapeReset()
    {
		this.PropertyMap.ResetProperty(GetQualifiedPropertyName("shape"));
    }

	public System.Boolean ShapeIsDefined
	{
    	get
    	{
    		bool _defined = false;
    		this.PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("shape"), out _defined);
    		return _defined;
    	}
    }

    public void ShapeForceModified()
    {
		this.PropertyMap.TouchProperty(GetQualifiedPropertyName("shape"));
    }

	/// <summary>
	/// SymbolShape is both the public and the stored type, so the value passes through unchanged
	/// once the entry exists and reports the SymbolShape type.
	/// </summary>
	public Melviren.SceneGraphChart.Components.SymbolShape Shape
	{
    	get
    	{
    		string propertyName = GetQualifiedPropertyName("shape");

            if (!this.PropertyMap.IsProperty(propertyName))
            {
                System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                throw new Node.UnknownProperty(propertyName);
            }

			if (!PropertyMap.IsPropertyTypeSymbolShape(propertyName))
			{
                throw new Node.InvalidPropertyType(propertyName, typeof(Melviren.SceneGraphChart.Components.SymbolShape));
            }

    		Melviren.SceneGraphChart.Components.SymbolShape p_value;
            PropertyMap.GetPropertySymbolShape(propertyName, out p_value);

    		return p_value;
    	}
    	set
    	{
    		string propertyName = GetQualifiedPropertyName("shape");

            if (!this.PropertyMap.IsProperty(propertyName))
            {
                System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                throw new Node.UnknownProperty(propertyName);
            }

			if (!PropertyMap.IsPropertyTypeSymbolShape(propertyName))
			{
                throw new Node.InvalidPropertyType(propertyName, typeof(Melviren.SceneGraphChart.Components.SymbolShape));
            }

    		Melviren.SceneGraphChart.Components.SymbolShape p_value;
            p_value = value;
            PropertyMap.SetPropertySymbolShape(propertyName, p_value);
    	}
    }

	public Melviren.SceneGraphChart.Properties.PropertyName CustomShapeFilePathName
	{
    	get
    	{
    		return new Melviren.SceneGraphChart.Properties.PropertyName(GetQualifiedPropertyName("customShapeFilePath"));
    	}
    }

	public void CustomShapeFilePathReset()
    {
		this.PropertyMap.ResetProperty(GetQualifiedPropertyName("customShapeFilePath"));
    }

	public System.Boolean CustomShapeFilePathIsDefined
	{
    	get
    	{
    		bool _defined = false;
    		this.PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("customShapeFilePath"), out _defined);
    		return _defined;
    	}
    }

    public void CustomShapeFilePathForceModified()
    {
		this.PropertyMap.TouchProperty(GetQualifiedPropertyName("customShapeFilePath"));
    }

	/// <summary>
	/// String entry; the setter hands value to SetPropertyString as is, so a null or empty string
	/// reaches the map without any check in this class.
	/// </summary>
	public System.String CustomShapeFilePath
	{
    	get
    	{
    		string propertyName = GetQualifiedPropertyName("customShapeFilePath");

            if (!this.PropertyMap.IsProperty(propertyName))
            {
                System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                throw new Node.UnknownProperty(propertyName);
            }

			if (!PropertyMap.IsPropertyTypeString(propertyName))
			{
                throw new Node.InvalidPropertyType(propertyName, typeof(System.String));
            }

    		string p_value;
            PropertyMap.GetPropertyString(propertyName, out p_value);

    		return p_value;
    	}
    	set
    	{
    		string propertyName = GetQualifiedPropertyName("customShapeFilePath");

            if (!this.PropertyMap.IsProperty(propertyName))
            {
                System.Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                throw new Node.UnknownProperty(propertyName);
            }

			if (!PropertyMap.IsPropertyTypeString(propertyName))
			{
                throw new Node.InvalidPropertyType(propertyName, typeof(System.String));
            }

    		string p_value;
            p_value = value;
            PropertyMap.SetPropertyString(propertyName, p_value);
    	}
    }
}
}
