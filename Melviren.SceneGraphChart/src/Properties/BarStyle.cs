using System;

using Melviren.SceneGraphChart.Attributes;
using Melviren.SceneGraphChart.Nodes;

namespace Melviren.SceneGraphChart.Properties
{
	/// <summary>
	/// Groups four bar-style sub-properties under one label. The names and types declared here must
	/// match the name literals and type checks in the accessors below. A mismatch only shows up at
	/// run time as UnknownProperty or InvalidPropertyType.
	/// </summary>
	[SceneNodeCompositePropertyDecl]
	[SceneNodeProperty(typeof(float), "width")]
	[SceneNodeProperty(typeof(float), "offset")]
	[SceneNodeProperty(typeof(float), "topSize")]
	[SceneNodeProperty(typeof(Melmedex.Utilities.Color), "topColor")]
	public class BarStyle : CompositeProperty
	{
		#region Constructors
		/// <summary>
		/// The parent can be a property holder or another composite, so a bar style can sit
		/// directly on a component or be nested inside a larger composite.
		/// </summary>
		internal BarStyle(Melviren.SceneGraphChart.Components.IProperties p_parent, string p_label)
			:base(p_parent, p_label)
		{
		}

		internal BarStyle(CompositeProperty p_parent, string p_label)
			:base(p_parent, p_label)
		{
		}
		#endregion

		#region Methods and Properties

	    
		/// <summary>
		/// Get this property's name object.
		/// </summary>
		public PropertyName WidthName
		{
			get
			{
				// A new PropertyName is built from the qualified name on every read, so two reads
				// return two distinct objects.
				return new PropertyName(GetQualifiedPropertyName("width"));
			}
		}


		/// <summary>
		/// Reset this property.
		/// </summary>
		public void WidthReset()
		{
			PropertyMap.ResetProperty(GetQualifiedPropertyName("width"));
		}


		/// <summary>
		/// Is this property defined?
		/// </summary>
		public bool WidthIsDefined
		{
			get
			{
				bool isDefined;
				// The result comes back through the out parameter. Unlike Width, this does not
				// first check that the property exists.
				PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("width"), out isDefined);
				return isDefined;
			}
		}


		/// <summary>
		/// Mark this property as modified, even if it has not changed.
		/// </summary>
		public void WidthForceModified()
		{
			PropertyMap.TouchProperty(GetQualifiedPropertyName("width"));
		}
	    
		/// <summary>
		/// Get or set the value of this property.
		/// </summary>
		public float Width
		{
			get
			{
				// Existence is checked before type, so a misspelt or undeclared name reports
				// UnknownProperty rather than a type mismatch.
				string propName = GetQualifiedPropertyName("width");

				// check that property exists
				if (!PropertyMap.IsProperty(propName))
				{
					// The name is printed to the console before the throw, so it still appears if
					// a caller swallows the exception.
					Console.WriteLine("Node does not contain a property with name {0}", propName);
					throw new Node.UnknownProperty(propName);
				}

				//check that property is of type 'float'
				if (!PropertyMap.IsPropertyTypeFloat(propName))
				{
					throw new Node.InvalidPropertyType(propName, typeof(float));
				}

				float values;
				// This read happens only after both checks pass, and the value arrives through the
				// out parameter.
				PropertyMap.GetPropertyFloat(propName, out values);
				return values;
			}
			set
			{
			    // The setter repeats the getter's checks in the same order, so an unknown or
			    // mistyped name fails before anything is written to the map.
			    string propName = GetQualifiedPropertyName("width");

			    // check that property exists
			    if (!PropertyMap.IsProperty(propName))
			    {
			        Console.WriteLine("Node does not contain a property with name {0}", propName);
			        throw new Node.UnknownProperty(propName);
			    }

                //check that property is of type 'float'
                if (!PropertyMap.IsPropertyTypeFloat(propName))
                {
                    throw new Node.InvalidPropertyType(propName, typeof(float));
                }
                float values = value;
                PropertyMap.SetPropertyFloat(propName,values);
            }
        }

	    
		/// <summary>
		/// Get this property's name object.
		/// </summary>
		public PropertyName OffsetName
		{
			get
			{
				return new PropertyName(GetQualifiedPropertyName("offset"));
			}
		}


		/// <summary>
		/// Reset this property.
		/// </summary>
		public void OffsetReset()
		{
			PropertyMap.ResetProperty(GetQualifiedPropertyName("offset"));
		}


