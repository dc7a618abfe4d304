using System;

namespace Melviren.SceneGraphChart.Attributes
{
   // Class attribute to indicate the access to the classes.  Used to
   // determine what the scripting language needs to generate.
   [AttributeUsage( AttributeTargets.Class, AllowMultiple = false, Inherited = false )]
   public class SceneClassAccessDeclAttribute  : System.Attribute 
   { 
      /// <summary>
      /// Fixes which access the scripting generator emits for the class.
      /// </summary>
      public  SceneClassAccessDeclAttribute(SceneClassAccess access) {
         AccessType = access;
      }

      public SceneClassAccess AccessType = SceneClassAccess.ReadWrite; 
   }
}
