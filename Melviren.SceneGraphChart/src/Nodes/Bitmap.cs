using Melviren.SceneGraphChart.Properties;


namespace Melviren.SceneGraphChart.Nodes
{
	/// <summary>This class represents a bitmap in the scene graph. The path of the corresponding .bmp file can be set using ImageFilePath. </summary>
    [Melviren.SceneGraphChart.Attributes.SceneNodeDecl(Melviren.SceneGraphChart.Attributes.BranchOrLeaf.Leaf)]
    [Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(string), "imageFilePath")]
	public class Bitmap :	Node   
	{
        internal Bitmap(Melviren.SceneGraphChart.Components.INode p_modelNode)
            : base(p_modelNode)
        {
        }

        /// <summary>Name of the underlying COM property.</summary>
        public PropertyName ImageFilePathName
        {
            get 
			{
				return new PropertyName(GetQualifiedPropertyName("imageFilePath"));
			}
        
            }

		/// <summary>Resets the IsDefined state of the underlying COM property.</summary>
		public void ImageFilePathReset()
		{
            // Clears the defined state but keeps the property itself, so ImageFilePathIsDefined
            // returns false after this.
            PropertyMap.ResetProperty(GetQualifiedPropertyName("imageFilePath"));
		}
		
		/// <summary>Inidicates whether the underlying COM property is defined.</summary>
		public bool ImageFilePathIsDefined
		{
			get
			{
				bool isDefined;
                PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("imageFilePath"), out isDefined);	
				return isDefined;
			}
		}
		
		/// <summary>Forces the underlying COM property to be seen as modified. Affects serialization.</summary>
		public void ImageFilePathForceModified()
		{
            // Marks the property as changed without changing its value, so it is still serialized.
            PropertyMap.TouchProperty(GetQualifiedPropertyName("imageFilePath"));
		}

        /// <summary>The path of the bmp file. </summary>
        public string ImageFilePath
        {
            get 
			{	
                var name = GetQualifiedPropertyName("imageFilePath");
			
                // The getter and setter use the same existence and type checks, so both fail the
                // same way on a node without this property.
                if(!PropertyMap.IsProperty(name))
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new UnknownProperty(name);
                }
			
                if(!PropertyMap.IsPropertyTypeString(name)) 
                {
                    throw new InvalidPropertyType(name, typeof(string));
                }

                string val;
                PropertyMap.GetPropertyString(name, out val);
                return val;
			}
            
            set 
			{
                var name = GetQualifiedPropertyName("imageFilePath");
			
                if(!PropertyMap.IsProperty(name)) 
                {
                    System.Console.WriteLine("Node does not contain a property with name {0}", name);
                    throw new UnknownProperty(name);
                }

                if(!PropertyMap.IsPropertyTypeString(name)) 
                {
                    throw new InvalidPropertyType(name, typeof(string));
                }

                // The value is passed through without checks; empty or null handling is left to
                // the property map.
                PropertyMap.SetPropertyString(name, value);
			}
        }
    }
}
