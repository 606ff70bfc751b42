using System;
using System.Collections.Generic;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Dispatches raised events to the listeners of the event's own type. Listeners of a base
    /// type do not hear subclasses, and a raised subclass reaches its listeners whatever the type
    /// of the variable it was raised from.
    /// </summary>
    public class EventManager
    {
        public delegate void EventDelegate<T>(T e) where T : Event;

        private static EventManager instance;

        /// <summary>
        /// Listeners by event type; each keeps the delegate given (to find it again) and a call
        /// taking the base Event.
        /// </summary>
        private readonly Dictionary<Type, List<KeyValuePair<Delegate, Action<Event>>>> listeners =
            new Dictionary<Type, List<KeyValuePair<Delegate, Action<Event>>>>();

        /// <summary>
        /// Created on first use, so plain classes and finalizers can reach it at any time.
        /// </summary>
        public static EventManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new EventManager();
                }

                return instance;
            }
        }

        /// <summary>
        /// Adds a listener of events of type T; adding the same one again does nothing.
        /// </summary>
        public void AddListener<T>(EventDelegate<T> listener) where T : Event
        {
            List<KeyValuePair<Delegate, Action<Event>>> list;
            if (!listeners.TryGetValue(typeof(T), out list))
            {
                list = new List<KeyValuePair<Delegate, Action<Event>>>();
                listeners[typeof(T)] = list;
            }

            if (list.FindIndex(pair => pair.Key.Equals(listener)) < 0)
            {
                list.Add(new KeyValuePair<Delegate, Action<Event>>(listener, e => listener((T)e)));
            }
        }

        /// <summary>
        /// Removes a listener; one that was never added is ignored.
        /// </summary>
        public void RemoveListener<T>(EventDelegate<T> listener) where T : Event
        {
            List<KeyValuePair<Delegate, Action<Event>>> list;
            if (listeners.TryGetValue(typeof(T), out list))
            {
                list.RemoveAll(pair => pair.Key.Equals(listener));
            }
        }

        /// <summary>
        /// Calls the listeners at once, in the order they were added. Listeners added or removed
        /// meanwhile take effect from the next Raise; a listener may raise events itself.
        /// </summary>
        public void Raise(Event e)
        {
            List<KeyValuePair<Delegate, Action<Event>>> list;
            if (listeners.TryGetValue(e.GetType(), out list))
            {
                foreach (var pair in list.ToArray())
                {
                    pair.Value(e);
                }
            }
        }
    }
}
