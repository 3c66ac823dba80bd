/*
 * Opens the achievement screen through the GameServiceManager singleton when the attached Button
 * is clicked. The listener overrides only forward to the base and register no messages.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainAchievementButton : MessageListener {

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
        Singleton<GameServiceManager>.Instance.ShowAchievementUI();
    }
}
