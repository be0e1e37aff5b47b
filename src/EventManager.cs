/*
 * Provides a static event hub keyed by EventType: each type's listeners are combined into one
 * multicast delegate, and Broadcast invokes it with an optional payload.
 */
using System;
using System.Collections.Generic;

public class EventManager
{
    private static Dictionary<EventType, Action<System.Object>> m_EventDict = new Dictionary<EventType, Action<object>>();

    public static void AddListener(EventType eventType, Action<System.Object> callback)
    {
        if (!m_EventDict.ContainsKey(eventType))
            m_EventDict.Add(eventType, null);
        // Adding the same callback twice makes it run twice on each broadcast.
        m_EventDict[eventType] += callback;
    }

    public static void RemoveListener(EventType eventType, Action<System.Object> callback)
    {
        if (!m_EventDict.ContainsKey(eventType))
            return;
        if (m_EventDict[eventType] == null)
            return;
        m_EventDict[eventType] -= callback;
    }

    public static void Broadcast(EventType eventType, System.Object data = null)
    {
        if (!m_EventDict.ContainsKey(eventType))
        {
            return;
        }

        Action<object> action = m_EventDict[eventType];

        // A type whose listeners were all removed keeps its key with a null delegate, which is why
        // this check is needed.
        if (action != null)
            action(data);
    }
}
