using UnityEngine;

/// <summary>
/// Base of the scripts that talk over the MessageManager bus. Awake runs AwakeImpl, then
/// AddMessageListener; OnDestroy unregisters.
/// </summary>
public class MessageListener : MonoBehaviour
{
    private void Awake()
    {
        AwakeImpl();
        AddMessageListener();
    }

    protected virtual void AwakeImpl()
    {
    }

    protected virtual void AddMessageListener()
    {
    }

    protected virtual void OnMessage(MessageID msgID, object sender, object data)
    {
    }

    protected void AddListener(MessageID msgID)
    {
        Singleton<MessageManager>.Instance.AddListener(msgID, OnMessage);
    }

    protected void SendMsg(MessageID msgID, object data)
    {
        Singleton<MessageManager>.Instance.Send(msgID, this, data);
    }

    private void OnDestroy()
    {
        Singleton<MessageManager>.Instance.RemoveListener(this);
    }
}
