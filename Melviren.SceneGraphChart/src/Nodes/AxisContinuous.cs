/*
 * Adds the settings of a continuous axis to those it inherits from AxisBase: two strings
 * (quantityType and unit), a range stored as a quantity-tagged min/max pair of doubles, and a
 * Components.LogBase value under the name "logrithmic". Each property gets the same Name, Reset,
 * IsDefined and ForceModified members as in AxisBase, plus a get/set accessor that checks
 * existence and then type before touching PropertyMap. The range accessor is the one that crosses
 * into native memory. It converts between Properties.Quantity<MinMax<double>> and the
 * Components.QuantityMinMaxDouble struct, whose unit and quantity strings travel as BSTR pointers
 * that are allocated and freed with Marshal.
 */
using System;
using System.Runtime.InteropServices;

using Properties = Melviren.SceneGraphChart.Properties;
using Components = Melviren.SceneGraphChart.Components;
using Core = Melviren.SceneGraphChart.Core;
using ComponentSystem = Melviren.ComponentSystem;
using Attributes = Melviren.SceneGraphChart.Attributes;

namespace Melviren.SceneGraphChart.Nodes
{
    /// <summary>
    /// The four entries here match the four accessor groups below. The type in each entry is the
    /// .NET type that its accessor returns and accepts.
    /// </summary>
    [Attributes.SceneNodeProperty( typeof( string ), "quantityType" )]
    [Attributes.SceneNodeProperty( typeof( string ), "unit" )]
    [Attributes.SceneNodeProperty( typeof( Properties.Quantity<Properties.MinMax<double>> ), "range" )]
    [Attributes.SceneNodeProperty( typeof( Components.LogBase ), "logrithmic" )]
    [Attributes.SceneNodeDecl( Attributes.BranchOrLeaf.Branch )]
	public class AxisContinuous : AxisBase
	{
		/// <summary>
		/// Like the AxisBase constructor, this one is internal. It adds no state, so every member
		/// reads and writes through the inherited PropertyMap.
		/// </summary>
		internal AxisContinuous( Components.INode p_modelNode ) : base( p_modelNode )
		{
		}

