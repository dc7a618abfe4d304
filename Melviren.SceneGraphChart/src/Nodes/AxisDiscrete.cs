/*
 * Adds the settings of a discrete axis to those of AxisBase: a range held as a min/max pair of
 * unsigned integers, and a list of label strings. Both follow the AxisBase member pattern, and
 * both accessors check that the qualified name exists and has the right type before reading or
 * writing PropertyMap. The range converts between Properties.MinMax<uint> and the
 * Components.MinMaxUint struct by copying min and max. The labels cross through a ComponentSystem
 * list that is wrapped by ComponentSystem.Interop.ListCpp<string>.
 */
using System;
using System.Collections.Generic;

using Properties = Melviren.SceneGraphChart.Properties;
using Components = Melviren.SceneGraphChart.Components;
using Core = Melviren.SceneGraphChart.Core;
using ComponentSystem = Melviren.ComponentSystem;
using Attributes = Melviren.SceneGraphChart.Attributes;

namespace Melviren.SceneGraphChart.Nodes
{
    /// <summary>
    /// The short name "range" is also declared by AxisContinuous, but with MinMax&lt;uint&gt; here
    /// instead of a quantity of doubles. Both classes derive directly from AxisBase, so a node is
    /// one or the other.
    /// </summary>
    [Attributes.SceneNodeProperty( typeof( Properties.MinMax<uint> ), "range" )]
    [Attributes.SceneNodeProperty( typeof( IEnumerable<string> ), "axisLabels" )]
    [Attributes.SceneNodeDecl( Attributes.BranchOrLeaf.Branch )]
	public class AxisDiscrete : AxisBase
	{
		/// <summary>
		/// This constructor is internal and adds no state beyond what AxisBase provides.
		/// </summary>
		internal AxisDiscrete( Components.INode p_modelNode ) : base( p_modelNode )
		{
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
        /// Min and max are copied field by field in both directions. For example, a stored range
        /// with min 0 and max 4 reads as MinMax&lt;uint&gt;(0, 4). There is no check that min does
        /// not exceed max.
        /// </summary>
        public Properties.MinMax<uint> Range
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "range" );
                if ( !PropertyMap.IsProperty( p_name ) )
                {
                    Console.WriteLine( "Node does not contain a property with name {0}", p_name );
                    throw new UnknownProperty( p_name );
                }

                if ( !PropertyMap.IsPropertyTypeMinMaxUint( p_name ) )
                {
                    throw new InvalidPropertyType( p_name, typeof( Properties.MinMax<uint> ) );
                }

                Components.MinMaxUint p_val;
                PropertyMap.GetPropertyMinMaxUint( p_name, out p_val );
                return new Properties.MinMax<uint>( p_val.min, p_val.max );
            }
            set
            {
                string p_name = GetQualifiedPropertyName( "range" );
                if ( !PropertyMap.IsProperty( p_name ) )
                {
                    Console.WriteLine( "Node does not contain a property with name {0}", p_name );
                    throw new UnknownProperty( p_name );
                }

                if ( !PropertyMap.IsPropertyTypeMinMaxUint( p_name ) )
                {
                    throw new InvalidPropertyType( p_name, typeof( Properties.MinMax<uint> ) );
                }

                Components.MinMaxUint p_val;
                p_val = new Components.MinMaxUint();
                p_val.min = value.Min;
                p_val.max = value.Max;
                PropertyMap.SetPropertyMinMaxUint( p_name, p_val );
            }
        }
        public Properties.PropertyName AxisLabelsName
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "axisLabels" );
                return new Properties.PropertyName( p_name );
            }
        }

        public void AxisLabelsReset()
        {
            string p_name = GetQualifiedPropertyName( "axisLabels" );
            PropertyMap.ResetProperty( p_name );
        }

        public bool AxisLabelsIsDefined
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "axisLabels" );
                bool p_val;
                PropertyMap.IsPropertyDefined( p_name, out p_val );
                return p_val;
            }
        }

        public void AxisLabelsForceModified()
        {
            string p_name = GetQualifiedPropertyName( "axisLabels" );
            PropertyMap.TouchProperty( p_name );
        }

        public IEnumerable<string> AxisLabels
        {
            get
            {
                string p_name = GetQualifiedPropertyName( "axisLabels" );
                if ( !PropertyMap.IsProperty( p_name ) )
                {
                    Console.WriteLine( "Node does not contain a property with name {0}", p_name );
                    throw new UnknownProperty( p_name );
                }

                if ( !PropertyMap.IsPropertyTypeStringList( p_name ) )
                {
                    throw new InvalidPropertyType( p_name, typeof( IEnumerable<string> ) );
                }

                ComponentSystem.IListCpp p_val;
                PropertyMap.GetPropertyStringList( p_name, out p_val );

                // The List<string> constructor enumerates the wrapper once and copies every label,
                // so the caller gets a snapshot that the wrapper is no longer part of.
                IEnumerable<string> p = new List<string>( new ComponentSystem.Interop.ListCpp<string>( p_val ) );

                return p;
            }
            set
            {
                string p_name = GetQualifiedPropertyName( "axisLabels" );
                if ( !PropertyMap.IsProperty( p_name ) )
                {
                    Console.WriteLine( "Node does not contain a property with name {0}", p_name );
                    throw new UnknownProperty( p_name );
                }

                if ( !PropertyMap.IsPropertyTypeStringList( p_name ) )
                {
                    throw new InvalidPropertyType( p_name, typeof( IEnumerable<string> ) );
                }

                ComponentSystem.IListCpp p_val;
                // The collection passed to SetPropertyStringList holds exactly the items of value,
                // in enumeration order. For example, setting {"Q1","Q2","Q3"} passes a list of
                // three; an empty sequence passes an empty list; and a null value throws in the
                // foreach before the map is written.
                p_val = new ComponentSystem.VariantColl();

                // The typed ListCpp<string> wraps p_val, so each Add below fills the same
                // collection that is handed to the map afterwards.
                ComponentSystem.Interop.ListCpp<string> p_valPropertyList = new ComponentSystem.Interop.ListCpp<string>( p_val );
                foreach ( string p_valItem in value )
                {
                    p_valPropertyList.Add( p_valItem );
                }
                PropertyMap.SetPropertyStringList( p_name, p_val );
            }
        }




	}
}
