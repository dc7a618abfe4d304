/*
 * Exposes one scene node's style settings (colours, point, line and polygon options, and a colour
 * map) as typed C# members over the inherited PropertyMap. Each setting is reached by a key built
 * from a fixed string through GetQualifiedPropertyName. Each setting has a Name, Reset, IsDefined
 * and ForceModified member, and all but colorMap also have a value property. Every value getter
 * and setter first checks that the key exists and then that its stored type matches, throwing
 * before the map is read or written. The colour map is exposed as a separate object that is
 * created on first use and then reused.
 */
using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Properties;
using System;
using System.Runtime.CompilerServices;
using Melviren.SceneGraphChart.Attributes;

namespace Melviren.SceneGraphChart.Nodes
{
	/// <summary>
	/// Each attribute pairs a .NET type with the key string that the accessors below pass to
	/// GetQualifiedPropertyName, so a key renamed in one place must be renamed in the other.
	/// colorMap is declared as a composite property, which is why it gets an object accessor
	/// instead of a get/set value.
	/// </summary>
	[SceneNodeProperty(typeof(LinePattern), "linePattern")]
	[SceneNodeProperty(typeof(bool), "polygonAntiAlias")]
	[SceneNodeProperty(typeof(double), "polygonOffset")]
	[SceneNodeProperty(typeof(Melmedex.Utilities.Color), "outlineColor")]
	[SceneNodeDecl(BranchOrLeaf.Branch)]
	[SceneNodeProperty(typeof(FillPattern), "polygonFillPattern")]
	[SceneNodeProperty(typeof(Melmedex.Utilities.Color), "color")]
	[SceneNodeCompositeProperty(typeof(Properties.ColorMap), "colorMap")]
	[SceneNodeProperty(typeof(uint), "pointSize")]
	[SceneNodeProperty(typeof(PointPattern), "pointPattern")]
	[SceneNodeProperty(typeof(float), "lineWidth")]
	[SceneNodeProperty(typeof(bool), "lineAntiAlias")]
	public class RenderStyle : Node
	{
#region Constructors/Destructor
		#region Internal Constructors
		/// <summary>
		/// Only forwards the model node to the Node base; as the constructor is internal, instances
		/// can only be created inside this assembly.
		/// </summary>
		internal RenderStyle ( INode p_modelNode )
		: base	( p_modelNode ) // INode
		{
		}
		#endregion // Internal Constructors


#endregion // Constructors/Destructor

#region Methods
#endregion // Methods

#region Public Properties
		/// <summary>
		/// Cache for the ColorMap accessor: it stays null until ColorMap is first read, and that
		/// same instance is returned afterwards.
		/// </summary>
		private Properties.ColorMap		_ColorMap		= null;
		/// <summary>
		/// Every read builds a new PropertyName around the qualified key, so two reads give two
		/// separate objects for the same key.
		/// </summary>
		public PropertyName ColorName
		{
			get 
			{
				return new PropertyName ( GetQualifiedPropertyName ( "color" ) );
			}
		}
		/// <summary>
		/// Passes the qualified key straight to ResetProperty, with none of the existence or type
		/// checks that the Color getter and setter make.
		/// </summary>
		public void ColorReset()
		{
			PropertyMap.ResetProperty ( GetQualifiedPropertyName ( "color" ) );
		}
		/// <summary>
		/// Only the out flag from IsPropertyDefined is returned; nothing else from that call is
		/// used.
		/// </summary>
		public bool ColorIsDefined
		{
			get 
			{
				bool definedinself;
				PropertyMap.IsPropertyDefined ( GetQualifiedPropertyName ( "color" ), out definedinself );
				return definedinself;
			}
		}
		/// <summary>
		/// Calls TouchProperty on the key without supplying a value, so the stored colour is not
		/// passed or changed here.
		/// </summary>
		public void ColorForceModified()
		{
			PropertyMap.TouchProperty ( GetQualifiedPropertyName ( "color" ) );
		}
		/// <summary>
		/// Both accessors run the same guard sequence before touching the map: first the key must
		/// exist, then its stored type must be colour.
		/// </summary>
		public Melmedex.Utilities.Color Color
		{
			get 
			{
				var key = GetQualifiedPropertyName ( "color" );
				// The existence check comes before the type check, so a missing key always
				// surfaces as UnknownProperty, with a console line naming the key, and never as a
				// type mismatch.
				if ( !PropertyMap.IsProperty ( key ) ) {
					Console.WriteLine ( "Node does not contain a property with name {0}", key );
					throw new Node.UnknownProperty ( key );
				}
				// A key that exists but holds another type throws InvalidPropertyType carrying the
				// expected .NET type; unlike the missing-key case, nothing is written to the
				// console.
				if ( !PropertyMap.IsPropertyTypeColor ( key ) ) {
					throw new Node.InvalidPropertyType ( key, typeof ( Melmedex.Utilities.Color ) );
				}
				Melviren.SceneGraphChart.Components.Color tvalue;
				PropertyMap.GetPropertyColor ( key, out tvalue ); 
				// The engine colour is copied field by field into a new Melmedex.Utilities.Color,
				// so changing the returned value does not change the node. Reassign Color to apply
				// an edit.
				return new Melmedex.Utilities.Color ( tvalue.red, tvalue.green, tvalue.blue, tvalue.alpha );
			}
			set 
			{
				var key = GetQualifiedPropertyName ( "color" );
				if ( !PropertyMap.IsProperty ( key ) ) {
					Console.WriteLine ( "Node does not contain a property with name {0}", key );
					throw new Node.UnknownProperty ( key );
				}
				if ( !PropertyMap.IsPropertyTypeColor ( key ) ) {
					throw new Node.InvalidPropertyType ( key, typeof ( Melmedex.Utilities.Color ) );
				}
				// The engine colour is filled from the float channel accessors: a value whose
				// RedF, GreenF, BlueF and AlphaF are 1, 0.5, 0 and 1 is stored as red 1, green
				// 0.5, blue 0, alpha 1.
				Melviren.SceneGraphChart.Components.Color tvalue = new Melviren.SceneGraphChart.Components.Color();
				tvalue.red = value.RedF;
				tvalue.green = value.GreenF;
				tvalue.blue = value.BlueF;
				tvalue.alpha = value.AlphaF;
				// The map is written only after both guards pass, so a failed check leaves the
				// stored colour unchanged.
				PropertyMap.SetPropertyColor ( key, tvalue ); 
			}
		}
		public PropertyName OutlineColorName
		{
			get 
			{
				return new PropertyName ( GetQualifiedPropertyName ( "outlineColor" ) );
			}
		}
		public void OutlineColorReset()
		{
			PropertyMap.ResetProperty ( GetQualifiedPropertyName ( "outlineColor" ) );
		}
		public bool OutlineColorIsDefined
		{
			get 
			{
				bool definedinself;
				PropertyMap.IsPropertyDefined ( GetQualifiedPropertyName ( "outlineColor" ), out definedinself );
				return definedinself;
			}
		}
		public void OutlineColorForceModified()
		{
			PropertyMap.TouchProperty ( GetQualifiedPropertyName ( "outlineColor" ) );
		}
		/// <summary>
		/// Same guards and same channel conversion as Color, applied to the outlineColor key; on
		/// read a new Melmedex colour is built from the four engine fields.
		/// </summary>
		public Melmedex.Utilities.Color OutlineColor
		{
			get 
			{
				var key = GetQualifiedPropertyName ( "outlineColor" );
				if ( !PropertyMap.IsProperty ( key ) ) {
					Console.WriteLine ( "Node does not contain a property with name {0}", key );
					throw new Node.UnknownProperty ( key );
				}
				if ( !PropertyMap.IsPropertyTypeColor ( key ) ) {
					throw new Node.InvalidPropertyType ( key, typeof ( Melmedex.Utilities.Color ) );
				}
				Melviren.SceneGraphChart.Components.Color tvalue;
				PropertyMap.GetPropertyColor ( key, out tvalue ); 
				return new Melmedex.Utilities.Color ( tvalue.red, tvalue.green, tvalue.blue, tvalue.alpha );
			}
			// As in the Color setter, the float channels RedF to AlphaF are copied field by field
			// before SetPropertyColor.
			set 
			{
				var key = GetQualifiedPropertyName ( "outlineColor" );
				if ( !PropertyMap.IsProperty ( key ) ) {
					Console.WriteLine ( "Node does not contain a property with name {0}", key );
					throw new Node.UnknownProperty ( key );
				}
				if ( !PropertyMap.IsPropertyTypeColor ( key ) ) {
					throw new Node.InvalidPropertyType ( key, typeof ( Melmedex.Utilities.Color ) );
				}
				Melviren.SceneGraphChart.Components.Color tvalue = new Melviren.SceneGraphChart.Components.Color();
				tvalue.red = value.RedF;
				tvalue.green = value.GreenF;
				tvalue.blue = value.BlueF;
				tvalue.alpha = value.AlphaF;
				PropertyMap.SetPropertyColor ( key, tvalue ); 
			}
		}
		public PropertyName ColorMapName
		{
			get 
			{
				return new PropertyName ( GetQualifiedPropertyName ( "colorMap" ) );
			}
		}
		public void ColorMapReset()
		{
			PropertyMap.ResetProperty ( GetQualifiedPropertyName ( "colorMap" ) );
		}
		public bool ColorMapIsDefined
		{
			get 
			{
				bool definedinself;
				PropertyMap.IsPropertyDefined ( GetQualifiedPropertyName ( "colorMap" ), out definedinself );
				return definedinself;
			}
		}
		public void ColorMapForceModified()
		{
			PropertyMap.TouchProperty ( GetQualifiedPropertyName ( "colorMap" ) );
		}
		/// <summary>
		/// Read-only: there is no setter, so callers change the colour map through the returned
		/// object. It is built from this node's PropertyMap and the bare name "colorMap", while the
		/// other accessors pass the name through GetQualifiedPropertyName.
		/// </summary>
		public Properties.ColorMap ColorMap
		{
			get 
			{
				// Lazy creation: the first read builds the wrapper and stores it in _ColorMap, so
				// later reads return the same object.
				if ( _ColorMap == null ) {
					_ColorMap = new Properties.ColorMap ( PropertyMap, "colorMap" );
				}
				return _ColorMap;
			}
		}
		public PropertyName PointSizeName
		{
			get 
			{
				return new PropertyName ( GetQualifiedPropertyName ( "pointSize" ) );
			}
		}
		public void PointSizeReset()
		{
			PropertyMap.ResetProperty ( GetQualifiedPropertyName ( "pointSize" ) );
		}
		public bool PointSizeIsDefined
		{
			get 
			{
				bool definedinself;
				PropertyMap.IsPropertyDefined ( GetQualifiedPropertyName ( "pointSize" ), out definedinself );
				return definedinself;
			}
		}
		public void PointSizeForceModified()
		{
			PropertyMap.TouchProperty ( GetQualifiedPropertyName ( "pointSize" ) );
		}
		/// <summary>
		/// Same guard order as the colour accessors; the type check uses the uint variant.
		/// </summary>
		public uint PointSize
		{
			get 
			{
				var key = GetQualifiedPropertyName ( "pointSize" );
				if ( !PropertyMap.IsProperty ( key ) ) {
					Console.WriteLine ( "Node does not contain a property with name {0}", key );
					throw new Node.UnknownProperty ( key );
				}
				if ( !PropertyMap.IsPropertyTypeUint ( key ) ) {
					throw new Node.InvalidPropertyType ( key, typeof ( uint ) );
				}
				uint retval; // can't out a property...has to be a local
				PropertyMap.GetPropertyUint ( key, out retval ); 
				return retval;
			}
			set 
			{
				var key = GetQualifiedPropertyName ( "pointSize" );
				if ( !PropertyMap.IsProperty ( key ) ) {
					Console.WriteLine ( "Node does not contain a property with name {0}", key );
					throw new Node.UnknownProperty ( key );
				}
				if ( !PropertyMap.IsPropertyTypeUint ( key ) ) {
					throw new Node.InvalidPropertyType ( key, typeof ( uint ) );
				}
				// The value goes to the map as given: this class does no range check, so 0 or
				// uint.MaxValue is passed straight through.
				PropertyMap.SetPropertyUint ( key, value ); 
			}
		}
		public PropertyName PointPatternName
		{
			get 
			{
				return new PropertyName ( GetQualifiedPropertyName ( "pointPattern" ) );
			}
		}
		public void PointPatternReset()
		{
			PropertyMap.ResetProperty ( GetQualifiedPropertyName ( "pointPattern" ) );
		}
		public bool PointPatternIsDefined
		{
			get 
			{
				bool definedinself;
				PropertyMap.IsPropertyDefined ( GetQualifiedPropertyName ( "pointPattern" ), out definedinself );
				return definedinself;
			}
		}
		public void PointPatternForceModified()
		{
			PropertyMap.TouchProperty ( GetQualifiedPropertyName ( "pointPattern" ) );
		}
		/// <summary>
		/// Same pattern for the pointPattern key; the enum-style value goes to and from the map
		/// unchanged, with no conversion step.
		/// </summary>
		public PointPattern PointPattern
		{
			get 
			{
				var key = GetQualifiedPropertyName ( "pointPattern" );
				if ( !PropertyMap.IsProperty ( key ) ) {
					Console.WriteLine ( "Node does not contain a property with name {0}", key );
					throw new Node.UnknownProperty ( key );
				}
				if ( !PropertyMap.IsPropertyTypePointPattern ( key ) ) {
					throw new Node.InvalidPropertyType ( key, typeof ( PointPattern ) );
				}
				PointPattern retval; // can't out a property...has to be a local
				PropertyMap.GetPropertyPointPattern ( key, out retval ); 
				return retval;
			}
			set 
			{
				var key = GetQualifiedPropertyName ( "pointPattern" );
				if ( !PropertyMap.IsProperty ( key ) ) {
					Console.WriteLine ( "Node does not contain a property with name {0}", key );
					throw new Node.UnknownProperty ( key );
				}
				if ( !PropertyMap.IsPropertyTypePointPattern ( key ) ) {
					throw new Node.InvalidPropertyType ( key, typeof ( PointPattern ) );
				}
				// No range or membership check on the pattern value is made here before it is
				// stored.
				PropertyMap.SetPropertyPointPattern ( key, value ); 
			}
		}
		public PropertyName LineWidthName
		{
			get 
			{
				return new PropertyName ( GetQualifiedPropertyName ( "lineWidth" ) );
			}
		}
		public void LineWidthReset()
		{
			PropertyMap.ResetProperty ( GetQualifiedPropertyName ( "lineWidth" ) );
		}
		public bool LineWidthIsDefined
		{
			get 
			{
				bool definedinself;
				PropertyMap.IsPropertyDefined ( GetQualifiedPropertyName ( "lineWidth" ), out definedinself );
				return definedinself;
			}
		}
		public void LineWidthForceModified()
		{
			PropertyMap.TouchProperty ( GetQualifiedPropertyName ( "lineWidth" ) );
		}
		/// <summary>
		/// Float setting under the lineWidth key, using the same two-step guard before any map
		/// access.
		/// </summary>
		public float LineWidth
		{
			get 
			{
				var key = GetQualifiedPropertyName ( "lineWidth" );
				if ( !PropertyMap.IsProperty ( key ) ) {
					Console.WriteLine ( "Node does not contain a property with name {0}", key );
					throw new Node.UnknownProperty ( key );
				}
				if ( !PropertyMap.IsPropertyTypeFloat ( key ) ) {
					throw new Node.InvalidPropertyType ( key, typeof ( float ) );
				}
				float retval; // can't out a property...has to be a local
				PropertyMap.GetPropertyFloat ( key, out retval ); 
				return retval;
			}
			set 
			{
				var key = GetQualifiedPropertyName ( "lineWidth" );
				if ( !PropertyMap.IsProperty ( key ) ) {
					Console.WriteLine ( "Node does not contain a property with name {0}", key );
					throw new Node.UnknownProperty ( key );
				}
				if ( !PropertyMap.IsPropertyTypeFloat ( key ) ) {
					throw new Node.InvalidPropertyType ( key, typeof ( float ) );
				}
				// Negative, zero or NaN widths are not rejected here; any check is left to the
				// map.
				PropertyMap.SetPropertyFloat ( key, value ); 
			}
		}
		public PropertyName LineAntiAliasName
		{
			get 
			{
				return new PropertyName ( GetQualifiedPropertyName ( "lineAntiAlias" ) );
			}
		}
		public void LineAntiAliasReset()
		{
			PropertyMap.ResetProperty ( GetQualifiedPropertyName ( "lineAntiAlias" ) );
		}
		public bool LineAntiAliasIsDefined
		{
			get 
			{
				bool definedinself;
				PropertyMap.IsPropertyDefined ( GetQualifiedPropertyName ( "lineAntiAlias" ), out definedinself );
				return definedinself;
			}
		}
		public void LineAntiAliasForceModified()
		{
			PropertyMap.TouchProperty ( GetQualifiedPropertyName ( "lineAntiAlias" ) );
		}
		/// <summary>
		/// Bool setting checked with IsPropertyTypeBool; PolygonAntiAlias below follows the same
		/// code with its own key.
		/// </summary>
		public bool LineAntiAlias
		{
			get 
			{
				var key = GetQualifiedPropertyName ( "lineAntiAlias" );
				if ( !PropertyMap.IsProperty ( key ) ) {
					Console.WriteLine ( "Node does not contain a property with name {0}", key );
					throw new Node.UnknownProperty ( key );
				}
				if ( !PropertyMap.IsPropertyTypeBool ( key ) ) {
					throw new Node.InvalidPropertyType ( key, typeof ( bool ) );
				}
				bool retval; // can't out a property...has to be a local
				PropertyMap.GetPropertyBool ( key, out retval ); 
				return retval;
			}
			set 
			{
				var key = GetQualifiedPropertyName ( "lineAntiAlias" );
				if ( !PropertyMap.IsProperty ( key ) ) {
					Console.WriteLine ( "Node does not contain a property with name {0}", key );
					throw new Node.UnknownProperty ( key );
				}
				if ( !PropertyMap.IsPropertyTypeBool ( key ) ) {
					throw new Node.InvalidPropertyType ( key, typeof ( bool ) );
				}
				PropertyMap.SetPropertyBool ( key, value ); 
			}
		}
		public PropertyName LinePatternName
		{
			get 
			{
				return new PropertyName ( GetQualifiedPropertyName ( "linePattern" ) );
			}
		}
		public void LinePatternReset()
		{
			PropertyMap.ResetProperty ( GetQualifiedPropertyName ( "linePattern" ) );
		}
		public bool LinePatternIsDefined
		{
			get 
			{
				bool definedinself;
				PropertyMap.IsPropertyDefined ( GetQualifiedPropertyName ( "linePattern" ), out definedinself );
				return definedinself;
			}
		}
		public void LinePatternForceModified()
		{
			PropertyMap.TouchProperty ( GetQualifiedPropertyName ( "linePattern" ) );
		}
		/// <summary>
		/// Same guard-then-access pattern for the linePattern key, checked with the LinePattern
		/// type test.
		/// </summary>
		public LinePattern LinePattern
		{
			get 
			{
				var key = GetQualifiedPropertyName ( "linePattern" );
				if ( !PropertyMap.IsProperty ( key ) ) {
					Console.WriteLine ( "Node does not contain a property with name {0}", key );
					throw new Node.UnknownProperty ( key );
				}
				if ( !PropertyMap.IsPropertyTypeLinePattern ( key ) ) {
					throw new Node.InvalidPropertyType ( key, typeof ( LinePattern ) );
				}
				LinePattern retval; // can't out a property...has to be a local
				PropertyMap.GetPropertyLinePattern ( key, out retval ); 
				return retval;
			}
			set 
			{
				var key = GetQualifiedPropertyName ( "linePattern" );
				if ( !PropertyMap.IsProperty ( key ) ) {
					Console.WriteLine ( "Node does not contain a property with name {0}", key );
					throw new Node.UnknownProperty ( key );
				}
				if ( !PropertyMap.IsPropertyTypeLinePattern ( key ) ) {
					throw new Node.InvalidPropertyType ( key, typeof ( LinePattern ) );
				}
				PropertyMap.SetPropertyLinePattern ( key, value ); 
			}
		}
		public PropertyName PolygonAntiAliasName
		{
			get 
			{
				return new PropertyName ( GetQualifiedPropertyName ( "polygonAntiAlias" ) );
			}
		}
		public void PolygonAntiAliasReset()
		{
			PropertyMap.ResetProperty ( GetQualifiedPropertyName ( "polygonAntiAlias" ) );
		}
		public bool PolygonAntiAliasIsDefined
		{
			get 
			{
				bool definedinself;
				PropertyMap.IsPropertyDefined ( GetQualifiedPropertyName ( "polygonAntiAlias" ), out definedinself );
				return definedinself;
			}
		}
		public void PolygonAntiAliasForceModified()
		{
			PropertyMap.TouchProperty ( GetQualifiedPropertyName ( "polygonAntiAlias" ) );
		}
		/// <summary>
		/// Shares the bool getter and setter calls with LineAntiAlias; only the key differs, so the
		/// two settings are stored independently.
		/// </summary>
		public bool PolygonAntiAlias
		{
			get 
			{
				var key = GetQualifiedPropertyName ( "polygonAntiAlias" );
				if ( !PropertyMap.IsProperty ( key ) ) {
					Console.WriteLine ( "Node does not contain a property with name {0}", key );
					throw new Node.UnknownProperty ( key );
				}
				if ( !PropertyMap.IsPropertyTypeBool ( key ) ) {
					throw new Node.InvalidPropertyType ( key, typeof ( bool ) );
				}
				bool retval; // can't out a property...has to be a local
				PropertyMap.GetPropertyBool ( key, out retval ); 
				return retval;
			}
			set 
			{
				var key = GetQualifiedPropertyName ( "polygonAntiAlias" );
				if ( !PropertyMap.IsProperty ( key ) ) {
					Console.WriteLine ( "Node does not contain a property with name {0}", key );
					throw new Node.UnknownProperty ( key );
				}
				if ( !PropertyMap.IsPropertyTypeBool ( key ) ) {
					throw new Node.InvalidPropertyType ( key, typeof ( bool ) );
				}
				PropertyMap.SetPropertyBool ( key, value ); 
			}
		}
		public PropertyName PolygonFillPatternName
		{
			get 
			{
				return new PropertyName ( GetQualifiedPropertyName ( "polygonFillPattern" ) );
			}
		}
		public void PolygonFillPatternReset()
		{
			PropertyMap.ResetProperty ( GetQualifiedPropertyName ( "polygonFillPattern" ) );
		}
		public bool PolygonFillPatternIsDefined
		{
			get 
			{
				bool definedinself;
				PropertyMap.IsPropertyDefined ( GetQualifiedPropertyName ( "polygonFillPattern" ), out definedinself );
				return definedinself;
			}
		}
		public void PolygonFillPatternForceModified()
		{
			PropertyMap.TouchProperty ( GetQualifiedPropertyName ( "polygonFillPattern" ) );
		}
		/// <summary>
		/// Fill pattern for polygons; a stored value of another type raises InvalidPropertyType
		/// carrying typeof(FillPattern).
		/// </summary>
		public FillPattern PolygonFillPattern
		{
			get 
			{
				var key = GetQualifiedPropertyName ( "polygonFillPattern" );
				if ( !PropertyMap.IsProperty ( key ) ) {
					Console.WriteLine ( "Node does not contain a property with name {0}", key );
					throw new Node.UnknownProperty ( key );
				}
				if ( !PropertyMap.IsPropertyTypeFillPattern ( key ) ) {
					throw new Node.InvalidPropertyType ( key, typeof ( FillPattern ) );
				}
				FillPattern retval; // can't out a property...has to be a local
				PropertyMap.GetPropertyFillPattern ( key, out retval ); 
				return retval;
			}
			set 
			{
				var key = GetQualifiedPropertyName ( "polygonFillPattern" );
				if ( !PropertyMap.IsProperty ( key ) ) {
					Console.WriteLine ( "Node does not contain a property with name {0}", key );
					throw new Node.UnknownProperty ( key );
				}
				if ( !PropertyMap.IsPropertyTypeFillPattern ( key ) ) {
					throw new Node.InvalidPropertyType ( key, typeof ( FillPattern ) );
				}
				PropertyMap.SetPropertyFillPattern ( key, value ); 
			}
		}
		public PropertyName PolygonOffsetName
		{
			get 
			{
				return new PropertyName ( GetQualifiedPropertyName ( "polygonOffset" ) );
			}
		}
		public void PolygonOffsetReset()
		{
			PropertyMap.ResetProperty ( GetQualifiedPropertyName ( "polygonOffset" ) );
		}
		public bool PolygonOffsetIsDefined
		{
			get 
			{
				bool definedinself;
				PropertyMap.IsPropertyDefined ( GetQualifiedPropertyName ( "polygonOffset" ), out definedinself );
				return definedinself;
			}
		}
		public void PolygonOffsetForceModified()
		{
			PropertyMap.TouchProperty ( GetQualifiedPropertyName ( "polygonOffset" ) );
		}
		/// <summary>
		/// Double-precision setting under the polygonOffset key; unlike lineWidth it is checked and
		/// stored as a double, not a float.
		/// </summary>
		public double PolygonOffset
		{
			get 
			{
				var key = GetQualifiedPropertyName ( "polygonOffset" );
				if ( !PropertyMap.IsProperty ( key ) ) {
					Console.WriteLine ( "Node does not contain a property with name {0}", key );
					throw new Node.UnknownProperty ( key );
				}
				if ( !PropertyMap.IsPropertyTypeDouble ( key ) ) {
					throw new Node.InvalidPropertyType ( key, typeof ( double ) );
				}
				double retval; // can't out a property...has to be a local
				PropertyMap.GetPropertyDouble ( key, out retval ); 
				return retval;
			}
			set 
			{
				var key = GetQualifiedPropertyName ( "polygonOffset" );
				if ( !PropertyMap.IsProperty ( key ) ) {
					Console.WriteLine ( "Node does not contain a property with name {0}", key );
					throw new Node.UnknownProperty ( key );
				}
				if ( !PropertyMap.IsPropertyTypeDouble ( key ) ) {
					throw new Node.InvalidPropertyType ( key, typeof ( double ) );
				}
				// Written only after both guards pass; the value is not clamped.
				PropertyMap.SetPropertyDouble ( key, value ); 
			}
		}
#endregion // Public Properties
	}
}
