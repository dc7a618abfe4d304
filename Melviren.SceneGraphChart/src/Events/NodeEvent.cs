/*
 * Wraps a sender and its event arguments in a published event on the SceneGraph topic, tagged with
 * a device identifier, so observers of that topic can receive node notifications.
 */
using Melmedex.Core.Events;
using Melmedex.Utilities.Sdk;
using System;
using Melviren.SceneGraphChart.Events;

namespace Melviren.SceneGraphChart.Events
{
  [Published(SupportLevel.Published)]
  public class NodeEvent : StandardEvent
  {
    public const string TopicName = "SceneGraph";

    public const string EventName = "NodeEvent";

    private readonly object _sender;
    private readonly EventArgs _eventArgs;

    /// <summary>
    /// Only code in this assembly can raise these events, and the sender and arguments are stored
    /// as given.
    /// </summary>
    internal NodeEvent(object p_sender, EventArgs p_eventArgs, string p_deviceIdentifier)
      : base(EventName, TopicName, p_deviceIdentifier)
    {
      this._sender = p_sender;
      this._eventArgs = p_eventArgs;
    }

    public object Sender
    {
      get
      {
        return this._sender;
      }
    }

    public EventArgs EventArgs
    {
      get
      {
        return this._eventArgs;
      }
    }
  }
}
