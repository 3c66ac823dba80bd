/*
 * Broadcasts Call_Show_ScreenShotWindow when the attached Button is clicked.
 */
using UnityEngine.UI;
using UnityEngine;

public class ScreenshotButton : MonoBehaviour
{
    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        Singleton<MessageManager>.Instance.Send(MessageID.Call_Show_ScreenShotWindow, this, null);
    }
}
