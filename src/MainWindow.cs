/*
 * Main menu window that hides itself when a game starts and reappears on Call_Show_MainWindow,
 * switching the background music each way. Start plays the main theme once at launch.
 */
using UnityEngine;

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

                // Each game start sends the combo text effect a combo of 0 and a score of 0 at
                // (-1000, -1000, -1000). This replaces whatever it held from the previous game.
                MessageData_EffectTextCombo comboData = new MessageData_EffectTextCombo();
                comboData.Combo = 0;
                comboData.ComboScore = 0;
                comboData.Position = new Vector3(-1000, -1000, -1000);
                SendMsg(MessageID.Call_Effect_ComboText, comboData);
                SendMsg(MessageID.Audio_PlayBGM, Audio.BGM_Play01);
                break;
        }
    }
    void Start ()
    {
        SendMsg(MessageID.Audio_PlayBGM, Audio.BGM_Main);
    }
}