        /// <summary>
        /// This member and the other members for quantityType, unit, range and logrithmic follow
        /// the AxisBase pattern, keyed by their own short names.
        /// </summary>
        public Properties.PropertyName QuantityTypeName
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "quantityType" );
                return new Properties.PropertyName( p_name );
            }
        }

        public void QuantityTypeReset()
        {
            string p_name = GetQualifiedPropertyName( "quantityType" );
            PropertyMap.ResetProperty( p_name );
        }

        public bool QuantityTypeIsDefined
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "quantityType" );
                bool p_val;
                PropertyMap.IsPropertyDefined( p_name, out p_val );
                return p_val;
            }
        }

        public void QuantityTypeForceModified()
        {
            string p_name = GetQualifiedPropertyName( "quantityType" );
            PropertyMap.TouchProperty( p_name );
        }

        /// <summary>
        /// The type test here is IsPropertyTypeString, and the value passes through
        /// GetPropertyString or SetPropertyString unchanged. This code makes no null or empty check
        /// on a string being set.
        /// </summary>
        public string QuantityType
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "quantityType" );
                if ( !PropertyMap.IsProperty( p_name ) )
                {
                    Console.WriteLine( "Node does not contain a property with name {0}", p_name );
                    throw new UnknownProperty( p_name );
                }

                if ( !PropertyMap.IsPropertyTypeString( p_name ) )
                {
                    throw new InvalidPropertyType( p_name, typeof( string ) );
                }

                string p_val;
                PropertyMap.GetPropertyString( p_name, out p_val );

                string p;
                p = p_val;

                return p;
            }
            set
            {
                string p_name = GetQualifiedPropertyName( "quantityType" );
                if ( !PropertyMap.IsProperty( p_name ) )
                {
                    Console.WriteLine( "Node does not contain a property with name {0}", p_name );
                    throw new UnknownProperty( p_name );
                }

                if ( !PropertyMap.IsPropertyTypeString( p_name ) )
                {
                    throw new InvalidPropertyType( p_name, typeof( string ) );
                }

                string p_val;
                p_val = value;
                PropertyMap.SetPropertyString( p_name, p_val );

            }
        }
        public Properties.PropertyName UnitName
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "unit" );
                return new Properties.PropertyName( p_name );
            }
        }

        public void UnitReset()
        {
            string p_name = GetQualifiedPropertyName( "unit" );
            PropertyMap.ResetProperty( p_name );
        }

        public bool UnitIsDefined
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "unit" );
                bool p_val;
                PropertyMap.IsPropertyDefined( p_name, out p_val );
                return p_val;
            }
        }

        public void UnitForceModified()
        {
            string p_name = GetQualifiedPropertyName( "unit" );
            PropertyMap.TouchProperty( p_name );
        }

        /// <summary>
        /// Unit uses the same string handling on the "unit" entry. That entry is separate from the
        /// unit carried inside Range, and setting one does not change the other.
        /// </summary>
        public string Unit
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "unit" );
                if ( !PropertyMap.IsProperty( p_name ) )
                {
                    Console.WriteLine( "Node does not contain a property with name {0}", p_name );
                    throw new UnknownProperty( p_name );
                }

                if ( !PropertyMap.IsPropertyTypeString( p_name ) )
                {
                    throw new InvalidPropertyType( p_name, typeof( string ) );
                }

                string p_val;
                PropertyMap.GetPropertyString( p_name, out p_val );

                string p;
                p = p_val;

                return p;
            }
            set
            {
                string p_name = GetQualifiedPropertyName( "unit" );
                if ( !PropertyMap.IsProperty( p_name ) )
                {
                    Console.WriteLine( "Node does not contain a property with name {0}", p_name );
                    throw new UnknownProperty( p_name );
                }

                if ( !PropertyMap.IsPropertyTypeString( p_name ) )
                {
                    throw new InvalidPropertyType( p_name, typeof( string ) );
                }

                string p_val;
                p_val = value;
                PropertyMap.SetPropertyString( p_name, p_val );

            }
        }
        public Properties.PropertyName RangeName
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "range" );
                return new Properties.PropertyName( p_name );
            }
        }

        public void RangeReset()
        {
            string p_name = GetQualifiedPropertyName( "range" );
            PropertyMap.ResetProperty( p_name );
        }

        public bool RangeIsDefined
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "range" );
                bool p_val;
                PropertyMap.IsPropertyDefined( p_name, out p_val );
                return p_val;
            }
        }

        public void RangeForceModified()
        {
            string p_name = GetQualifiedPropertyName( "range" );
            PropertyMap.TouchProperty( p_name );
        }

        /// <summary>
        /// Range converts between the managed Quantity of a MinMax&lt;double&gt; and the
        /// Components.QuantityMinMaxDouble struct that the map uses. The min and max doubles copy
        /// straight across, while the unit and quantity name cross as BSTR pointers.
        /// </summary>
        public Properties.Quantity<Properties.MinMax<double>> Range
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "range" );
                if ( !PropertyMap.IsProperty( p_name ) )
                {
                    Console.WriteLine( "Node does not contain a property with name {0}", p_name );
                    throw new UnknownProperty( p_name );
                }

                if ( !PropertyMap.IsPropertyTypeQuantityMinMaxDouble( p_name ) )
                {
                    throw new InvalidPropertyType( p_name, typeof( Properties.Quantity<Properties.MinMax<double>> ) );
                }

                Components.QuantityMinMaxDouble p_val;
                // The struct comes back holding two BSTR pointers, and this getter frees them, so
                // it takes ownership of both on every read.
                PropertyMap.GetPropertyQuantityMinMaxDouble( p_name, out p_val );

                // Each string is copied into a managed string before its BSTR is freed, and that
                // order is required. For example, a stored range of 0 to 50 with quantity "time"
                // and unit "s" reads back as a Quantity of MinMax(0, 50) with "time" and "s".
                string p_unit = Marshal.PtrToStringBSTR( p_val.unit );
                Marshal.FreeBSTR( p_val.unit );
                string p_quantity = Marshal.PtrToStringBSTR( p_val.quantity );
                Marshal.FreeBSTR( p_val.quantity );

                Properties.MinMax<double> p_v = new Properties.MinMax<double>( p_val.value.min, p_val.value.max );

                // The Quantity constructor takes the value, then the quantity name, then the unit,
                // which is the reverse of the order in which the two strings were read above.
                Properties.Quantity<Properties.MinMax<double>> p = new Properties.Quantity<Properties.MinMax<double>>( p_v, p_quantity, p_unit );

                return p;
            }
            set
            {
                string p_name = GetQualifiedPropertyName( "range" );
                if ( !PropertyMap.IsProperty( p_name ) )
                {
                    Console.WriteLine( "Node does not contain a property with name {0}", p_name );
                    throw new UnknownProperty( p_name );
                }

                if ( !PropertyMap.IsPropertyTypeQuantityMinMaxDouble( p_name ) )
                {
                    throw new InvalidPropertyType( p_name, typeof( Properties.Quantity<Properties.MinMax<double>> ) );
                }

                Components.QuantityMinMaxDouble p_val;
                // A fresh struct is built on each set. Min and max are copied as given, with no
                // check that min is not above max.
                p_val = new Components.QuantityMinMaxDouble();
                p_val.value.min = value.Value.Min;
                p_val.value.max = value.Value.Max;
                // StringToBSTR allocates native copies of the unit and the quantity name. They are
                // freed only after SetPropertyQuantityMinMaxDouble returns, so both pointers stay
                // valid while the map reads them, and not after.
                p_val.unit = Marshal.StringToBSTR( value.Unit );
                p_val.quantity = Marshal.StringToBSTR( value.QuantityName );
                PropertyMap.SetPropertyQuantityMinMaxDouble( p_name, p_val );
                Marshal.FreeBSTR( p_val.unit );
                Marshal.FreeBSTR( p_val.quantity );
            }
        }

        /// <summary>
        /// The logrithmic group follows the same Name, Reset, IsDefined and ForceModified pattern,
        /// keyed by the short name exactly as it is spelled in the attribute.
        /// </summary>
        public Properties.PropertyName LogrithmicName
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "logrithmic" );
                return new Properties.PropertyName( p_name );
            }
        }

        public void LogrithmicReset()
        {
            string p_name = GetQualifiedPropertyName( "logrithmic" );
            PropertyMap.ResetProperty( p_name );
        }

        public bool LogrithmicIsDefined
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "logrithmic" );
                bool p_val;
                PropertyMap.IsPropertyDefined( p_name, out p_val );
                return p_val;
            }
        }

        public void LogrithmicForceModified()
        {
            string p_name = GetQualifiedPropertyName( "logrithmic" );
            PropertyMap.TouchProperty( p_name );
        }

        /// <summary>
        /// The Components.LogBase value passes through unchanged in both directions. The checks use
        /// IsPropertyTypeLogBase, and this code does not range-check the value.
        /// </summary>
        public Components.LogBase Logrithmic
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "logrithmic" );
                if ( !PropertyMap.IsProperty( p_name ) )
                {
                    Console.WriteLine( "Node does not contain a property with name {0}", p_name );
                    throw new UnknownProperty( p_name );
                }

                if ( !PropertyMap.IsPropertyTypeLogBase( p_name ) )
                {
                    throw new InvalidPropertyType( p_name, typeof( Components.LogBase ) );
                }

                Components.LogBase p_val;
                PropertyMap.GetPropertyLogBase( p_name, out p_val );

                Components.LogBase p;
                p = p_val;

                return p;
            }
            set
            {
                string p_name = GetQualifiedPropertyName( "logrithmic" );
                if ( !PropertyMap.IsProperty( p_name ) )
                {
                    Console.WriteLine( "Node does not contain a property with name {0}", p_name );
                    throw new UnknownProperty( p_name );
                }

                if ( !PropertyMap.IsPropertyTypeLogBase( p_name ) )
                {
                    throw new InvalidPropertyType( p_name, typeof( Components.LogBase ) );
                }

                Components.LogBase p_val;
                p_val = value;
                PropertyMap.SetPropertyLogBase( p_name, p_val );

            }
        }




	}
}
