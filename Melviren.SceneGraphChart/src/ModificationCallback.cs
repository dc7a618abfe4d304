/*
 * Receives property changes and node events from the native component and re-publishes them as
 * framework events. Each native node is wrapped through NodeFactory, and every event is tagged
 * with the device identifier given at construction. Two delegates are supplied by the creator: one
 * for ordinary publication and one for internal events.
 */
using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Nodes;
using Melviren.SceneGraphChart.Events;
using Melmedex.Utilities;


namespace Melviren.SceneGraphChart
{
  internal class ModificationCallback : Melviren.SceneGraphChart.Components.IModificationCallback
  {
    internal ModificationCallback(PublishDelegate p_callback, PublishDelegate p_callbackInternal, string p_deviceIdentifier)
    {
      Publish = p_callback;
      Invoke = p_callbackInternal; 
      _deviceIdentifier = p_deviceIdentifier;      
    }

    public void PropertyChange(Melviren.SceneGraphChart.Components.INode p_inode, string p_name, Melviren.SceneGraphChart.Components.IBoostSharedPtr p_data)
    {
      var node = NodeFactory.StaticCreate(p_inode);
      // The raw shared pointer is wrapped in ModificationData, not unpacked here.
      Publish(new ModificationEvent(node, p_name, new ModificationData(p_data), _deviceIdentifier));
    }

    public void NodeEvent(Melviren.SceneGraphChart.Components.INode p_sender, Melviren.SceneGraphChart.Components.INode p_eventArgs)
    {
      var sender = NodeFactory.StaticCreate(p_sender);
      // The factory's result is cast with "as", so a result that is not a NodeEventArgs becomes
      // null and fails the InternalEventArgs test. InternalEventArgs go to the internal delegate,
      // and all other events go to the public one.
      var args = _eventArgsFactory.Create(p_eventArgs) as NodeEventArgs;
      if (args is InternalEventArgs)
        Invoke(new NodeEvent(sender, args, _deviceIdentifier));
      else
        Publish(new NodeEvent(sender, args, _deviceIdentifier));
    }

    public delegate void PublishDelegate(Melmedex.Core.Events.IEvent p_event);

    private PublishDelegate Publish;
    private PublishDelegate Invoke;
    private string _deviceIdentifier;
    private EventArgsFactory _eventArgsFactory = new EventArgsFactory();
  }
}
