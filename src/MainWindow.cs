using UnityEngine;

/// <summary>
/// Main menu: shows on Call_Show_MainWindow and hides when a game starts, switching the background
/// music each time.
/// </summary>
public class MainWindow : MessageListener {
    protected override void AddMessageListener()
    {
        base.AddMessageListener();
        AddListener(MessageID.Call_Show_MainWindow);
        AddListener(MessageID.Call_GameStart);
    }

    protected override void OnMessage(MessageID msgID, object sender, object data)
    {
        base.OnMessage(msgID, sender, data);

        switch (msgID)
        {
            case MessageID.Call_Show_MainWindow:
                gameObject.SetActive(true);
                SendMsg(MessageID.Audio_PlayBGM, Audio.BGM_Main);
                break;

            case MessageID.Call_GameStart:
                gameObject.SetActive(false);

                // A combo of zero sent far off-screen at -1000 keeps a combo text from showing
                // when play begins.
                MessageData_EffectTextCombo _text = new MessageData_EffectTextCombo();
                _text.Combo = 0;
                _text.ComboScore = 0;
                _text.Poision = new Vector3(-1000, -1000, -1000);
                SendMsg(MessageID.Call_Effect_ComboText, _text);
                SendMsg(MessageID.Audio_PlayBGM, Audio.BGM_Play01);
                break;
        }
    }
    /// <summary>
    /// Plays the menu music at launch, since the window is visible before any message arrives.
    /// </summary>
    void Start ()
    {
        SendMsg(MessageID.Audio_PlayBGM, Audio.BGM_Main);
    }
}
