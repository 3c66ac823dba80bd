/*
 * On click, requests an interstitial ad and then broadcasts Call_GameRestart.
 */
using UnityEngine.UI;
using UnityEngine;

public class RestartButton : MonoBehaviour
{
    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        ADManager.Instance.ShowInterstitialAd();
        Singleton<MessageManager>.Instance.Send(MessageID.Call_GameRestart, this, null);
    }
}
