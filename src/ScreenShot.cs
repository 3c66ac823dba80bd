/*
 * Produces a score screenshot with a separate orthographic camera. It caches the latest score, the
 * top block height and a resolution scale from game messages. On Request_ScreenShot it fits the
 * camera to the stack, writes the score into the shot overlay, renders and replies with
 * Response_ScreenShot. The camera stays inactive except during TakeShot.
 */
using TMPro;
using UnityEngine;

public class ScreenShot : MessageListener
{
    public Camera ScreenShotCamera;
    public Transform ShotObject;

    float _baseCameraSize;
    float _lastBlockY;
    int _score;
    float _sizeRate = 1;

    protected override void AwakeImpl()
    {
        base.AwakeImpl();
        // 6.4 is the base orthographic half-height that SetScreenShot compares the stack height
        // against.
        _baseCameraSize = 6.4f;
        ScreenShotCamera.orthographicSize = _baseCameraSize;
    }

    protected override void AddMessageListener()
    {
        base.AddMessageListener();
        AddListener(MessageID.Request_ScreenShot);
        AddListener(MessageID.Event_Open_BackgroundLevel);
        AddListener(MessageID.Event_LastBlockY);
        AddListener(MessageID.Event_Score);

        AddListener(MessageID.Call_GameOver);
        AddListener(MessageID.Call_GameRestart);
        AddListener(MessageID.Call_GameStart);
    }

    protected override void OnMessage(MessageID msgID, object sender, object data)
    {
        base.OnMessage(msgID, sender, data);

        switch(msgID)
        {
            case MessageID.Event_Score:
                _score = (int)data;
                break;
            case MessageID.Call_GameRestart:
            case MessageID.Call_GameStart:
                _score = 0;
                break;
            case MessageID.Event_LastBlockY:
                _lastBlockY = (float)data;
                break;
            case MessageID.Request_ScreenShot:
                SetScreenShot(_lastBlockY);
                break;
            case MessageID.Event_Open_BackgroundLevel:
                // Level above 4 doubles the screen resolution, 3 or 4 keeps it, and 2 or lower
                // halves it. For example, level 5 on a 1080x1920 screen yields 2160x3840.
                if(4 < (int)data)
                {
                    _sizeRate = 2;
                }
                else if(2 < (int)data)
                {
                    _sizeRate = 1;
                }
                else
                {
                    _sizeRate = 0.5f;
                }
                break;
        }
    }

    void SetScreenShot(float height)
    {
        float shotRate = 1;
        float shotY = 1;
        // A stack lower than the base size uses the base camera at Y 0 with full viewport width.
        if (_baseCameraSize > height)
        {
            ScreenShotCamera.orthographicSize = _baseCameraSize;
            shotY = _baseCameraSize;

            Vector3 cameraPos = ScreenShotCamera.transform.position;
            cameraPos.y = 0;
            ScreenShotCamera.transform.position = cameraPos;
            Rect cameraRect = ScreenShotCamera.rect;
            cameraRect.width = 1;
            ScreenShotCamera.rect = cameraRect;
            shotRate = cameraRect.width;
        }
        else
        {
            // For a taller stack the half-height grows to (height + 9.4) / 2, and the camera rises
            // so its bottom edge stays at -6.4. For example, height 10.6 gives size 10 at camera Y
            // 3.6.
            ScreenShotCamera.orthographicSize = (height + _baseCameraSize + 3) / 2;
            shotY = (height + _baseCameraSize + 3) / 2;

            Vector3 cameraPos = ScreenShotCamera.transform.position;
            cameraPos.y = ScreenShotCamera.orthographicSize - _baseCameraSize;
            ScreenShotCamera.transform.position = cameraPos;
            
            Rect cameraRect = ScreenShotCamera.rect;
            // The viewport narrows to 6.4/10 = 0.64 in that example, so the same world width fills
            // fewer pixels. TakeShot narrows the texture by this ratio.
            cameraRect.width = (_baseCameraSize) / ScreenShotCamera.orthographicSize;
            ScreenShotCamera.rect = cameraRect;
            shotRate = cameraRect.width;
        }
        
        ShotObject.GetComponentInChildren<TextMeshPro>().text = _score.ToString("N0");
        Vector3 shotPos = ShotObject.transform.position;
        shotPos.y = shotY;
        ShotObject.transform.localPosition = shotPos;
        Debug.Log("orthographicSize:" + ShotObject.transform.localPosition);

        // Output size is the screen size times _sizeRate, truncated to whole pixels.
        TakeShot((int)(Screen.width * _sizeRate), (int)(Screen.height * _sizeRate), shotRate);
    }

    /// <summary>
    /// Renders once into a w-by-h render texture, copies it into an RGB texture scaled in width by
    /// widthRate, and sends a PNG-decoded copy as Response_ScreenShot. The decoded texture is not
    /// destroyed here.
    /// </summary>
    public void TakeShot(int w, int h, float widthRate)
    {
        ScreenShotCamera.gameObject.SetActive(true);
        RenderTexture rt = new RenderTexture(w, h, 24);
        ScreenShotCamera.targetTexture = rt;
        ScreenShotCamera.Render();
        RenderTexture.active = rt;
        Texture2D screenShot = new Texture2D((int)(w * widthRate), h, TextureFormat.RGB24, false);
        screenShot.ReadPixels(new Rect(0, 0, w, h), 0, 0);
        // Clearing both references before Destroy(rt) leaves none pointing at a destroyed texture.
        RenderTexture.active = null;
        ScreenShotCamera.targetTexture = null;
        Destroy(rt);

        Texture2D readshot = new Texture2D(screenShot.width, screenShot.height);
        // If LoadImage fails, no response is sent.
        if(readshot.LoadImage(screenShot.EncodeToPNG()))
        {
            SendMsg(MessageID.Response_ScreenShot, readshot);
        }
        Destroy(screenShot);
        ScreenShotCamera.gameObject.SetActive(false);
    }

    void Start()
    {
        ScreenShotCamera.gameObject.SetActive(false);
    }
}
