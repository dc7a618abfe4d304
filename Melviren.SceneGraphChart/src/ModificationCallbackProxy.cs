/*
 * Forwards native modification callbacks to an optional inner callback. For node events it first
 * raises a managed handler with a wrapped sender and arguments, then notifies the inner callback;
 * property changes pass straight through.
 */
using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Events;
using Melviren.SceneGraphChart.Nodes;
using System;

namespace Melviren.SceneGraphChart
{
  internal class ModificationCallbackProxy : IModificationCallback
  {
    private readonly EventHandler _immediateNodeEvent;
    /// <summary>
    /// Set through the write-only property; each method copies it to a local once, so a
    /// reassignment to null cannot land between the check and the call.
    /// </summary>
    private IModificationCallback _callback;

    internal IModificationCallback ModificationCallback
    {
      set
      {
        _callback = value;
      }
    }

    private readonly EventArgsFactory _eventArgsFactory = new EventArgsFactory();

    internal ModificationCallbackProxy(EventHandler p_immediateNodeEventHandler)
    {
      this._immediateNodeEvent = p_immediateNodeEventHandler;
    }

    void IModificationCallback.PropertyChange(INode p_modelNode, String p_name, IBoostSharedPtr p_data)
    {
      IModificationCallback callback = _callback;
      if (null != callback)
      {
        callback.PropertyChange(p_modelNode, p_name, p_data);
      }
    }

    void IModificationCallback.NodeEvent(INode p_sender, INode p_eventArgs)
    {
      if (_immediateNodeEvent != null)
      {    //signal local (SWIG wrapped) observers
        Node sender = Nodes.NodeFactory.StaticCreate(p_sender);
        // If the factory returns any other argument type, the 'as' cast makes it null.
        NodeEventArgs eventArgs = _eventArgsFactory.Create(p_eventArgs) as NodeEventArgs;
        _immediateNodeEvent(sender, eventArgs);
      }
      IModificationCallback callback = _callback;
      if (null != callback)
      {    //signal internal (C++) observers
        callback.NodeEvent(p_sender, p_eventArgs);
      }
    }
  }
}
