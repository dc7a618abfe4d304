/*
 * Forwards Windows locale changes to an observer that is held only weakly, so the handler does not
 * keep it alive. The constructor subscribes to the static UserPreferenceChanged event, and Dispose
 * removes that subscription once; until then the static event keeps this handler reachable.
 */
using System;
using System.Globalization;
using Melmedex.UI;
using Microsoft.Win32;

namespace Melviren.SceneGraphChart
{
    internal class UserPreferenceHandler : IDisposable
    {
        WeakReference _observer;
        bool _disposed = false;
        internal UserPreferenceHandler(IUserPreferenceObserver p_observer)
        {
            _observer = new WeakReference(p_observer);
            RegisterChanged();
        }

        void RegisterChanged()
        {
            UIManager.AssertIsUIThread("Cannot register locale delegate outside of the UI thread.");
            SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(SystemEvents_UserPreferencesChanged);
        }

        void SystemEvents_UserPreferencesChanged(object p_sender, UserPreferenceChangedEventArgs p_args)
        {
            if (p_args.Category == UserPreferenceCategory.Locale)
            {
                // Cached culture data is cleared before notifying, so the observer reads the new
                // locale settings.
                CultureInfo.CurrentCulture.ClearCachedData();
                var observer = _observer.Target;
                // If the observer has been collected, the event is ignored, but the subscription
                // stays until Dispose.
                if(observer != null)
                {
                    var obs = observer as IUserPreferenceObserver;
                    obs.LocaleChanged();
                }
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool p_disposing)
        {
            if (_disposed)
                return;

            // A fresh delegate removes the earlier one because delegates with the same target and
            // method compare equal.
            SystemEvents.UserPreferenceChanged -= new UserPreferenceChangedEventHandler(SystemEvents_UserPreferencesChanged);
            _disposed = true;
        }

        #endregion
    }
}
