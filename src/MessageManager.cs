using System.Collections.Generic;

/// <summary>
/// The message bus. Send calls every listener registered for the id at once, in registration
/// order. Listeners may register, unregister or send while a send runs.
/// </summary>
public class MessageManager
{
    public delegate void Listener(MessageID msgID, object sender, object data);

    private Dictionary<MessageID, List<Listener>> _listeners = new Dictionary<MessageID, List<Listener>>();

    public void AddListener(MessageID msgID, Listener listener)
    {
        List<Listener> list;
        if (false == _listeners.TryGetValue(msgID, out list))
        {
            list = new List<Listener>();
            _listeners.Add(msgID, list);
        }
        list.Add(listener);
    }

    /// <summary>
    /// Drops every listener that owner registered.
    /// </summary>
    public void RemoveListener(object owner)
    {
        foreach (List<Listener> list in _listeners.Values)
        {
            list.RemoveAll(x => x.Target == owner);
        }
    }

    public void Send(MessageID msgID, object sender, object data)
    {
        List<Listener> list;
        if (false == _listeners.TryGetValue(msgID, out list))
        {
            return;
        }

        // A copy, so listeners added during this send wait for the next one; a listener removed
        // during this send is skipped.
        foreach (Listener listener in list.ToArray())
        {
            if (list.Contains(listener))
            {
                listener(msgID, sender, data);
            }
        }
    }
}
