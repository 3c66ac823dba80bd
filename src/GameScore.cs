/*
 * Shows the running score during play. Score events animate the number toward the new value. Game
 * start resets it and slides the panel down into view. Game over or a return to the main window
 * snaps it back to the hidden Y and hides the text.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class GameScore : MessageListener
{
    public TextMeshProUGUI Score;

    int _score = 0;

    Tween _scoreTween = null;

    protected override void AddMessageListener()
    {
        base.AddMessageListener();
        AddListener(MessageID.Event_Score);
        AddListener(MessageID.Call_GameStart);
        AddListener(MessageID.Call_GameOver);

        AddListener(MessageID.Call_Show_MainWindow);
    }

    protected override void OnMessage(MessageID msgID, object sender, object data)
    {
        base.OnMessage(msgID, sender, data);

        switch (msgID)
        {
            case MessageID.Event_Score:
                int score = (int)data;

                // Killing the previous tween first stops two tweens from writing _score at once.
                // Kill(false) stops it without jumping to its end value.
                if (null != _scoreTween)
                {
                    _scoreTween.Kill(false);
                }

                // Counts from the value shown now to the new score over 0.2 s. N0 adds group
                // separators, so 1234 shows as 1,234 in an English culture.
                _scoreTween = DOTween.To(() => _score, 
                                        (x) => { 
                                            _score = x;
                                            Score.SetText(_score.ToString("N0"));
                                        }, score, 0.2f);
                break;
            case MessageID.Call_GameStart:
                _score = 0;
                Score.gameObject.SetActive(true);
                Score.SetText("0");
                transform.DOLocalMoveY(-67, 0.3f);
                break;
            case MessageID.Call_Show_MainWindow:
            case MessageID.Call_GameOver:
                HidePos();
                Score.gameObject.SetActive(false);
                break;
        }
    }

    void Start()
    {
        HidePos();
    }

    void HidePos()
    {
        Vector3 pos = transform.localPosition;
        pos.y = 70;
        transform.localPosition = pos;
    }
}
