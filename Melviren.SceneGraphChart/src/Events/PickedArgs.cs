/*
 * Wraps a pick event node with two properties, a 3D "location" and a "screenPos" position. Both
 * getters follow one pattern: check the property exists, check its type, read the interop struct,
 * build the managed wrapper from it, then call FreeInteropType on the interop value. The event
 * factory registers this type under id 3.
 */
using Melviren.ComponentSystem;
using Melviren.ComponentSystem.Interop;
using Melviren.SceneGraphChart.Properties;
using Melviren.SceneGraphChart.Nodes;
using Melviren.SceneGraphChart.Components;

namespace Melviren.SceneGraphChart.Events
{
    [Melviren.SceneGraphChart.Attributes.SceneNodeDecl(Melviren.SceneGraphChart.Attributes.BranchOrLeaf.Leaf)]
    [Melviren.SceneGraphChart.Attributes.SceneClassAccessDecl(Melviren.SceneGraphChart.Attributes.SceneClassAccess.ReadOnly)]
	[Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(Melviren.SceneGraphChart.Properties.Vector3), "location")]
	[Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(Melviren.SceneGraphChart.Properties.Pos), "screenPos")]
	public class PickedArgs :  NodeEventArgs 
	{
        internal PickedArgs(Melviren.SceneGraphChart.Components.INode nodeArgs)
            : base(nodeArgs)
        {
        }

		public PropertyName LocationName
		{
			get 
			{
				return new PropertyName(GetQualifiedPropertyName("location"));
			}
		}

		/// <summary>
		/// Reports the defined flag only, whereas Location also throws when the property is missing
		/// or is not a Vector3.
		/// </summary>
		public bool LocationIsDefined
		{
			get
			{
				bool isDefined;
				PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("location"), out isDefined);	
				return isDefined;
			}
		}
		
		/// <summary> The 3D location of the point that was picked on the sceen graph..  </summary>
		public Melviren.SceneGraphChart.Properties.Vector3 Location
		{
			get 
			{	
                var name = GetQualifiedPropertyName("location");
			
                // A missing name is printed to the console before UnknownProperty is thrown.
                if(!PropertyMap.IsProperty(name))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new Node.UnknownProperty(name);
                }
			
                if(!PropertyMap.IsPropertyTypeVector3(name))
                {
                    throw new Node.InvalidPropertyType(name, typeof(Melviren.SceneGraphChart.Properties.Vector3));
                }
			
                Melviren.SceneGraphChart.Components.Vector3 val;
                PropertyMap.GetPropertyVector3(name, out val);

                // The result is constructed from val before val goes to FreeInteropType, and the
                // getter relies on that order.
                var result = new Melviren.SceneGraphChart.Properties.Vector3(val);
                result.FreeInteropType(val);
                return result;
			}
		}	

		public PropertyName ScreenPosName
		{
			get 
			{
				return new PropertyName(GetQualifiedPropertyName("screenPos"));
			}
		}
		
		/// <summary>
		/// Reports the defined flag only, with no existence or type check.
		/// </summary>
		public bool ScreenPosIsDefined
		{
			get
			{
				bool isDefined;
				PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("screenPos"), out isDefined);	
				return isDefined;
			}
		}
		
		/// <summary> The location on the screen that was picked, in pixels from top  .  </summary>
		public Melviren.SceneGraphChart.Properties.Pos ScreenPos
		{
			get 
			{	
                var name = GetQualifiedPropertyName("screenPos");
			
                if(!PropertyMap.IsProperty(name)) 
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new Node.UnknownProperty(name);
                }
			
                // Unlike Location, this requires the Pos type, and the InvalidPropertyType it
                // throws names Properties.Pos.
                if(!PropertyMap.IsPropertyTypePos(name))
                {
                    throw new Node.InvalidPropertyType(name, typeof(Melviren.SceneGraphChart.Properties.Pos));
                }
			
                Melviren.SceneGraphChart.Components.Pos val;
                PropertyMap.GetPropertyPos(name, out val);

                // Uses the same order as Location: build the managed Pos from val, then call
                // FreeInteropType on val.
                var result = new Melviren.SceneGraphChart.Properties.Pos(val);
                result.FreeInteropType(val);
                return result;
			}
		}
	}
}
