/*
 * Matches events by name alone, accepting any event carrying the modification event name whatever
 * its type.
 */
using Melviren.SceneGraphChart.Events;
using Melviren.SceneGraphChart;
using Melmedex.Core.Events;

namespace Melviren.SceneGraphChart.View
{
  public class ModificationEventFilter : IEventFilter
  {
    public bool IsMatch(IEvent eventInfo)
    {
      return eventInfo.Name == Melviren.SceneGraphChart.ModificationEvent.EventName;
    }
  }
}
