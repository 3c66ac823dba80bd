/*
 * Sends Audio_PlayFX with the UI hit sound whenever the attached Button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButtonFX : MonoBehaviour {

	void Awake ()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }
	
    void OnClick()
    {
        Singleton<MessageManager>.Instance.Send(MessageID.Audio_PlayFX, this, Audio.FX_UIHit);
    }
}
