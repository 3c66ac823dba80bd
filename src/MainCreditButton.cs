/*
 * Activates the assigned Credit object when the attached Button is clicked. The message-listener
 * overrides only call the base, so no messages are handled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainCreditButton : MessageListener
{
    public GameObject Credit;

    protected override void AwakeImpl()
    {
        base.AwakeImpl();

        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    protected override void AddMessageListener()
    {
        base.AddMessageListener();
    }

    protected override void OnMessage(MessageID msgID, object sender, object data)
    {
        base.OnMessage(msgID, sender, data);
    }

    private void OnClick()
    {
        Credit.SetActive(true);
    }
}
