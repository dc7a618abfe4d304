/*
 * Exposes the settings shared by axis nodes as typed .NET members over the node's PropertyMap.
 * Each of the seven properties named in the class attributes gets a group of members: a Name
 * getter, Reset, IsDefined and ForceModified, plus either a checked get/set accessor (the bool
 * flags invert, allowPan, allowZoom and enableFilters) or a lazily cached style wrapper (color,
 * grid and text). Apart from those wrapper getters, every member first turns its short name into a
 * qualified one with GetQualifiedPropertyName and then calls PropertyMap with it. The only state
 * held here is the three cached wrappers; all values live in the map.
 */
using System;

using Properties = Melviren.SceneGraphChart.Properties;
using Components = Melviren.SceneGraphChart.Components;
using Core = Melviren.SceneGraphChart.Core;
using ComponentSystem = Melviren.ComponentSystem;
using Attributes = Melviren.SceneGraphChart.Attributes;

namespace Melviren.SceneGraphChart.Nodes
{
    /// <summary>
    /// Each attribute pairs a property's type with the short name that the members below pass to
    /// GetQualifiedPropertyName. The composite entries are the ones surfaced through a LineStyle or
    /// TextStyle wrapper instead of a typed get/set accessor.
    /// </summary>
    [Attributes.SceneNodeProperty( typeof( bool ), "invert" )]
	[Attributes.SceneNodeDecl( Attributes.BranchOrLeaf.Branch )]
	[Attributes.SceneNodeCompositeProperty( typeof( Properties.LineStyle ), "color" )]
	[Attributes.SceneNodeCompositeProperty( typeof( Properties.LineStyle ), "grid" )]
	[Attributes.SceneNodeCompositeProperty( typeof( Properties.TextStyle ), "text" )]
	[Attributes.SceneNodeProperty( typeof( bool ), "allowPan" )]
	[Attributes.SceneNodeProperty( typeof( bool ), "allowZoom" )]
	[Attributes.SceneNodeProperty( typeof( bool ), "enableFilters" )]
	public abstract class AxisBase : Node
	{
		/// <summary>
		/// The constructor is internal, so only code in this assembly can create an axis node. The
		/// model node is handed to the Node base, and PropertyMap and GetQualifiedPropertyName,
		/// used by every member here, are not declared in this class.
		/// </summary>
		internal AxisBase( Components.INode p_modelNode ) : base( p_modelNode )
		{
		}

