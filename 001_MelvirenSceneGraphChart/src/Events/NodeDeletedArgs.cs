using System;

using Melviren.SceneGraphChart.ContextManager;
using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Nodes;
using Melviren.SceneGraphChart.Shapes;
using Melviren.SceneGraphChart.Style;
using Melviren.SceneGraphChart.Properties;
using Melviren.ComponentSystem.Interop;
using Melviren.SceneGraphChart.Parametrics;
using Melviren.SceneGraphChart.Parametrics.Parametrizer;
using Melviren.SceneGraphChart.Shapes.VFCurve;
using Melviren.SceneGraphChart.Highlighting;
using Melmedex.Core.Forward;
using Melviren.Core.Generational;

namespace Melviren.SceneGraphChart.Events
{
	/// <summary>This class provides the information for the NodeDeleted event</summary>
	public sealed class NodeDeletedArgs : System.EventArgs
	{
        /// <summary>
        /// Carries only the id, because by the time this event fires the node itself is gone.
        /// </summary>
        readonly int _nodeId;
        
        internal NodeDeletedArgs( int p_nodeId) 		
		{
            _nodeId = p_nodeId;
		}

        /// <summary>This is the id of the node that was deleted.</summary>
		public int NodeId
		{
			get{ return _nodeId;}
		}

	}
}