		/// <summary>
		/// Is this property defined?
		/// </summary>
		public bool OffsetIsDefined
		{
			get
			{
				bool isDefined;
				PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("offset"), out isDefined);
				return isDefined;
			}
		}


		/// <summary>
		/// Mark this property as modified, even if it has not changed.
		/// </summary>
		public void OffsetForceModified()
		{
			PropertyMap.TouchProperty(GetQualifiedPropertyName("offset"));
		}
	    
		/// <summary>
		/// Get or set the value of this property.
		/// </summary>
		public float Offset
		{
			get
			{
				// Same checks and order as Width. Only the name literal differs, and it must match
				// the "offset" declaration on the class.
				string propName = GetQualifiedPropertyName("offset");

				// check that property exists
				if (!PropertyMap.IsProperty(propName))
				{
					Console.WriteLine("Node does not contain a property with name {0}", propName);
					throw new Node.UnknownProperty(propName);
				}

				//check that property is of type 'float'
				if (!PropertyMap.IsPropertyTypeFloat(propName))
				{
					throw new Node.InvalidPropertyType(propName, typeof(float));
				}

				float values;
				PropertyMap.GetPropertyFloat(propName, out values);
				return values;
			}
			set
			{
			    string propName = GetQualifiedPropertyName("offset");

			    // check that property exists
			    if (!PropertyMap.IsProperty(propName))
			    {
			        Console.WriteLine("Node does not contain a property with name {0}", propName);
			        throw new Node.UnknownProperty(propName);
			    }

                //check that property is of type 'float'
                if (!PropertyMap.IsPropertyTypeFloat(propName))
                {
                    throw new Node.InvalidPropertyType(propName, typeof(float));
                }
                float values = value;
                PropertyMap.SetPropertyFloat(propName,values);
            }
        }

	    
		/// <summary>
		/// Get this property's name object.
		/// </summary>
		public PropertyName TopSizeName
		{
			get
			{
				return new PropertyName(GetQualifiedPropertyName("topSize"));
			}
		}


		/// <summary>
		/// Reset this property.
		/// </summary>
		public void TopSizeReset()
		{
			PropertyMap.ResetProperty(GetQualifiedPropertyName("topSize"));
		}


		/// <summary>
		/// Is this property defined?
		/// </summary>
		public bool TopSizeIsDefined
		{
			get
			{
				bool isDefined;
				PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("topSize"), out isDefined);
				return isDefined;
			}
		}


		/// <summary>
		/// Mark this property as modified, even if it has not changed.
		/// </summary>
		public void TopSizeForceModified()
		{
			PropertyMap.TouchProperty(GetQualifiedPropertyName("topSize"));
		}
	    
		/// <summary>
		/// Get or set the value of this property.
		/// </summary>
		public float TopSize
		{
			get
			{
				// Same checks and order as Width, keyed by "topSize".
				string propName = GetQualifiedPropertyName("topSize");

				// check that property exists
				if (!PropertyMap.IsProperty(propName))
				{
					Console.WriteLine("Node does not contain a property with name {0}", propName);
					throw new Node.UnknownProperty(propName);
				}

				//check that property is of type 'float'
				if (!PropertyMap.IsPropertyTypeFloat(propName))
				{
					throw new Node.InvalidPropertyType(propName, typeof(float));
				}

				float values;
				PropertyMap.GetPropertyFloat(propName, out values);
				return values;
			}
			set
			{
			    string propName = GetQualifiedPropertyName("topSize");

			    // check that property exists
			    if (!PropertyMap.IsProperty(propName))
			    {
			        Console.WriteLine("Node does not contain a property with name {0}", propName);
			        throw new Node.UnknownProperty(propName);
			    }

                //check that property is of type 'float'
                if (!PropertyMap.IsPropertyTypeFloat(propName))
                {
                    throw new Node.InvalidPropertyType(propName, typeof(float));
                }
                float values = value;
                PropertyMap.SetPropertyFloat(propName,values);
            }
        }

	    
		/// <summary>
		/// Get this property's name object.
		/// </summary>
		public PropertyName TopColorName
		{
			get
			{
				return new PropertyName(GetQualifiedPropertyName("topColor"));
			}
		}


		/// <summary>
		/// Reset this property.
		/// </summary>
		public void TopColorReset()
		{
			PropertyMap.ResetProperty(GetQualifiedPropertyName("topColor"));
		}


		/// <summary>
		/// Is this property defined?
		/// </summary>
		public bool TopColorIsDefined
		{
			get
			{
				bool isDefined;
				PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("topColor"), out isDefined);
				return isDefined;
			}
		}


		/// <summary>
		/// Mark this property as modified, even if it has not changed.
		/// </summary>
		public void TopColorForceModified()
		{
			PropertyMap.TouchProperty(GetQualifiedPropertyName("topColor"));
		}
	    
		/// <summary>
		/// Get or set the value of this property.
		/// </summary>
		public Melmedex.Utilities.Color TopColor
		{
			get
			{
				// Same check order as the float properties, but the type test is the colour one,
				// so a float stored under "topColor" raises InvalidPropertyType.
				string propName = GetQualifiedPropertyName("topColor");

				// check that property exists
				if (!PropertyMap.IsProperty(propName))
				{
					Console.WriteLine("Node does not contain a property with name {0}", propName);
					throw new Node.UnknownProperty(propName);
				}

				//check that property is of type 'color'
				if (!PropertyMap.IsPropertyTypeColor(propName))
				{
					throw new Node.InvalidPropertyType(propName, typeof(Melmedex.Utilities.Color));
				}

				Melviren.SceneGraphChart.Components.Color values;
				PropertyMap.GetPropertyColor(propName, out values);
				// The map returns its own colour struct. Its four channels are passed to the
				// utility colour in red, green, blue, alpha order.
				return new Melmedex.Utilities.Color(values.red,values.green,values.blue,values.alpha);
			}
			set
			{
			    string propName = GetQualifiedPropertyName("topColor");

			    // check that property exists
			    if (!PropertyMap.IsProperty(propName))
			    {
			        Console.WriteLine("Node does not contain a property with name {0}", propName);
			        throw new Node.UnknownProperty(propName);
			    }

                //check that property is of type 'color'
                if (!PropertyMap.IsPropertyTypeColor(propName))
                {
                    throw new Node.InvalidPropertyType(propName, typeof(Melmedex.Utilities.Color));
                }
                Melviren.SceneGraphChart.Components.Color values;
                values = new Components.Color();
                // Channels are copied from the float accessors of the utility colour into a fresh
                // interop struct before it is stored.
                values.red = value.RedF;
                values.green = value.GreenF;
                values.blue = value.BlueF;
                values.alpha = value.AlphaF;
                PropertyMap.SetPropertyColor(propName,values);
            }
        }

	    
		#endregion
	}
}
