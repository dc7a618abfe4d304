using System;
using System.Collections.Generic;
using System.Reflection;
using Melviren.SceneGraphChart.Properties;
using Melmedex.Core;
using Melmedex.Core.DataSpecs;

namespace Melviren.SceneGraphChart.DataSpecs
{
    /// <summary>
    /// This class is used as a base to contain data specification information
    /// for scene node properties and data specification information
    /// for components such as Components.Position, Components.Size,
    /// and Components.Orientation.
    /// </summary>
    public abstract class SceneGraphDataSpecInfo
    {
        #region Generic Type Handling Code
        /// <summary>
        /// Determine whether a given type should not have a data spec associated with
        /// it. This method is useful when coding type spec generation for .Net components
        /// such as SolidWorks lists, which include surprising member names that are sometimes
        /// declared on systems objects.
        /// </summary>
        /// <param name="p_type"></param>
        /// <returns>True if this type should not have a data spec associated with it.</returns>
        public static bool InvalidDataSpecType(Type p_type)
        {
            // suppress things like e.g. IEnumerable<Vector3>, IEnumerable<Vector2>, IEnumerable<Vector4>
            // - note these are not generic numeric vector definitions, they are the vector classes exposed by
            // the actual scene node properties as hand-typed aliases for generate vector specializations.
            if (typeof (Components.IBoostSharedPtr).IsAssignableFrom(p_type) || 
                ("__ComObject" == p_type.Name) ||
                typeof(IEnumerable<Vector2>).IsAssignableFrom(p_type) ||
                typeof(IEnumerable<Vector3>).IsAssignableFrom(p_type) ||
                typeof(IEnumerable<Vector4>).IsAssignableFrom(p_type) ||
                (typeof (char).IsAssignableFrom(p_type))
                )
            {   return true;    }
            else
            {   return false;   }
        }
        #endregion GenericTypeHandling

        // these are static - no need to make an instance of the SceneGraphSpecInfo type.
        protected SceneGraphDataSpecInfo()
        {
        }
    }
}
