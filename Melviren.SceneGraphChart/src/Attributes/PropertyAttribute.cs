using System;

namespace Melviren.SceneGraphChart.Attributes
{
   // Class attribute to indicate the property name to a get/set
   // method.  Used to determine what the scripting language needs to
   // generate.
   [AttributeUsage( AttributeTargets.Class, AllowMultiple = true, Inherited = true )]
   public class SceneNodePropertyAttribute  : System.Attribute 
   { 
      public  SceneNodePropertyAttribute(
            System.Type propertyType,
			string name,
			string memberName
            ) 
		{
         PropertyType = propertyType;
         StringName = name;
		 MemberName = memberName;
      }

      public  SceneNodePropertyAttribute(
            System.Type propertyType,
            string name
            )
      {
         PropertyType = propertyType;
		 // The first character is read below, so an empty name is refused.
		 if (name.Length <= 0) throw new System.Exception("Invalid property name defined!");
		 
         StringName = name;

		 // Dots become underscores and the first letter is upper-cased, for example "line.width"
		 // gives "Line_width".
		 char[] name_parts = name.Replace('.', '_').ToCharArray();
		 name_parts[0] = name_parts[0].ToString().ToUpper()[0];
		 MemberName = new string(name_parts);
      }

      public  string MemberName;
      public  string StringName;
      public  System.Type PropertyType;
   }

   [AttributeUsage( AttributeTargets.Class, AllowMultiple = true, Inherited = true )]
   public class SceneNodeCompositePropertyAttribute  : SceneNodePropertyAttribute
   { 
      public  SceneNodeCompositePropertyAttribute(
            System.Type propertyType,
			string name,
			string memberName
            ) : base(propertyType, name, memberName)
		{
      }

      public  SceneNodeCompositePropertyAttribute(
            System.Type propertyType,
            string name
            ) : base(propertyType, name)
      {
      }
   }

   // Class attribute to indicate the access to the classes.  Used to
   // determine what the scripting language needs to generate.
   [AttributeUsage( AttributeTargets.Class, AllowMultiple = false, Inherited = false )]
   public class SceneNodeCompositePropertyDeclAttribute  : System.Attribute 
   { 
      public  SceneNodeCompositePropertyDeclAttribute( )
      {
      }
   }
}
