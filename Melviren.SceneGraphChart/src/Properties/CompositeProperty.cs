/*
 * Pairs a property map with a base name so a group of related properties can be addressed under
 * one prefix. The second constructor nests a group inside a parent: a parent with base "line" and
 * name "dash" gives base "line.dash", using the same map.
 */
using Melviren.SceneGraphChart.Components;
namespace Melviren.SceneGraphChart.Properties
{
    //Provides convenient access to the properties on a composite property
    public class CompositeProperty
    {
        string baseName;
        IProperties propMap;

        protected internal CompositeProperty(IProperties p_propertyMap, string p_baseName)
        {
            baseName = p_baseName;
            propMap = p_propertyMap;
        }

        protected internal CompositeProperty(CompositeProperty p_parent, string p_baseName)
        {
            baseName = p_parent.GetQualifiedPropertyName(p_baseName);
            propMap = p_parent.PropertyMap;
        }

        protected internal IProperties PropertyMap
        {
            get { return propMap;}
        }
        protected internal string GetQualifiedPropertyName(string p_name)
        {
            // Joins the base and the member name with a dot; a base of "fill" and a name of
            // "color" give "fill.color".
            return baseName + "." + p_name;
        }

    }
}
