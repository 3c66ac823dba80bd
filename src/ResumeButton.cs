/*
 * Broadcasts Call_Hide_PauseWindow when the attached Button is clicked.
 */
using UnityEngine.UI;
using UnityEngine;

public class ResumeButton : MonoBehaviour
{
    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        Singleton<MessageManager>.Instance.Send(MessageID.Call_Hide_PauseWindow, this, null);
    }
}
