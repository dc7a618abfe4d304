/*
 * Exposes five values stored in a native property map as typed C# properties of one composite: a
 * list of colors, a list of weightings, a gradient flag and two clamp colors. Every property
 * follows the same pattern built on GetQualifiedPropertyName. A Name accessor wraps the qualified
 * name, and Reset, IsDefined and ForceModified pass that name to PropertyMap. The value accessor
 * checks that the name exists and has the expected type before reading or writing. Lists cross the
 * boundary as native IListCpp collections viewed through ListCpp<T>, with colors packed as ints.
 * Single colors cross as a native struct with red, green, blue and alpha fields. Getters return
 * new managed objects, so edits reach the map only through the setters.
 */
using System;
using System.Collections.Generic;
using Melviren.ComponentSystem;
using Melviren.ComponentSystem.Interop;
using Melviren.SceneGraphChart.Attributes;
using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Nodes;
using Melmedex.Utilities;

namespace Melviren.SceneGraphChart.Properties
{
    /// <summary>
    /// The local keys listed here are the same strings the accessors below pass to
    /// GetQualifiedPropertyName.
    /// </summary>
    [SceneNodeCompositePropertyDecl]
    [SceneNodeProperty(typeof(Melmedex.Utilities.Color), "minClampColor")]
    [SceneNodeProperty(typeof(Melmedex.Utilities.Color), "maxClampColor")]
    [SceneNodeProperty(typeof(IEnumerable<double>), "weightings")]
    [SceneNodeProperty(typeof(bool), "gradient")]
    [SceneNodeProperty(typeof(IEnumerable<Melmedex.Utilities.Color>), "colors")]
    public class ColorMap : CompositeProperty
    {
        /// <summary>
        /// The two constructors let the composite sit either directly under a component's property
        /// set or inside another composite; both only pass the parent and label to the base.
        /// </summary>
        internal ColorMap(Melviren.SceneGraphChart.Components.IProperties p_parent, string label)
            : base(p_parent, label) { ; }

        internal ColorMap(CompositeProperty p_parent, string label)
            : base(p_parent, label) { ; }

		//-- Colors Properties (list<color>) ------------------//
        public PropertyName ColorsName
        {
            get
            {
                // Built fresh from the qualified name on each read, so it reflects the name at the
                // time of the call.
                PropertyName value =
                    new PropertyName(GetQualifiedPropertyName("colors"));
                
                return value;
            }
        }

        public void ColorsReset()
        {
            // Unlike the value accessors, this runs without checking that the name exists or has
            // the expected type.
            PropertyMap.ResetProperty(GetQualifiedPropertyName("colors"));
            return;
        }

        public bool ColorsIsDefined
        {
            get
            {
                bool value;
                // The defined flag comes back through the out parameter; the call's own return
                // value, if any, is discarded.
                PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("colors"), out value);
                return value;
            }
        }

        public void ColorsForceModified()
        {
            // Marks the property as changed without writing a new value.
            PropertyMap.TouchProperty(GetQualifiedPropertyName("colors"));
            return;
        }

