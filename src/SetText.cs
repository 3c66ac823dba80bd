/*
 * Fills the attached TextMeshProUGUI label with the TextManager string for the chosen key. It does
 * this once at wake-up and again on every Event_Changed_Text message.
 */
using TMPro;
using UnityEngine;

public class SetText : MessageListener
{
    public TextManager.Text Text;

    protected override void AwakeImpl()
    {
        base.AwakeImpl();
        UpdateText();
    }

    protected override void AddMessageListener()
    {
        base.AddMessageListener();
        AddListener(MessageID.Event_Changed_Text);
    }

    protected override void OnMessage(MessageID msgID, object sender, object data)
    {
        base.OnMessage(msgID, sender, data);

        switch(msgID)
        {
            case MessageID.Event_Changed_Text:
                UpdateText();
                break;
        }
    }

    void UpdateText()
    {
        TextMeshProUGUI text = GetComponent<TextMeshProUGUI>();
        // Objects without a TextMeshProUGUI are skipped without an error.
        if(null != text)
        {
            text.text = TextManager.Instance.GetText(Text);
        }
    }
}