        /// <summary>
        /// A new PropertyName is built from the qualified name on each read, so callers can refer
        /// to the invert entry without spelling out its qualified form.
        /// </summary>
        public Properties.PropertyName InvertName
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "invert" );
                return new Properties.PropertyName( p_name );
            }
        }

        /// <summary>
        /// The qualified name goes straight to ResetProperty, with none of the existence or type
        /// checks that the Invert accessor makes.
        /// </summary>
        public void InvertReset()
        {
            string p_name = GetQualifiedPropertyName( "invert" );
            PropertyMap.ResetProperty( p_name );
        }

        /// <summary>
        /// The answer arrives through the out parameter of IsPropertyDefined, and that value is
        /// what this getter returns.
        /// </summary>
        public bool InvertIsDefined
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "invert" );
                bool p_val;
                PropertyMap.IsPropertyDefined( p_name, out p_val );
                return p_val;
            }
        }

        /// <summary>
        /// TouchProperty is called on the entry, and this code writes no new value to it.
        /// </summary>
        public void InvertForceModified()
        {
            string p_name = GetQualifiedPropertyName( "invert" );
            PropertyMap.TouchProperty( p_name );
        }

        /// <summary>
        /// Both accessors run the same two checks in the same order. A missing name is written to
        /// the console and throws UnknownProperty, and an entry that is not a bool throws
        /// InvalidPropertyType. Only after both checks pass is the map read or written, so a set
        /// that fails a check leaves the stored value as it was.
        /// </summary>
        public bool Invert
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "invert" );
                // Existence is tested before type, so an unknown name is reported as
                // UnknownProperty and not as a type mismatch.
                if ( !PropertyMap.IsProperty( p_name ) )
                {
                    Console.WriteLine( "Node does not contain a property with name {0}", p_name );
                    throw new UnknownProperty( p_name );
                }

                if ( !PropertyMap.IsPropertyTypeBool( p_name ) )
                {
                    throw new InvalidPropertyType( p_name, typeof( bool ) );
                }

                bool p_val;
                // GetPropertyBool fills p_val through its out parameter. The copy into p is a
                // plain value copy with no conversion.
                PropertyMap.GetPropertyBool( p_name, out p_val );

                bool p;
                p = p_val;

                return p;
            }
            set
            {
                string p_name = GetQualifiedPropertyName( "invert" );
                if ( !PropertyMap.IsProperty( p_name ) )
                {
                    Console.WriteLine( "Node does not contain a property with name {0}", p_name );
                    throw new UnknownProperty( p_name );
                }

                if ( !PropertyMap.IsPropertyTypeBool( p_name ) )
                {
                    throw new InvalidPropertyType( p_name, typeof( bool ) );
                }

                bool p_val;
                p_val = value;
                // The write happens only after both checks above have passed for this qualified
                // name.
                PropertyMap.SetPropertyBool( p_name, p_val );

            }
        }

        /// <summary>
        /// Color, Grid and Text each get the same Name, Reset, IsDefined and ForceModified members
        /// as Invert, keyed by their own short name and built from the qualified form.
        /// </summary>
        public Properties.PropertyName ColorName
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "color" );
                return new Properties.PropertyName( p_name );
            }
        }

        public void ColorReset()
        {
            string p_name = GetQualifiedPropertyName( "color" );
            PropertyMap.ResetProperty( p_name );
        }

        public bool ColorIsDefined
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "color" );
                bool p_val;
                PropertyMap.IsPropertyDefined( p_name, out p_val );
                return p_val;
            }
        }

        public void ColorForceModified()
        {
            string p_name = GetQualifiedPropertyName( "color" );
            PropertyMap.TouchProperty( p_name );
        }

		/// <summary>
		/// This field caches the Color wrapper. It stays null until Color is first read and is then
		/// reused for the node's lifetime.
		/// </summary>
		Properties.LineStyle _Color; 
		/// <summary>
		/// Color has no setter, so style changes go through the returned LineStyle. The wrapper is
		/// built from PropertyMap and the bare name "color", not the qualified name that ColorName,
		/// ColorReset and the other Color members use.
		/// </summary>
		public Properties.LineStyle Color
		{
			get
			{
				// On the first read the wrapper is created. Later reads return that same instance,
				// so every caller shares one LineStyle object.
				if( _Color==null )
				{
					_Color=new Properties.LineStyle(PropertyMap,"color");
				}
				return _Color;
			}
		}
        public Properties.PropertyName GridName
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "grid" );
                return new Properties.PropertyName( p_name );
            }
        }

        public void GridReset()
        {
            string p_name = GetQualifiedPropertyName( "grid" );
            PropertyMap.ResetProperty( p_name );
        }

        public bool GridIsDefined
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "grid" );
                bool p_val;
                PropertyMap.IsPropertyDefined( p_name, out p_val );
                return p_val;
            }
        }

        public void GridForceModified()
        {
            string p_name = GetQualifiedPropertyName( "grid" );
            PropertyMap.TouchProperty( p_name );
        }

		/// <summary>
		/// This field is the same lazy cache as _Color, holding the grid LineStyle.
		/// </summary>
		Properties.LineStyle _Grid; 
		/// <summary>
		/// Color and Grid return separate LineStyle instances of the same type, told apart only by
		/// the bare name each was built with.
		/// </summary>
		public Properties.LineStyle Grid
		{
			get
			{
				if( _Grid==null )
				{
					_Grid=new Properties.LineStyle(PropertyMap,"grid");
				}
				return _Grid;
			}
		}
        public Properties.PropertyName TextName
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "text" );
                return new Properties.PropertyName( p_name );
            }
        }

        public void TextReset()
        {
            string p_name = GetQualifiedPropertyName( "text" );
            PropertyMap.ResetProperty( p_name );
        }

        public bool TextIsDefined
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "text" );
                bool p_val;
                PropertyMap.IsPropertyDefined( p_name, out p_val );
                return p_val;
            }
        }

        public void TextForceModified()
        {
            string p_name = GetQualifiedPropertyName( "text" );
            PropertyMap.TouchProperty( p_name );
        }

		/// <summary>
		/// This field caches the TextStyle wrapper in the same way, created on the first read of
		/// Text.
		/// </summary>
		Properties.TextStyle _Text; 
		/// <summary>
		/// Text is built from PropertyMap and the bare name "text", and like Color and Grid it is
		/// read-only.
		/// </summary>
		public Properties.TextStyle Text
		{
			get
			{
				if( _Text==null )
				{
					_Text=new Properties.TextStyle(PropertyMap,"text");
				}
				return _Text;
			}
		}
        /// <summary>
        /// The allowPan, allowZoom and enableFilters groups repeat the invert pattern, differing
        /// only in the short name passed to GetQualifiedPropertyName.
        /// </summary>
        public Properties.PropertyName AllowPanName
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "allowPan" );
                return new Properties.PropertyName( p_name );
            }
        }

        public void AllowPanReset()
        {
            string p_name = GetQualifiedPropertyName( "allowPan" );
            PropertyMap.ResetProperty( p_name );
        }

        public bool AllowPanIsDefined
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "allowPan" );
                bool p_val;
                PropertyMap.IsPropertyDefined( p_name, out p_val );
                return p_val;
            }
        }

        public void AllowPanForceModified()
        {
            string p_name = GetQualifiedPropertyName( "allowPan" );
            PropertyMap.TouchProperty( p_name );
        }

        /// <summary>
        /// AllowPan makes the same checks as Invert: UnknownProperty if the qualified name is
        /// absent, then InvalidPropertyType if the entry is not a bool, and only then
        /// GetPropertyBool or SetPropertyBool.
        /// </summary>
        public bool AllowPan
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "allowPan" );
                if ( !PropertyMap.IsProperty( p_name ) )
                {
                    Console.WriteLine( "Node does not contain a property with name {0}", p_name );
                    throw new UnknownProperty( p_name );
                }

                if ( !PropertyMap.IsPropertyTypeBool( p_name ) )
                {
                    throw new InvalidPropertyType( p_name, typeof( bool ) );
                }

                bool p_val;
                PropertyMap.GetPropertyBool( p_name, out p_val );

                bool p;
                p = p_val;

                return p;
            }
            set
            {
                string p_name = GetQualifiedPropertyName( "allowPan" );
                if ( !PropertyMap.IsProperty( p_name ) )
                {
                    Console.WriteLine( "Node does not contain a property with name {0}", p_name );
                    throw new UnknownProperty( p_name );
                }

                if ( !PropertyMap.IsPropertyTypeBool( p_name ) )
                {
                    throw new InvalidPropertyType( p_name, typeof( bool ) );
                }

                bool p_val;
                p_val = value;
                PropertyMap.SetPropertyBool( p_name, p_val );

            }
        }
        public Properties.PropertyName AllowZoomName
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "allowZoom" );
                return new Properties.PropertyName( p_name );
            }
        }

        public void AllowZoomReset()
        {
            string p_name = GetQualifiedPropertyName( "allowZoom" );
            PropertyMap.ResetProperty( p_name );
        }

        public bool AllowZoomIsDefined
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "allowZoom" );
                bool p_val;
                PropertyMap.IsPropertyDefined( p_name, out p_val );
                return p_val;
            }
        }

        public void AllowZoomForceModified()
        {
            string p_name = GetQualifiedPropertyName( "allowZoom" );
            PropertyMap.TouchProperty( p_name );
        }

        /// <summary>
        /// AllowZoom uses the same check order and bool calls on the allowZoom entry. A failed
        /// check in the setter throws before SetPropertyBool is reached.
        /// </summary>
        public bool AllowZoom
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "allowZoom" );
                if ( !PropertyMap.IsProperty( p_name ) )
                {
                    Console.WriteLine( "Node does not contain a property with name {0}", p_name );
                    throw new UnknownProperty( p_name );
                }

                if ( !PropertyMap.IsPropertyTypeBool( p_name ) )
                {
                    throw new InvalidPropertyType( p_name, typeof( bool ) );
                }

                bool p_val;
                PropertyMap.GetPropertyBool( p_name, out p_val );

                bool p;
                p = p_val;

                return p;
            }
            set
            {
                string p_name = GetQualifiedPropertyName( "allowZoom" );
                if ( !PropertyMap.IsProperty( p_name ) )
                {
                    Console.WriteLine( "Node does not contain a property with name {0}", p_name );
                    throw new UnknownProperty( p_name );
                }

                if ( !PropertyMap.IsPropertyTypeBool( p_name ) )
                {
                    throw new InvalidPropertyType( p_name, typeof( bool ) );
                }

                bool p_val;
                p_val = value;
                PropertyMap.SetPropertyBool( p_name, p_val );

            }
        }
        public Properties.PropertyName EnableFiltersName
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "enableFilters" );
                return new Properties.PropertyName( p_name );
            }
        }

        public void EnableFiltersReset()
        {
            string p_name = GetQualifiedPropertyName( "enableFilters" );
            PropertyMap.ResetProperty( p_name );
        }

        public bool EnableFiltersIsDefined
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "enableFilters" );
                bool p_val;
                PropertyMap.IsPropertyDefined( p_name, out p_val );
                return p_val;
            }
        }

        public void EnableFiltersForceModified()
        {
            string p_name = GetQualifiedPropertyName( "enableFilters" );
            PropertyMap.TouchProperty( p_name );
        }

        /// <summary>
        /// EnableFilters uses the same check order and bool calls on the enableFilters entry. A
        /// failed check in the setter throws before SetPropertyBool is reached.
        /// </summary>
        public bool EnableFilters
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "enableFilters" );
                if ( !PropertyMap.IsProperty( p_name ) )
                {
                    Console.WriteLine( "Node does not contain a property with name {0}", p_name );
                    throw new UnknownProperty( p_name );
                }

                if ( !PropertyMap.IsPropertyTypeBool( p_name ) )
                {
                    throw new InvalidPropertyType( p_name, typeof( bool ) );
                }

                bool p_val;
                PropertyMap.GetPropertyBool( p_name, out p_val );

                bool p;
                p = p_val;

                return p;
            }
            set
            {
                string p_name = GetQualifiedPropertyName( "enableFilters" );
                if ( !PropertyMap.IsProperty( p_name ) )
                {
                    Console.WriteLine( "Node does not contain a property with name {0}", p_name );
                    throw new UnknownProperty( p_name );
                }

                if ( !PropertyMap.IsPropertyTypeBool( p_name ) )
                {
                    throw new InvalidPropertyType( p_name, typeof( bool ) );
                }

                bool p_val;
                p_val = value;
                PropertyMap.SetPropertyBool( p_name, p_val );

            }
        }




	}
}
