/*
 * Keeps a process-wide registry of event handlers keyed by an object's hash code and the runtime
 * type of the event arguments, and dispatches received node events to them. Registration, removal
 * and dispatch share one lock, and handlers run after the lock is released. A lifetime event
 * listing deleted node ids is split into one deletion notice per id, after which every handler for
 * that id is dropped.
 */
using Melmedex.Core.Events;
using Melviren.SceneGraphChart.Events;
using System;
using System.Collections.Generic;
using Melviren.SceneGraphChart.Nodes;

namespace Melviren.SceneGraphChart
{
  internal class NodeEventObserver : IEventObserver
  {
    /// <summary>
    /// The outer key is the node object's hash code and the inner key the argument type, with one
    /// multicast delegate per pair, so a second registration for the same pair is combined into the
    /// first.
    /// </summary>
    protected static Dictionary<int, Dictionary<Type, EventHandler>> _handlers = new Dictionary<int, Dictionary<Type, EventHandler>>();
    private static object _syncObject = new object();

    internal static void RegisterHandler(Object p_forNode, Type p_eventType, EventHandler p_callback)
    {
      lock (_syncObject)
      {
        int nodeId = p_forNode.GetHashCode();
        if (!_handlers.ContainsKey(nodeId))
        {
          _handlers.Add(nodeId, new Dictionary<Type, EventHandler>());
        }
        if (!_handlers[nodeId].ContainsKey(p_eventType))
        {
          _handlers[nodeId].Add(p_eventType, p_callback);
        }
        else
        {
          _handlers[nodeId][p_eventType] += p_callback;
        }
      }
    }

    internal static void UnregisterHandler(Object p_forNode, Type p_eventType, EventHandler p_callback)
    {
      lock (_syncObject)
      {
        int nodeId = p_forNode.GetHashCode();
        if (!_handlers.ContainsKey(nodeId))
        {
          return; //no handler registered matching these criteria
        }
        if (_handlers[nodeId].ContainsKey(p_eventType))
        {
          // Removing the last delegate leaves a null entry, which the next dispatch for that pair
          // deletes, along with the node entry if it is then empty.
          _handlers[nodeId][p_eventType] -= p_callback;
        }
      }
    }

    internal static void SignalCallback(object p_sender, EventArgs p_eventArgs)
    {
      EventHandler callback = null;
      Type eventType;
      int nodeId;
      lock (_syncObject)
      {
        eventType = p_eventArgs.GetType();
        // The lookup uses only the hash code, so a handler fires for any sender whose hash code
        // equals that of the object it was registered for.
        nodeId = p_sender.GetHashCode();
        if (!_handlers.ContainsKey(nodeId))
        {
          return; //no handler registered matching these criteria
        }
        if (!_handlers[nodeId].ContainsKey(eventType))
        {
          return;
        }
        callback = _handlers[nodeId][eventType];
        if (callback == null)
        {
          _handlers[nodeId].Remove(eventType);
          if (_handlers[nodeId].Count == 0)
          {
            _handlers.Remove(nodeId);
          }
          return;
        }
      }
      //invoke outside lock to avoid deadlocks
      if (null != callback)
      {
        callback(p_sender, p_eventArgs);
      }
    }

    internal static void DetachNodeCallbacks(int p_nodeId)
    {
      lock (_syncObject)
      {
        if (!_handlers.ContainsKey(p_nodeId))
        {
          return;
        }
        _handlers.Remove(p_nodeId);
      }
    }

    public void Receive(Melmedex.Core.Events.IEvent eventInfo)
    {
      if (eventInfo.Name == NodeEvent.EventName && eventInfo is NodeEvent)
      {
        IEvent eventPtr = eventInfo;
        NodeEvent nodeEvent = eventPtr as NodeEvent;
        if (nodeEvent.EventArgs is NodeLifetimeEventArgs)
        {
          //decode event and signal sub-events
          NodeLifetimeEventArgs lifetimeEvent = nodeEvent.EventArgs as NodeLifetimeEventArgs;
          foreach (int deletedId in lifetimeEvent.Deleted)
          {
            NodeDeletedArgs deletedArgs = new NodeDeletedArgs(deletedId);
            // The notice is signalled before the detach, so the id's handlers still exist when it
            // is dispatched.
            SignalCallback(new DeletedNodeInfo(deletedId), deletedArgs);
            DetachNodeCallbacks(deletedId);
          }
        }
        else
        {
          SignalCallback(nodeEvent.Sender, nodeEvent.EventArgs);
        }
      }
    }

    public NodeEventObserver()
      : base()
    {
    }
  }
}
