/*
 * A static table maps each event name to one combined Action shared by all callers. StartListening
 * adds a listener to it, StopListening removes one, and TriggerEvent runs whatever remains in the
 * order the listeners were added.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Named events without arguments. A name nobody listens to does nothing.
/// </summary>
public static class EventManager
{
    private static Dictionary<string, Action> events = new Dictionary<string, Action>();

    public static void StartListening(string eventName, Action listener)
    {
        Action listeners;
        events.TryGetValue(eventName, out listeners);
        // A missing name leaves listeners null, and null plus a listener is just that listener.
        events[eventName] = listeners + listener;
    }

    public static void StopListening(string eventName, Action listener)
    {
        Action listeners;
        if (events.TryGetValue(eventName, out listeners))
        {
            events[eventName] = listeners - listener;
        }
    }

    public static void TriggerEvent(string eventName)
    {
        Action listeners;
        if (events.TryGetValue(eventName, out listeners) && listeners != null)
        {
            listeners();
        }
    }
}
