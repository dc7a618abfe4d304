using System;
using Melviren.SceneGraphChart.Attributes;
using Melviren.SceneGraphChart.Nodes;
using Melviren.SceneGraphChart.Core;
using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Properties;
using Melmedex.Utilities;
using Vector3 = Melviren.SceneGraphChart.Properties.Vector3;
using Quaternion = Melviren.SceneGraphChart.Properties.Quaternion;

namespace Melviren.SceneGraphChart.Common
{
    ///<summary>
    ///Represents a group of 3 objects, that form a triad for visualization.
    ///</summary>
    public class TriadGroup
    {
        /// <summary>
        /// X-Axis.
        /// </summary>
        public readonly SimpleObject XAxis;
        /// <summary>
        /// Y-Axis.
        /// </summary>
		public readonly SimpleObject YAxis;
        /// <summary>
        /// Z-Axis.
        /// </summary>
		public readonly SimpleObject ZAxis;

		/// <summary>
		/// Parent group of the three axes; add this node to a scene to show the whole triad.
		/// </summary>
		public readonly Group Triad;

        /// <summary>
        /// Constructor that takes an instance of NodeFactory as input.
        /// </summary>
        public TriadGroup(NodeFactory factory)
        {
            // The group is created first so that each axis can be created as its child.
            Triad = factory.Create<Group>();
            XAxis = factory.Create<SimpleObject>(Triad);
            YAxis = factory.Create<SimpleObject>(Triad);
            ZAxis = factory.Create<SimpleObject>(Triad);

			// One arrow symbol is shared by all three axes, so changing its shape changes every
			// axis.
			var shape = factory.Create<Symbol>();
			shape.Shape = SymbolShape.SymbolShape3DArrow;
			XAxis.Shape = shape;
			YAxis.Shape = shape;
			ZAxis.Shape = shape;

            // Starts aligned with the world axes: X red, Y green, Z blue.
            XAxis.Orientation = new Vector3(1, 0, 0);
            YAxis.Orientation = new Vector3(0, 1, 0);
            ZAxis.Orientation = new Vector3(0, 0, 1);

            XAxis.Color = Palette.Red;
            YAxis.Color = Palette.Green;
            ZAxis.Color = Palette.Blue;
        }
        /// <summary>
        /// Set origin of the triad.
        /// </summary>
        public Vector3 Origin 
        {
            // Write-only properties fan one value out to all three axes; no value is stored on the
            // triad.
            set 
            {
                XAxis.Origin = value;
                YAxis.Origin = value;
                ZAxis.Origin = value;
            }
        }

        /// <summary>
        /// Set size of the triad.
        /// </summary>
        public Vector3 Size
        {
            set
            {
                XAxis.Size = value;
                YAxis.Size = value;
                ZAxis.Size = value;
            }
        }

        /// <summary>
        /// Set offset for the triad.
        /// </summary>
        public Vector3 Offset
        {
            set
            {
                XAxis.Offset = value;
                YAxis.Offset = value;
                ZAxis.Offset = value;
            }
        }

        /// <summary>
        /// Set animation for the triad.
        /// </summary>
		public bool Animate
		{
			set 
			{
				XAxis.Animate = value;
				YAxis.Animate = value;
				ZAxis.Animate = value;
			}
		}

        /// <summary>
        /// Set orientation of the triad.
        /// </summary>
        public Vector3 Orientation
        {
            set
            {
                // Builds the rotation that turns +Z onto the given direction and applies it to all
                // three unit axes, so they stay mutually perpendicular. The value is normalized
                // first, so only its direction counts; a zero vector gives no direction.
                Quaternion quaternion = Vector3.PlanerAngle(new Vector3(0, 0, 1), Vector3.Normalize(value));
                XAxis.Orientation = quaternion.Apply(new Vector3(1, 0, 0));
                YAxis.Orientation = quaternion.Apply(new Vector3(0, 1, 0));
                ZAxis.Orientation = quaternion.Apply(new Vector3(0, 0, 1));
            }
        }
		/// <summary>
		/// Size type of the triad.
		/// </summary>
		public SymbolSizeDefinition SizeDefinition
		{
		set
			{
				// Chained assignment gives all three axes the same size definition.
				XAxis.SizeDefinition = YAxis.SizeDefinition = ZAxis.SizeDefinition = value;
			}
		}

        /// <summary>
        /// Set if the triad is pickable.
        /// </summary>
        public bool Pickable
        {
            set
            {
                XAxis.Pickable = value;
                YAxis.Pickable = value;
                ZAxis.Pickable = value;
            }
        }

        /// <summary>
        /// Set if the triad is rendered when occluded.
        /// </summary>
        public bool RenderWhenOccluded
        {
            set
            {
                XAxis.RenderWhenOccluded = value;
                YAxis.RenderWhenOccluded = value;
                ZAxis.RenderWhenOccluded = value;
            }
        }
    }
}
