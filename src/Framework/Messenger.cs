/*
 * Keeps one list of delegates per event name. AddListener appends to it, and RemoveListener takes
 * out one matching entry. Broadcast walks a copy of the list, calls each delegate that converts to
 * the Action type of its argument types, and skips the rest.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Named messages with 0 to 3 typed arguments. A broadcast calls the listeners added under that
/// name with the same argument types, in the order they were added; removing a handler that is not
/// there does nothing.
/// </summary>
public static class Messenger
{
    /// <summary>
    /// An entry is made on the first add under a name and stays, empty, after its last handler is
    /// removed.
    /// </summary>
    private static readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

    private static void Add(string eventType, Delegate handler)
    {
        List<Delegate> list;
        if (!listeners.TryGetValue(eventType, out list))
        {
            list = new List<Delegate>();
            listeners[eventType] = list;
        }
        list.Add(handler);
    }

    private static void Remove(string eventType, Delegate handler)
    {
        List<Delegate> list;
        if (listeners.TryGetValue(eventType, out list))
        {
            // Only the last-added copy goes: after adding A, B, A, removing A leaves A, B.
            int index = list.LastIndexOf(handler);
            if (index >= 0)
            {
                list.RemoveAt(index);
            }
        }
    }

    private static Delegate[] Get(string eventType)
    {
        List<Delegate> list;
        if (listeners.TryGetValue(eventType, out list))
        {
            // The copy means handlers that add or remove listeners while a broadcast runs change
            // only later broadcasts.
            return list.ToArray();
        }
        // An unknown name yields nothing to call, so broadcasting it does nothing.
        return new Delegate[0];
    }

    public static void AddListener(string eventType, Action handler) { Add(eventType, handler); }

    public static void AddListener<T>(string eventType, Action<T> handler) { Add(eventType, handler); }

    public static void AddListener<T, U>(string eventType, Action<T, U> handler) { Add(eventType, handler); }

    public static void RemoveListener(string eventType, Action handler) { Remove(eventType, handler); }

    public static void RemoveListener<T>(string eventType, Action<T> handler) { Remove(eventType, handler); }

    public static void RemoveListener<T, U>(string eventType, Action<T, U> handler) { Remove(eventType, handler); }

    public static void Broadcast(string eventType)
    {
        foreach (Delegate d in Get(eventType))
        {
            Action handler = d as Action;
            if (handler != null)
            {
                handler();
            }
        }
    }

    public static void Broadcast<T>(string eventType, T arg1)
    {
        foreach (Delegate d in Get(eventType))
        {
            // A handler added under the same name with other argument types fails this cast and is
            // passed over without error.
            Action<T> handler = d as Action<T>;
            if (handler != null)
            {
                handler(arg1);
            }
        }
    }

    public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
    {
        foreach (Delegate d in Get(eventType))
        {
            Action<T, U> handler = d as Action<T, U>;
            if (handler != null)
            {
                handler(arg1, arg2);
            }
        }
    }

    public static void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3)
    {
        foreach (Delegate d in Get(eventType))
        {
            // The same filter holds for three arguments: Broadcast<int, int, int> reaches only
            // handlers that convert to Action<int, int, int>.
            Action<T, U, V> handler = d as Action<T, U, V>;
            if (handler != null)
            {
                handler(arg1, arg2, arg3);
            }
        }
    }
}
