/*
 * Pause button that slides down to local Y -63 over 0.3 s when a game starts. It snaps back to Y
 * 70 on game over or on a return to the main window. Clicks broadcast Call_Show_PauseWindow.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class PauseButton : MessageListener
{
    protected override void AwakeImpl()
    {
        base.AwakeImpl();
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    protected override void AddMessageListener()
    {
        base.AddMessageListener();
        AddListener(MessageID.Call_GameStart);
        AddListener(MessageID.Call_GameOver);
        AddListener(MessageID.Call_Show_MainWindow);
    }

    protected override void OnMessage(MessageID msgID, object sender, object data)
    {
        base.OnMessage(msgID, sender, data);

        switch (msgID)
        {
            case MessageID.Call_GameStart:
                transform.DOLocalMoveY(-63, 0.3f);
                break;
            case MessageID.Call_Show_MainWindow:
            case MessageID.Call_GameOver:
                HidePos();
                break;
        }
    }

    void Start()
    {
        HidePos();
    }

    /// <summary>
    /// Sets local Y to 70 at once, with no tween, and keeps X and Z. Start calls it, so the button
    /// begins in its hidden spot.
    /// </summary>
    void HidePos()
    {
        Vector3 pos = transform.localPosition;
        pos.y = 70;
        transform.localPosition = pos;
    }

    void OnClick()
    {
        Singleton<MessageManager>.Instance.Send(MessageID.Call_Show_PauseWindow, this, null);
    }
}
