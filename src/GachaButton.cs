using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Prize machine button: asks for the gold check that starts the machine.
/// </summary>
public class GachaButton : MonoBehaviour
{
    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        Singleton<MessageManager>.Instance.Send(MessageID.Call_GachaStartCheck, this, null);
    }
}
