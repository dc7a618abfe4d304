using System;
using Melmedex.Core.Events;
using Melmedex.Core.DataSpecs;
using Melmedex.Units.DataModel;
using Melmedex.Core.DataModel;

namespace Melviren.SceneGraphChart
{
    internal class UnitSystemObserver : IEventObserver, IEventFilter
    {
        /// <summary>
        /// Subscribes at once and pushes an initial converter, so the renderer has units before any
        /// event arrives.
        /// </summary>
        public UnitSystemObserver(Renderer p_renderer, bool p_inProjectUnits) 
        {
            _renderer = p_renderer;
            _inProjectUnits = p_inProjectUnits;

            EventManager.FrameworkInstance.Subscribe(this, this);
            SetUnitSystem((p_inProjectUnits == true) ? EVENT_PROJECT_SETTING : EVENT_MODEL_SETTING);
        }

        /// <summary>
        /// Returns true if the event is one we are interested in looking at, false otherwise.
        /// </summary>
        /// <param name="eventInformation">The event in question.</param>
        /// <returns>True if we should process the event, false otherwise.</returns>
        public bool IsMatch(IEvent eventInformation)
        {
            // The only StandardEvents monitored are changes of the unit system.
            if (eventInformation is StandardEvent)
            {
                // Any other StandardEvent topic is ignored and falls through to the data event
                // check.
                if (eventInformation.Topic == "UnitsDisplaySettingsChanged" ||
                    eventInformation.Topic == "ProjectUnitSystemChanged")
                    return true;
            }

            // find out if we match the standard data events
            StandardDataEvent stdDataEvent = eventInformation as StandardDataEvent;
            if (stdDataEvent != null)
            {
                // Get all the data entities.
                IDataReferenceSet dataReferences = stdDataEvent.GetDataEntities();
                if (dataReferences == null)
                    return false;

                // Go through them, and see if any of them are of the type we are looking for.
                foreach (DataReference reference in dataReferences)
                {
                    // One unit system entity among the references is enough to match.
                    if (reference.Type == UnitSystemEntityTypeString)
                        return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Receives the event that was sent out.
        /// </summary>
        /// <param name="eventInfo">The event received.</param>
        public void Receive(IEvent eventInfo)
        {
            // Topic events carry the chosen display mode in their name; other names leave the mode
            // unchanged but still rebuild the converter.
            if(eventInfo is StandardEvent)
            {
                SetUnitSystem(eventInfo.Name);
                return;
            }

            if(eventInfo is StandardDataEvent)
            {
                // A change to the unit system data keeps the current mode and only rebuilds the
                // converter so it picks up the new data.
                _renderer.UnitsConverter = new FrameworkUnits(_inProjectUnits);
            }
        }

        /// <summary>
        /// Unknown settings keep the previous mode, yet the converter is always replaced.
        /// </summary>
        private void SetUnitSystem(string p_setting)
        {
            if (p_setting == EVENT_PROJECT_SETTING)
            {
                _inProjectUnits = true;
            }
            else if (p_setting == EVENT_MODEL_SETTING)
            {
                _inProjectUnits = false;
            }
            _renderer.UnitsConverter = new FrameworkUnits(_inProjectUnits);
        }        

        const string EVENT_PROJECT_SETTING = "DisplayValuesInProjectUnits";
        const string EVENT_MODEL_SETTING = "DisplayValuesAsDefined";

        static readonly string UnitSystemEntityTypeString = TypeSpecAttribute.GetTypeString(typeof(UnitSystemEntity));

        Renderer _renderer;
        bool _inProjectUnits;

    }
}
