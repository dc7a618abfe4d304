/*
 * Published SceneGraph event reporting a change to a named property of a node, carrying the node,
 * the property name and the modification data, and tagged with a device identifier.
 */
using Melmedex.Core.Events;
using Melmedex.Utilities.Sdk;

namespace Melviren.SceneGraphChart
{
  [Published(SupportLevel.Published)]
  public class ModificationEvent : StandardEvent
  {
    public const string TopicName = "SceneGraph";

    public const string EventName = "ModificationEvent";

    public delegate object GetPropertyValue();

    private readonly Nodes.Node _node;
    private readonly string _name;
    private readonly ModificationData _data;

    internal ModificationEvent(Nodes.Node p_node, string p_name, ModificationData p_data, string deviceIdentifier)
      : base(EventName, TopicName, deviceIdentifier)
    {
      this._node = p_node;
      this._name = p_name;
      this._data = p_data;
    }

    public Nodes.Node Node
    {
      get
      {
        return this._node;
      }
    }

    public Properties.PropertyName PropertyName
    {
      get
      {
        // Builds a new PropertyName from the stored string on every read, so two reads give
        // separate instances.
        return new Properties.PropertyName(this._name);
      }
    }

    public ModificationData Data
    {
      get
      {
        return this._data;
      }
    }

  }
}
