/*
 * A single mute flag drives the button sprite and the mute messages for both sound effects and
 * background music. The flag is saved through SaveManager as 1 or 0, so it carries over between
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMuteButton : MessageListener {
    public Sprite OnSprite;
    public Sprite OffSprite;
    Image _buttonImage;
    bool _mute = false;

    protected override void AwakeImpl()
    {
        base.AwakeImpl();

        _buttonImage = GetComponent<Image>();

        GetComponent<Button>().onClick.AddListener(OnClick);

        // A saved 1 means muted. Any other value starts unmuted, including the default 0 used when
        // nothing is saved.
        _mute = 1 == SaveManager.GetInt(SaveManager.SaveType.AudioMute, 0);

        UpdateButton();
    }

    protected override void AddMessageListener()
    {
        base.AddMessageListener();
    }

    protected override void OnMessage(MessageID msgID, object sender, object data)
    {
        base.OnMessage(msgID, sender, data);
    }

    void OnClick()
    {
        _mute = !_mute;
        UpdateButton();
        // Both messages carry the same flag, so effects and music always switch together.
        SendMsg(MessageID.Audio_MuteFX, _mute);
        SendMsg(MessageID.Audio_MuteBGM, _mute);

        SaveManager.Set(SaveManager.SaveType.AudioMute, _mute ? 1 : 0);
    }

    void UpdateButton()
    {
        if(_mute)
        {
            _buttonImage.sprite = OffSprite;
        }
        else
        {
            _buttonImage.sprite = OnSprite;
        }
    }
}
