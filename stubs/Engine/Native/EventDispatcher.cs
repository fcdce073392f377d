// Stands in for the event base of the iOS/Android native plug-in: CEvent and the dispatcher that its
// dialogs, store and games-services managers derive from (components on their own objects, as there).
// The plug-in's listener type, DataEventHandlerFunction(CEvent), is declared in the game's tree
// (src/ADMob.cs), which this assembly cannot see; a listener here is an Action<CEvent>, and the method
// groups that callers pass fit it. A listener is kept once; removing it takes an equal delegate.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CEvent
{
    public object data;
    public object dispatcher;

    public CEvent(object data, object dispatcher)
    {
        this.data = data;
        this.dispatcher = dispatcher;
    }
}

public class EventDispatcher : MonoBehaviour
{
    private readonly Dictionary<string, List<Action<CEvent>>> _listeners = new Dictionary<string, List<Action<CEvent>>>();
    private readonly List<Action> _answers = new List<Action>();

    public void addEventListener(string eventName, Action<CEvent> handler)
    {
        List<Action<CEvent>> list;
        if (!_listeners.TryGetValue(eventName, out list))
        {
            list = new List<Action<CEvent>>();
            _listeners[eventName] = list;
        }
        if (!list.Contains(handler))
        {
            list.Add(handler);
        }
    }

    public void removeEventListener(string eventName, Action<CEvent> handler)
    {
        List<Action<CEvent>> list;
        if (_listeners.TryGetValue(eventName, out list))
        {
            list.Remove(handler);
        }
    }

    internal void dispatch(string eventName, object data)
    {
        List<Action<CEvent>> list;
        if (_listeners.TryGetValue(eventName, out list))
        {
            foreach (Action<CEvent> handler in list.ToArray())
            {
                handler(new CEvent(data, this));
            }
        }
    }

    // What the device answers comes back at the next frame, as the plug-in's native callbacks did.
    internal void AnswerNextFrame(Action answer)
    {
        _answers.Add(answer);
    }

    private void Update()
    {
        Action[] answers = _answers.ToArray();
        _answers.Clear();
        foreach (Action answer in answers)
        {
            answer();
        }
    }

    // The plug-in's managers: one object each, made on first use.
    internal static T Single<T>(ref T instance) where T : EventDispatcher
    {
        if (instance == null)
        {
            instance = new GameObject(typeof(T).Name).AddComponent<T>();
        }
        return instance;
    }
}
