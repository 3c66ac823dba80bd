/*
 * Hides this button's parent object when the attached Button is clicked. The message-listener
 * overrides only call the base, so the button handles no messages of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditCloseButton : MessageListener {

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
        transform.parent.gameObject.SetActive(false);
    }
}
