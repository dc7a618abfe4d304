/*
 * Holds one variable's sample values as a double list and its unit as a string on a scene node.
 * SetVariableData fills both from a tabular data iterator and its variable info: the two-argument
 * overload accepts only scalar data and delegates with component X, and the three-argument
 * overload writes Unit and then Data. Data crosses the property map as a native list, so the
 * getter copies it into a new managed List and the setter builds a fresh native list from any
 * enumerable.
 */
namespace Melviren.SceneGraphChart.Nodes
{
    using Melviren.ComponentSystem;
    using Melviren.ComponentSystem.Interop;
    using Melviren.SceneGraphChart.Attributes;
    using Melviren.SceneGraphChart.Components;
    using Melviren.SceneGraphChart.Properties;
    using Melviren.TabularData;
    using System;
    using System.Collections.Generic;

    [SceneNodeDecl(BranchOrLeaf.Branch)]
    [SceneNodeProperty(typeof(IEnumerable<double>), "data")]
    [SceneNodeProperty(typeof(string), "unit")]
    public class VariableData : Node
    {
        internal VariableData(Melviren.SceneGraphChart.Components.INode p_modelNode) : base(p_modelNode)
        {
        }

        /// <summary>
        /// Accepts only scalar variables: any other DataDimension throws ScalarDataExpected before
        /// anything is written, and a null info fails on the DataDimension access here, before the
        /// null check of the three-argument overload is reached.
        /// </summary>
        public void SetVariableData(IVariableDataIter iter, IVariableInfo info)
        {
            if (info.DataDimension != Dimensions.kScalar)
            {
                throw new ArrayData.ScalarDataExpected();
            }
            this.SetVariableData(iter, info, ArrayData.Component.X);
        }

        /// <summary>
        /// Either argument being null throws a NullReferenceException with a message, before any
        /// property is touched.
        /// </summary>
        public void SetVariableData(IVariableDataIter iter, IVariableInfo info, ArrayData.Component dataComponent)
        {
            if ((iter == null) || (info == null))
            {
                throw new System.NullReferenceException("Invalid data iter or info defined!");
            }
            // Unit is written before Data, so if the ArrayData constructor or its enumeration
            // throws, the node already carries the new unit while the Data setter never reaches
            // SetPropertyDoubleList.
            this.Unit = info.Unit;
            // ArrayData is handed to the Data setter as an IEnumerable<double>, which enumerates
            // it fully into a new native list.
            this.Data = new ArrayData(iter, info, dataComponent);
        }

        public PropertyName DataName
        {
            get
            {
                return new PropertyName(base.GetQualifiedPropertyName("data"));
            }
        }

        public void DataReset()
        {
            base.PropertyMap.ResetProperty(base.GetQualifiedPropertyName("data"));
        }

        public bool DataIsDefined
        {
            get
            {
                bool bDefined;
                base.PropertyMap.IsPropertyDefined(base.GetQualifiedPropertyName("data"), out bDefined);
                return bDefined;
            }
        }

        public void DataForceModified()
        {
            base.PropertyMap.TouchProperty(base.GetQualifiedPropertyName("data"));
        }

        public IEnumerable<double> Data
        {
            get
            {
                string propertyName = base.GetQualifiedPropertyName("data");
                if (!base.PropertyMap.IsProperty(propertyName))
                {
                    Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Node.UnknownProperty(propertyName);
                }
                if (!base.PropertyMap.IsPropertyTypeDoubleList(propertyName))
                {
                    throw new Node.InvalidPropertyType(propertyName, typeof(IEnumerable<double>));
                }
                // The native list is read through a ListCpp<double> view and copied into a new
                // List<double>, so the caller gets a snapshot and changing it does not change the
                // stored data.
                IListCpp Value;
                base.PropertyMap.GetPropertyDoubleList(propertyName, out Value);
                return new List<double>(new ListCpp<double>(Value));
            }
            set
            {
                string propertyName = base.GetQualifiedPropertyName("data");
                if (!base.PropertyMap.IsProperty(propertyName))
                {
                    Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Node.UnknownProperty(propertyName);
                }
                if (!base.PropertyMap.IsPropertyTypeDoubleList(propertyName))
                {
                    throw new Node.InvalidPropertyType(propertyName, typeof(IEnumerable<double>));
                }
                // A new VariantColl is filled through the ListCpp<double> wrapper, and the
                // VariantColl itself is what gets stored; an empty sequence stores an empty list,
                // and a null value throws NullReferenceException at the foreach after the key
                // checks have passed.
                IListCpp vList = new VariantColl();
                ListCpp<double> cppList = new ListCpp<double>(vList);
                foreach (double val in value)
                {
                    cppList.Add(val);
                }
                base.PropertyMap.SetPropertyDoubleList(propertyName, vList);
            }
        }

        public PropertyName UnitName
        {
            get
            {
                return new PropertyName(base.GetQualifiedPropertyName("unit"));
            }
        }

        public void UnitReset()
        {
            base.PropertyMap.ResetProperty(base.GetQualifiedPropertyName("unit"));
        }

        public bool UnitIsDefined
        {
            get
            {
                bool bDefined;
                base.PropertyMap.IsPropertyDefined(base.GetQualifiedPropertyName("unit"), out bDefined);
                return bDefined;
            }
        }

        public void UnitForceModified()
        {
            base.PropertyMap.TouchProperty(base.GetQualifiedPropertyName("unit"));
        }

        /// <summary>
        /// Guarded like the Data accessors but typed string; the setter passes the value through
        /// unchanged, so null or empty strings reach SetPropertyString as given.
        /// </summary>
        public string Unit
        {
            get
            {
                string rValue;
                string propertyName = base.GetQualifiedPropertyName("unit");
                if (!base.PropertyMap.IsProperty(propertyName))
                {
                    Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Node.UnknownProperty(propertyName);
                }
                if (!base.PropertyMap.IsPropertyTypeString(propertyName))
                {
                    throw new Node.InvalidPropertyType(propertyName, typeof(string));
                }
                base.PropertyMap.GetPropertyString(propertyName, out rValue);
                return rValue;
            }
            set
            {
                string rValue;
                string propertyName = base.GetQualifiedPropertyName("unit");
                if (!base.PropertyMap.IsProperty(propertyName))
                {
                    Console.WriteLine("Node does not contain a property with name {0}", propertyName);
                    throw new Node.UnknownProperty(propertyName);
                }
                if (!base.PropertyMap.IsPropertyTypeString(propertyName))
                {
                    throw new Node.InvalidPropertyType(propertyName, typeof(string));
                }
                rValue = value;
                base.PropertyMap.SetPropertyString(propertyName, rValue);
            }
        }
    }
}
