/*
 * Abstract event-argument base that exposes one composite property, "color", as a LineStyle read
 * through the inherited PropertyMap. The Name and IsDefined members use the same qualified name
 * the LineStyle is bound to.
 */
using Melviren.SceneGraphChart.Properties;
using Melviren.SceneGraphChart.Nodes;
using Melviren.SceneGraphChart.Components;
using Melviren.ComponentSystem;
using Melviren.ComponentSystem.Interop;

namespace Melviren.SceneGraphChart.Events
{
    [Melviren.SceneGraphChart.Attributes.SceneNodeDecl(Melviren.SceneGraphChart.Attributes.BranchOrLeaf.Leaf)]
	[Melviren.SceneGraphChart.Attributes.SceneClassAccessDecl(Melviren.SceneGraphChart.Attributes.SceneClassAccess.ReadOnly)]
	[Melviren.SceneGraphChart.Attributes.SceneNodeCompositeProperty(typeof(Melviren.SceneGraphChart.Properties.LineStyle), "color")]
	public abstract class CompositeArgs :  NodeEventArgs 
	{
		/// <summary>
		/// Cached LineStyle, which stays null until Color is first read.
		/// </summary>
		private Melviren.SceneGraphChart.Properties.LineStyle _Color = null; 

		/// <summary>Constructor </summary>
		public CompositeArgs(Melviren.SceneGraphChart.Components.INode p_nodeArgs)
			: base(p_nodeArgs)
		{
		}

		/// <summary>Edge line color. </summary>
		public PropertyName ColorName
		{
			get 
			{
				return new PropertyName(GetQualifiedPropertyName("color"));
			}
		}

		/// <summary>Edge line color. </summary>
		public bool ColorIsDefined
		{
			get
			{
				bool isDefined;
				// IsPropertyDefined reports through its out parameter, and this getter only relays
				// it. It makes no existence or type check of its own.
				PropertyMap.IsPropertyDefined(GetQualifiedPropertyName("color"), out isDefined);	
				return isDefined;
			}
		}

		/// <summary>Edge line color. </summary>
		public Melviren.SceneGraphChart.Properties.LineStyle Color
		{
			get 
			{
                // The LineStyle is built on first access and reused afterwards, so every later
                // call on this instance returns that same object, bound to this PropertyMap and
                // the "color" key.
                if (_Color == null)
                {
                    _Color = new Melviren.SceneGraphChart.Properties.LineStyle(this.PropertyMap, "color");
                }
                return _Color;
			}
		}
	}
}
