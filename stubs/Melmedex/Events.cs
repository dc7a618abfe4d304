// Stand-in for the Melmedex host application: the event bus, event types, messages and locale text.
using System;
using System.Collections.Generic;
using System.Linq;
using Melmedex.Core.DataModel;
using Melmedex.Core.Messaging;

namespace Melmedex.Core.Events
{
    public interface IEvent
    {
        string Name { get; }
        string Topic { get; }
    }

    public interface IEventObserver
    {
        void Receive(IEvent eventInfo);
    }

    public interface IEventFilter
    {
        bool IsMatch(IEvent eventInfo);
    }

    /// <summary>Publish hands an event to every subscribed observer whose filter matches it.</summary>
    public class EventManager
    {
        public static EventManager FrameworkInstance { get; } = new EventManager();

        private readonly List<KeyValuePair<IEventObserver, IEventFilter>> _subscriptions = new List<KeyValuePair<IEventObserver, IEventFilter>>();

        public void Subscribe(IEventObserver observer, IEventFilter filter)
        {
            lock (_subscriptions)
                _subscriptions.Add(new KeyValuePair<IEventObserver, IEventFilter>(observer, filter));
        }

        public void Unsubscribe(IEventObserver observer)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => s.Key == observer);
        }

        public bool IsObserverSubscribed(IEventObserver observer)
        {
            lock (_subscriptions)
                return _subscriptions.Any(s => s.Key == observer);
        }

        public void Publish(IEvent eventInfo)
        {
            List<KeyValuePair<IEventObserver, IEventFilter>> subscriptions;
            lock (_subscriptions)
                subscriptions = _subscriptions.ToList();
            foreach (var s in subscriptions)
                if (s.Value == null || s.Value.IsMatch(eventInfo))
                    s.Key.Receive(eventInfo);
        }

        public void PublishAndWait(IEvent eventInfo)
        {
            Publish(eventInfo);
        }

        public void Receive(IEvent eventInfo)
        {
            Publish(eventInfo);
        }
    }

    public class StandardEvent : IEvent
    {
        public StandardEvent(string name, string topic, string source)
        {
            Name = name; Topic = topic; Source = source;
        }

        public string Name { get; private set; }
        public string Topic { get; private set; }
        public string Source { get; private set; }
    }

    /// <summary>An event about data entities.</summary>
    public class StandardDataEvent : IEvent
    {
        private readonly IDataReferenceSet _entities;

        public StandardDataEvent(string name, string topic, IDataReferenceSet entities)
        {
            Name = name; Topic = topic; _entities = entities;
        }

        public string Name { get; private set; }
        public string Topic { get; private set; }
        public IDataReferenceSet GetDataEntities() { return _entities; }
    }

    public class StandardExceptionEvent : StandardEvent
    {
        public StandardExceptionEvent(MessageType type, Exception exception, string message)
            : base(type.ToString(), "Exception", null)
        {
            Type = type; Exception = exception; Message = message;
        }

        public MessageType Type { get; private set; }
        public Exception Exception { get; private set; }
        public string Message { get; private set; }
    }

    public class StandardMessageEvent : StandardEvent
    {
        public StandardMessageEvent(MessageType type, string title, string source, string message, object data, string details, object context, MessageType severity)
            : base(title, "Message", source)
        {
            Type = type; Message = message;
        }

        public MessageType Type { get; private set; }
        public string Message { get; private set; }
    }
}

namespace Melmedex.Core.Messaging
{
    public enum MessageType
    {
        Information,
        Warning,
        Error,
        FatalError
    }
}

namespace Melmedex.Core.DataModel
{
    public class DataReference
    {
        public DataReference(string type)
        {
            Type = type;
        }

        public string Type { get; private set; }
    }

    public interface IDataReferenceSet : IEnumerable<DataReference>
    {
    }

    public class DataReferenceSet : List<DataReference>, IDataReferenceSet
    {
    }
}

namespace Melmedex.Units.DataModel
{
    /// <summary>The host's unit system data entity.</summary>
    public class UnitSystemEntity
    {
    }
}

namespace Melmedex.Core
{
    public static class Locale
    {
        public static class TranslationFile
        {
            private static readonly List<string> _loaded = new List<string>();

            public static IList<string> Loaded { get { return _loaded; } }

            public static void LoadTranslation(string name)
            {
                _loaded.Add(name);
            }
        }

        public static class Message
        {
            /// <summary>No translations are installed, so the text itself is returned.</summary>
            public static string Format(string text)
            {
                return text;
            }
        }
    }
}

namespace Melmedex.Core.Addins
{
    public abstract class AddinBase
    {
        public virtual void Load(AddinLoadContext context) { }
        public virtual void Unload(AddinUnloadContext context) { }
    }

    public class AddinLoadContext
    {
        public AddinLoadContext(IEnumerable<KeyValuePair<string, string>> settings)
        {
            ConfigurationSettings = settings.ToList();
        }

        public Melmedex.UI.CommandManager CommandManager { get; } = new Melmedex.UI.CommandManager();
        public IList<KeyValuePair<string, string>> ConfigurationSettings { get; private set; }
    }

    public class AddinUnloadContext
    {
        public Melmedex.UI.CommandManager CommandManager { get; } = new Melmedex.UI.CommandManager();
    }
}
