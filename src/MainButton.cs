/*
 * On click, requests an interstitial ad and then broadcasts Call_Show_MainWindow to return the UI
 * to the main window.
 */
using UnityEngine.UI;
using UnityEngine;

public class MainButton : MonoBehaviour
{
    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        ADManager.Instance.ShowInterstitialAd();
        Singleton<MessageManager>.Instance.Send(MessageID.Call_Show_MainWindow, this, null);
    }
}
