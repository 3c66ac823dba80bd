/*
 * Screenshot preview window. Opening it stops the time manager, shows loading and requests a
 * screenshot. The response becomes a sprite fitted inside the frame size read at Start. Hiding the
 * window, or a return to the main window, resumes time, hides the window and image, and clears
 * loading.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScreenShotWindow : MessageListener {

    public GameObject Window;
    public Image ScreenImage;

    Vector2 _frameSize;

    protected override void AddMessageListener()
    {
        base.AddMessageListener();
        AddListener(MessageID.Call_Show_ScreenShotWindow);
        AddListener(MessageID.Call_Hide_ScreenShotWindow);
        AddListener(MessageID.Response_ScreenShot);
        AddListener(MessageID.Call_Show_MainWindow);
    }

    protected override void OnMessage(MessageID msgID, object sender, object data)
    {
        base.OnMessage(msgID, sender, data);

        switch (msgID)
        {
            case MessageID.Call_Show_ScreenShotWindow:
                TimeManager.Instance.Stop();
                SendMsg(MessageID.Call_Show_Loading, null);
                SendMsg(MessageID.Request_ScreenShot, null);
                Window.SetActive(true);
                break;
            case MessageID.Response_ScreenShot:
                // A null response skips the image, but loading is still hidden below.
                if(null != data)
                {
                    Texture2D texture = data as Texture2D;
                    Rect rect = new Rect(0, 0, texture.width, texture.height);
                    ScreenImage.sprite = Sprite.Create(texture, rect, new Vector2(0.5f, 0.5f));

                    RectTransform trans = ScreenImage.GetComponent<RectTransform>();
                    Vector2 size = _frameSize;
                    // Fits the texture inside the frame while keeping its aspect ratio. Width at
                    // full frame height is tried first, and if that is too wide the height shrinks
                    // instead. For example, a 600x800 frame with a 1080x1920 texture gives a width
                    // of 450, so the image becomes 450x800.
                    float width = texture.width * size.y / texture.height;

                    Debug.Log("size:" + size + " sizeWidth:" + width);
                    if(size.x < width)
                    {
                        size.y = texture.height * size.x / texture.width;
                    }
                    else
                    {
                        size.x = width;
                    }
                    trans.sizeDelta = size;
                    Debug.Log("size:" + size);
                    ScreenImage.gameObject.SetActive(true);
                }
                SendMsg(MessageID.Call_Hide_Loading, null);
                break;
            case MessageID.Call_Hide_ScreenShotWindow:
            case MessageID.Call_Show_MainWindow:
                TimeManager.Instance.Play();
                Window.SetActive(false);
                ScreenImage.gameObject.SetActive(false);
                SendMsg(MessageID.Call_Hide_Loading, null);
                break;
        }
    }

    void Start () {
        // The fit above scales from this size, so it must be read before any response arrives.
        _frameSize = ScreenImage.GetComponent<RectTransform>().sizeDelta;
        Window.SetActive(false);
        ScreenImage.gameObject.SetActive(false);
    }
}
