/*
 * Broadcasts Call_GameStart when the attached Button is clicked.
 */
using UnityEngine.UI;
using UnityEngine;

public class StartButton : MonoBehaviour
{
    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        Singleton<MessageManager>.Instance.Send(MessageID.Call_GameStart, this, null);
    }
}
