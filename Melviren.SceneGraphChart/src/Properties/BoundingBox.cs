/*
 * Holds a pair of Vector3 corners as a read-only value and converts it to and from the
 * Components.BoundingBox interop struct through the Vector3 helpers. Equality compares Min and Max
 * with Vector3's ==.
 */
using System;

using Melviren.SceneGraphChart.DataSpecs;

namespace Melviren.SceneGraphChart.Properties
{
	[ComplexPropertySpec]
	public class BoundingBox
	{
		Vector3 _min = new Vector3();
		Vector3 _max = new Vector3();

		[ImmutableTypeConstructor("Min", "Max")]
		public BoundingBox(Vector3 min, Vector3 max)
		{
			this._min = min;
			this._max = max;
		}
		internal BoundingBox(Melviren.SceneGraphChart.Components.BoundingBox bb)
		{
			_min = Vector3.MelvirenV3toVector3(bb.min);
			_max = Vector3.MelvirenV3toVector3(bb.max);
		}
		internal Melviren.SceneGraphChart.Components.BoundingBox ToInteropType
		{
			get
			{
				var value = new Melviren.SceneGraphChart.Components.BoundingBox();
				value.min = _min.ToMelvirenVector3();
				value.max = _max.ToMelvirenVector3();
				return value;
			}
		}
		internal void FreeInteropType(Melviren.SceneGraphChart.Components.BoundingBox value)
		{
		}


		[Melmedex.Core.DataSpecs.Spec]
		public Vector3 Min
		{
			get
			{
				return _min;
			}
		}
		[Melmedex.Core.DataSpecs.Spec]
		public Vector3 Max
		{
			get
			{
				return _max;
			}
		}
		public static bool operator==(BoundingBox a, BoundingBox b)
		{
			// The XOR returns false when exactly one side is null (a set, b null gives true ^
			// false); the next check handles both being null, so the member comparison only sees
			// two non-null boxes.
			if (!ReferenceEquals(a,null) ^ !ReferenceEquals(b,null))
				return false;
			
			if (ReferenceEquals(a,null) && ReferenceEquals(b,null))
				return true;
			
			return a.Min==b.Min && a.Max==b.Max;
		}
		public static bool operator!=(BoundingBox a, BoundingBox b)
		{
			return !(a==b);
		}
		public override bool Equals(Object o)
		{
			if (ReferenceEquals(o, null))
				return false;
			
			// The cast runs only after the type test, so any other object gives false.
			return o is BoundingBox && this==(BoundingBox)o;
		}
		public override String ToString()
    	{
    		return String.Format("({0}, {1})", _min, _max);
		}
	}
}
