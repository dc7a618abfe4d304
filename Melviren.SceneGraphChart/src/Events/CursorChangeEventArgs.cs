using Melviren.ComponentSystem;
using Melviren.ComponentSystem.Interop;
using Melviren.SceneGraphChart.Properties;
using Melviren.SceneGraphChart.Nodes;
using Melviren.SceneGraphChart.Components;

namespace Melviren.SceneGraphChart.Events
{
    namespace Cursor
    {
        [Melviren.SceneGraphChart.Attributes.SceneClassAccessDecl(Melviren.SceneGraphChart.Attributes.SceneClassAccess.ReadOnly)]
        [Melviren.SceneGraphChart.Attributes.SceneNodeDecl(Melviren.SceneGraphChart.Attributes.BranchOrLeaf.Leaf)]
        [Melviren.SceneGraphChart.Attributes.SceneNodeProperty(typeof(Melviren.SceneGraphChart.Components.CursorType), "cursorType")]
        public class CursorChangeEventArgs : InternalEventArgs
        {
            /// <summary>
            /// Internal, so instances come only from the factory, which registers this type under
            /// id 2.
            /// </summary>
            internal CursorChangeEventArgs(Melviren.SceneGraphChart.Components.INode p_nodeArgs)
                : base(p_nodeArgs)
            {
            }

            /// <summary> Type of cursor.  Current supported values are:
            /// 
            /// - ON_GEOMETRY: cursor is located at a point or on an edge.
            /// - HORIZONTAL: cursor is located on the main window vertical axis.
            /// - VERTICAL: cursor is located on the main window horizontal axis.
            /// - NEAREST: cursor is located at the nearest XY coordinate on any chart item.
            /// </summary>
            public Melviren.SceneGraphChart.Properties.PropertyName CursorTypeName
            {
                get 
                {
                    return new PropertyName(GetQualifiedPropertyName("cursorType"));
                }
            }

            /// <summary> Type of cursor.  Current supported values are:
            /// 
            /// - ON_GEOMETRY: cursor is located at a point or on an edge.
            /// - HORIZONTAL: cursor is located on the main window vertical axis.
            /// - VERTICAL: cursor is located on the main window horizontal axis.
            /// - NEAREST: cursor is located at the nearest XY coordinate on any chart item.
            /// </summary>
            public bool CursorTypeIsDefined
            {
                get
                {
                    bool isDefined;
                    PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("cursorType"), out isDefined);	
                    return isDefined;
                }
            }

            /// <summary> Type of cursor.  Current supported values are:
            /// 
            /// - ON_GEOMETRY: cursor is located at a point or on an edge.
            /// - HORIZONTAL: cursor is located on the main window vertical axis.
            /// - VERTICAL: cursor is located on the main window horizontal axis.
            /// - NEAREST: cursor is located at the nearest XY coordinate on any chart item.
            /// </summary>
            public Melviren.SceneGraphChart.Components.CursorType CursorType
            {
                get 
                {   
                    // The name is qualified for this node; the error messages and exceptions below
                    // report this qualified form.
                    var name = GetQualifiedPropertyName("cursorType");                
                    // A missing property is written to the console before the throw, so the
                    // failure is visible even if the exception is caught.
                    if(!PropertyMap.IsProperty(name)) 
                    {
                        System.Console.WriteLine("Node does not contain a property with name {0}", name);
                        throw new Node.UnknownProperty(name);
                    }
			
                    // The property exists but holds another type, so it is reported with the CLR
                    // type the caller expected.
                    if(!PropertyMap.IsPropertyTypeCursorType(name))
                    {
                        throw new Node.InvalidPropertyType(name, typeof(Melviren.SceneGraphChart.Components.CursorType));
                    }

                    Melviren.SceneGraphChart.Components.CursorType val;
                    // The value comes back through an out parameter, and the type check above must
                    // pass before this call.
                    PropertyMap.GetPropertyCursorType(name, out val);
                    return val; 
                }                
            }
        }
    }
}