        public IEnumerable<Melmedex.Utilities.Color> Colors
        {
            get
            {
                string name = GetQualifiedPropertyName("colors");
                // A missing name is printed to the console and then raised as
                // Node.UnknownProperty; a name of the wrong type raises Node.InvalidPropertyType
                // instead.
                if (!PropertyMap.IsProperty(name))
                {
                   System.Console.WriteLine("Node does not contain a property with name {0}", name);
                   throw new Node.UnknownProperty(name);
                }
                if (!PropertyMap.IsPropertyTypeColorList(name))
                {
                   throw new Node.InvalidPropertyType(name, typeof(IEnumerable<Melmedex.Utilities.Color>));
                }
                IListCpp outList;
                // The native list comes back through outList and is read through ListCpp<int>,
                // with each element being one color packed into an int.
                PropertyMap.GetPropertyColorList(name, out outList);
                ListCpp<int> cppList = new ListCpp<int>(outList);
                var list = new List<Melmedex.Utilities.Color>();
                foreach (var val in cppList)
                {
                   // Each packed int becomes a Color through the int constructor, the reverse of
                   // ToInt in the setter.
                   list.Add(new Melmedex.Utilities.Color(val));
                }
                // The returned list is a copy, so adding to or editing it does not change the
                // stored property; assign Colors again instead.
                return list;
            }
            set
            {
                string name = GetQualifiedPropertyName("colors");
                if (!PropertyMap.IsProperty(name))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new Node.UnknownProperty(name);
                }
                if (!PropertyMap.IsPropertyTypeColorList(name))
                {
                    throw new Node.InvalidPropertyType(name, typeof(IEnumerable<Melmedex.Utilities.Color>));
                }
                // A new VariantColl holds the outgoing list; items are added through the typed
                // view intList, and vList itself is what SetPropertyColorList receives.
                IListCpp vList = new VariantColl();
                var intList = new ListCpp<int>(vList);
                // An empty sequence stores an empty list; a null value passes the checks above and
                // then throws when enumerated, before anything is written.
                foreach (var val in value)
                {
                    // ToInt packs each color into one int, matching the int elements the getter
                    // reads back.
                    intList.Add(val.ToInt());
                }
                PropertyMap.SetPropertyColorList(name, vList);
            }
        }
		
		//-- Weightings Properties (list<double>) ------------------//
        public PropertyName WeightingsName
        {
            get
            {
                PropertyName value =
                    new PropertyName(GetQualifiedPropertyName("weightings"));
                
                return value;
            }
        }

        public void WeightingsReset()
        {
            PropertyMap.ResetProperty(GetQualifiedPropertyName("weightings"));
            return;
        }

        public bool WeightingsIsDefined
        {
            get
            {
                bool value;
                PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("weightings"), out value);
                return value;
            }
        }

        public void WeightingsForceModified()
        {
            PropertyMap.TouchProperty(GetQualifiedPropertyName("weightings"));
            return;
        }

        public IEnumerable<double> Weightings
        {
            get
            {
                string name = GetQualifiedPropertyName("weightings");
                // Same existence check as Colors, but the type test here requires a list of
                // doubles.
                if (!PropertyMap.IsProperty(name))
                {
                   System.Console.WriteLine("Node does not contain a property with name {0}", name);
                   throw new Node.UnknownProperty(name);
                }
                if (!PropertyMap.IsPropertyTypeDoubleList(name))
                {
                   throw new Node.InvalidPropertyType(name, typeof(IEnumerable<double>));
                }
                IListCpp outList;
                PropertyMap.GetPropertyDoubleList(name, out outList);
                // Copies the native doubles into a new List<double>, so later changes to the
                // returned list do not reach the map.
                return new List<double>(new ListCpp<double>(outList));
            }
            set
            {
                string name = GetQualifiedPropertyName("weightings");
                if (!PropertyMap.IsProperty(name))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new Node.UnknownProperty(name);
                }
                if (!PropertyMap.IsPropertyTypeDoubleList(name))
                {
                    throw new Node.InvalidPropertyType(name, typeof(IEnumerable<double>));
                }
                IListCpp vList = new VariantColl();
                var cppList = new ListCpp<double>(vList);
                // Values are stored in sequence order with no validation; negative or unordered
                // weightings pass through unchanged.
                foreach(var val in value)
                { cppList.Add(val); }
                PropertyMap.SetPropertyDoubleList(name, vList);
            }
        }
		
		//-- Gradient Properties (bool) ------------------//
        public PropertyName GradientName
        {
            get
            {
                PropertyName value =
                    new PropertyName(GetQualifiedPropertyName("gradient"));
                
                return value;
            }
        }

        public void GradientReset()
        {
            PropertyMap.ResetProperty(GetQualifiedPropertyName("gradient"));
            return;
        }

        public bool GradientIsDefined
        {
            get
            {
                bool value;
                PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("gradient"), out value);
                return value;
            }
        }

        public void GradientForceModified()
        {
            PropertyMap.TouchProperty(GetQualifiedPropertyName("gradient"));
            return;
        }

        public bool Gradient
        {
            get
            {
                string name = GetQualifiedPropertyName("gradient");
                if (!PropertyMap.IsProperty(name))
                {
                   System.Console.WriteLine("Node does not contain a property with name {0}", name);
                   throw new Node.UnknownProperty(name);
                }
                if (!PropertyMap.IsPropertyTypeBool(name))
                {
                   throw new Node.InvalidPropertyType(name, typeof(bool));
                }
                bool result;
                // Reached only after both checks pass, so a missing or mistyped property throws
                // instead of returning a default false.
                PropertyMap.GetPropertyBool(name, out result);
                return result;
            }
            set
            {
                string name = GetQualifiedPropertyName("gradient");
                if (!PropertyMap.IsProperty(name))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new Node.UnknownProperty(name);
                }
                if (!PropertyMap.IsPropertyTypeBool(name))
                {
                    throw new Node.InvalidPropertyType(name, typeof(bool));
                }
                // Unlike the list setters, the bool is passed directly, with no intermediate
                // collection.
                PropertyMap.SetPropertyBool(name, value);
            }
        }
		
		//-- MinClampColor Properties (color) ------------------//
        public PropertyName MinClampColorName
        {
            get
            {
                PropertyName value =
                    new PropertyName(GetQualifiedPropertyName("minClampColor"));
                
                return value;
            }
        }

        public void MinClampColorReset()
        {
            PropertyMap.ResetProperty(GetQualifiedPropertyName("minClampColor"));
            return;
        }

        public bool MinClampColorIsDefined
        {
            get
            {
                bool value;
                PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("minClampColor"), out value);
                return value;
            }
        }

        public void MinClampColorForceModified()
        {
            PropertyMap.TouchProperty(GetQualifiedPropertyName("minClampColor"));
            return;
        }

        public Melmedex.Utilities.Color MinClampColor
        {
            get
            {
                string name = GetQualifiedPropertyName("minClampColor");
                if (!PropertyMap.IsProperty(name))
                {
                   System.Console.WriteLine("Node does not contain a property with name {0}", name);
                   throw new Node.UnknownProperty(name);
                }
                if (!PropertyMap.IsPropertyTypeColor(name))
                {
                   throw new Node.InvalidPropertyType(name, typeof(Melmedex.Utilities.Color));
                }
                // GetPropertyColor fills the native struct, and its four channel fields are passed
                // straight to the Color constructor.
                Melviren.SceneGraphChart.Components.Color result;
                PropertyMap.GetPropertyColor(name, out result);
                return new Melmedex.Utilities.Color(result.red, result.green, result.blue, result.alpha);
            }
            set
            {
                string name = GetQualifiedPropertyName("minClampColor");
                if (!PropertyMap.IsProperty(name))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new Node.UnknownProperty(name);
                }
                if (!PropertyMap.IsPropertyTypeColor(name))
                {
                    throw new Node.InvalidPropertyType(name, typeof(Melmedex.Utilities.Color));
                }
                Melviren.SceneGraphChart.Components.Color _val;
                // The struct starts zeroed and then receives all four channels, so no field
                // carries over from an earlier value.
                _val = new Melviren.SceneGraphChart.Components.Color();
                // RedF, GreenF, BlueF and AlphaF are copied as they are; the Colors list path
                // packs each color into an int instead.
                _val.red = value.RedF;
                _val.green = value.GreenF;
                _val.blue = value.BlueF;
                _val.alpha = value.AlphaF;
                PropertyMap.SetPropertyColor(name, _val);
            }
        }
		
		//-- MaxClampColor Properties (color) ------------------//
        public PropertyName MaxClampColorName
        {
            get
            {
                PropertyName value =
                    new PropertyName(GetQualifiedPropertyName("maxClampColor"));
                
                return value;
            }
        }

        public void MaxClampColorReset()
        {
            PropertyMap.ResetProperty(GetQualifiedPropertyName("maxClampColor"));
            return;
        }

        public bool MaxClampColorIsDefined
        {
            get
            {
                bool value;
                PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("maxClampColor"), out value);
                return value;
            }
        }

        public void MaxClampColorForceModified()
        {
            PropertyMap.TouchProperty(GetQualifiedPropertyName("maxClampColor"));
            return;
        }

        public Melmedex.Utilities.Color MaxClampColor
        {
            get
            {
                // MaxClampColor repeats the MinClampColor logic exactly and differs only in the
                // local key "maxClampColor".
                string name = GetQualifiedPropertyName("maxClampColor");
                if (!PropertyMap.IsProperty(name))
                {
                   System.Console.WriteLine("Node does not contain a property with name {0}", name);
                   throw new Node.UnknownProperty(name);
                }
                if (!PropertyMap.IsPropertyTypeColor(name))
                {
                   throw new Node.InvalidPropertyType(name, typeof(Melmedex.Utilities.Color));
                }
                Melviren.SceneGraphChart.Components.Color result;
                PropertyMap.GetPropertyColor(name, out result);
                return new Melmedex.Utilities.Color(result.red, result.green, result.blue, result.alpha);
            }
            set
            {
                string name = GetQualifiedPropertyName("maxClampColor");
                if (!PropertyMap.IsProperty(name))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new Node.UnknownProperty(name);
                }
                if (!PropertyMap.IsPropertyTypeColor(name))
                {
                    throw new Node.InvalidPropertyType(name, typeof(Melmedex.Utilities.Color));
                }
                Melviren.SceneGraphChart.Components.Color _val;
                _val = new Melviren.SceneGraphChart.Components.Color();
                _val.red = value.RedF;
                _val.green = value.GreenF;
                _val.blue = value.BlueF;
                _val.alpha = value.AlphaF;
                // Written only after both checks pass, so a failed check leaves the stored color
                // untouched.
                PropertyMap.SetPropertyColor(name, _val);
            }
        }
    }
}
