using System;

using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Nodes;
using Melviren.SceneGraphChart.Properties;
using Melviren.ComponentSystem.Interop;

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
