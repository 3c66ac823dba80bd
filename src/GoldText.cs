/*
 * Displays the gold total. Each Event_Update_Gold message carries the amount as a boxed int, which
 * becomes the label text with a "Gold:" prefix, so 250 shows as "Gold:250".
 */
using TMPro;
using UnityEngine;

public class GoldText : MessageListener
{
    public TextMeshProUGUI _goldText;

    protected override void AwakeImpl()
    {
        base.AwakeImpl();
    }

    protected override void AddMessageListener()
    {
        base.AddMessageListener();

        AddListener(MessageID.Event_Update_Gold);
    }

    protected override void OnMessage(MessageID msgID, object sender, object data)
    {
        base.OnMessage(msgID, sender, data);

        switch(msgID)
        {
            case MessageID.Event_Update_Gold:
                _goldText.text = "Gold:" + ((int)data).ToString();
                break;
        }
    }
}
