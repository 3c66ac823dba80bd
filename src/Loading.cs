/*
 * Turns a loading window on and off in answer to the show and hide loading messages. Start
 * switches the window off, whatever its state in the scene. Update is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loading : MessageListener
{
    public GameObject LoadingWindow;

    protected override void AddMessageListener()
    {
        base.AddMessageListener();
        AddListener(MessageID.Call_Show_Loading);
        AddListener(MessageID.Call_Hide_Loading);
    }

    protected override void OnMessage(MessageID msgID, object sender, object data)
    {
        base.OnMessage(msgID, sender, data);

        switch(msgID)
        {
            case MessageID.Call_Show_Loading:
                LoadingWindow.SetActive(true);
                break;
            case MessageID.Call_Hide_Loading:
                LoadingWindow.SetActive(false);
                break;
        }
    }

    void Start()
    {
        LoadingWindow.SetActive(false);
    }

    void Update()
    {

    }
}
