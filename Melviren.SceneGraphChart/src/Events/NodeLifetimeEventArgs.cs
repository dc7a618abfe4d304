/*
 * Wraps an event node that carries two integer-list properties, "created" and "deleted". Each list
 * has a name accessor, a defined check, and a getter that checks the property exists and holds an
 * Int32 list before reading it. The two getters take the same steps and differ only in the key.
 */
using System.Collections.Generic;
using Melviren.SceneGraphChart.Properties;
using Melviren.SceneGraphChart.Nodes;
using Melviren.SceneGraphChart.Components;
using Melviren.ComponentSystem;
using Melviren.ComponentSystem.Interop;
using Melviren.SceneGraphChart.Events;

namespace Melviren.SceneGraphChart.Events
{
    [Melviren.SceneGraphChart.Attributes.SceneNodeDecl(Melviren.SceneGraphChart.Attributes.BranchOrLeaf.Leaf)]
    [Melviren.SceneGraphChart.Attributes.SceneClassAccessDecl(Melviren.SceneGraphChart.Attributes.SceneClassAccess.ReadOnly)]
    [Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(IEnumerable<int>), "created")]
    [Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(IEnumerable<int>), "deleted")]
    public class NodeLifetimeEventArgs : NodeEventArgs   
    {
        /// <summary>
        /// The event factory registers this type under id 1.
        /// </summary>
        internal NodeLifetimeEventArgs(Melviren.SceneGraphChart.Components.INode p_nodeArgs) : base(p_nodeArgs)
        {
        }

        public PropertyName CreatedName
        {
            get
            {
                return new PropertyName(GetQualifiedPropertyName("created"));
            }
        }

        /// <summary>
        /// Reports only the defined flag and makes none of the existence or type checks that
        /// Created makes.
        /// </summary>
        public bool CreatedIsDefined
        {
            get
            {
                bool isDefined;
                PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("created"), out isDefined);
                return isDefined;
            }
        }

        /// <summary>
        /// Throws rather than returning null when the property is missing or has another type.
        /// </summary>
        public IEnumerable<int> Created
        {
            get
            {
                var name = GetQualifiedPropertyName("created");
                // A missing name is written to the console before UnknownProperty is thrown. A
                // wrong type throws InvalidPropertyType without a console message.
                if (!PropertyMap.IsProperty(name))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new Node.UnknownProperty(name);
                }

                if (!PropertyMap.IsPropertyTypeInt32List(name))
                {
                    throw new Node.InvalidPropertyType(name, typeof(IEnumerable<int>));
                }

                IListCpp val;
                PropertyMap.GetPropertyInt32List(name, out val);
                // The interop list is wrapped in ListCpp<int> and enumerated into a new List<int>,
                // so each call returns its own list.
                return new List<int>(new ListCpp<int>(val));
            }
        }

        public PropertyName DeletedName
        {
            get
            {
                return new PropertyName(GetQualifiedPropertyName("deleted"));
            }
        }

        public bool DeletedIsDefined
        {
            get
            {
                bool isDefined;
                PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("deleted"), out isDefined);
                return isDefined;
            }
        }

        public IEnumerable<int> Deleted
        {
            get
            {
                // Applies the same checks and conversion as Created, to the "deleted" key.
                var name = GetQualifiedPropertyName("deleted");
                if (!PropertyMap.IsProperty(name))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new Node.UnknownProperty(name);
                }

                if (!PropertyMap.IsPropertyTypeInt32List(name))
                {
                    throw new Node.InvalidPropertyType(name, typeof(IEnumerable<int>));
                }

                IListCpp val;
                PropertyMap.GetPropertyInt32List(name, out val);
                return new List<int>(new ListCpp<int>(val));
            }
        }
    }
}
