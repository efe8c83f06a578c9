/*
 * Maps each event ID to one multicast delegate in a static table; Component extension methods add
 * or remove callbacks and invoke them all with the sender and a null payload.
 */
using System;
using System.Collections.Generic;
using EventManager;
using UnityEngine;

public enum EventID
{
    Started,
    UpdateCoin,
}

namespace EventManager
{
    public static class EventDispatcher
    {
        internal static readonly Dictionary<EventID, Action<Component, object>> listeners = new Dictionary<EventID, Action<Component, object>>();

        public static void ClearAllListener()
        {
            listeners.Clear();
        }
    }
}

public static class EventDispatcherExtension
{
    public static void RegisterListener(this Component listener, EventID eventID, Action<Component, object> callback)
    {
        // A missing ID yields null, and null + callback is the callback alone, so the first
        // registration creates the entry.
        EventDispatcher.listeners[eventID] = EventDispatcher.listeners.GetValueOrDefault(eventID) + callback;
    }

    public static void RemoveListener(this Component listener, EventID eventID, Action<Component, object> callback)
    {
        // Removing the last callback stores null under the ID rather than deleting the key;
        // PostEvent's ?. then skips it.
        EventDispatcher.listeners[eventID] = EventDispatcher.listeners.GetValueOrDefault(eventID) - callback;
    }

    public static void PostEvent(this Component sender, EventID eventID)
    {
        EventDispatcher.listeners.GetValueOrDefault(eventID)?.Invoke(sender, null);
    }
}
