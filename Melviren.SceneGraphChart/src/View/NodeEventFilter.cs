/*
 * Accepts any event whose name equals the node event name, without checking its type.
 */
using Melviren.SceneGraphChart.Events;
using Melviren.SceneGraphChart;
using Melmedex.Core.Events;

namespace Melviren.SceneGraphChart.View
{
  public class NodeEventFilter : IEventFilter
  {
    public bool IsMatch(IEvent eventInfo)
    {
      return eventInfo.Name == NodeEvent.EventName;
    }
  }
}
