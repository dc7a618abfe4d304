/*
 * Wraps an event node carrying a "boundingBox" property and reads it as a managed BoundingBox,
 * after checking that the property exists and has the bounding-box type. The event factory
 * registers this type under id 4.
 */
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
    [Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(Melviren.SceneGraphChart.Properties.BoundingBox), "boundingBox")]
    public class PendingUpdateCompletedArgs : NodeEventArgs   
    {
        internal PendingUpdateCompletedArgs(Melviren.SceneGraphChart.Components.INode nodeArgs) : base(nodeArgs)
        {
        }

        public PropertyName BoundingBoxName
        {
            get 
            {
                return new PropertyName(GetQualifiedPropertyName("boundingBox"));
            }
        }

        /// <summary>
        /// Reads only the defined flag; none of the checks made by the BoundingBox getter happen
        /// here.
        /// </summary>
        public bool BoundingBoxIsDefined
        {
            get
            {
                bool isDefined;
                PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("boundingBox"), out isDefined);	
                return isDefined;
            }
        }

        public Melviren.SceneGraphChart.Properties.BoundingBox BoundingBox
        {
            get 
            {   
                var name = GetQualifiedPropertyName("boundingBox");

                // A missing name is logged to the console and throws UnknownProperty, while a
                // wrong type throws InvalidPropertyType.
                if(!PropertyMap.IsProperty(name))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new Node.UnknownProperty(name);
                }
			
                if(!PropertyMap.IsPropertyTypeBoundingBox(name))
                {
                    throw new Node.InvalidPropertyType(name, typeof(Melviren.SceneGraphChart.Properties.BoundingBox));
                }

                Melviren.SceneGraphChart.Components.BoundingBox val;
                PropertyMap.GetPropertyBoundingBox(name, out val);

                // The managed BoundingBox is built from the interop value first, and
                // FreeInteropType is called on that value afterwards. Keep this order, since the
                // result is made from val.
                var prop = new Melviren.SceneGraphChart.Properties.BoundingBox(val);
                prop.FreeInteropType(val);

                return prop;
            }
        }
    }
}
