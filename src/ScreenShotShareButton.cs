/*
 * Shares the latest screenshot through an Android share sheet. It keeps the texture from the last
 * Response_ScreenShot and drops it whenever the object is disabled. On click it picks a caption by
 * system language, writes a PNG and launches a chooser. Clicks do nothing until a screenshot
 * arrives after the last enable.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;

public class ScreenShotShareButton : MessageListener
{
    Texture2D _screenShot;
    protected override void AwakeImpl()
    {
        base.AwakeImpl();

        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    protected override void AddMessageListener()
    {
        base.AddMessageListener();
        AddListener(MessageID.Response_ScreenShot);
    }

    protected override void OnMessage(MessageID msgID, object sender, object data)
    {
        base.OnMessage(msgID, sender, data);

        switch(msgID)
        {
            case MessageID.Response_ScreenShot:
                _screenShot = data as Texture2D;
                break;
        }
    }

    /// <summary>
    /// Dropping the reference on disable stops a reopened window from sharing an older shot. The
    /// texture itself is not destroyed.
    /// </summary>
    private void OnDisable()
    {
        _screenShot = null;
    }

    private void OnClick()
    {
        if (null != _screenShot)
        {
            string shareText = "Fat Cat : food stack";
            // Korean and Japanese systems get their own caption, and every other language keeps
            // the default.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Korean:
                    shareText = "뚱냥";
                    break;
                case SystemLanguage.Japanese:
                    shareText = "デブニャン";
                    break;
            }
            OpenShareImageMobileNativeDialog(shareText, _screenShot);
        }
    }

    private void OpenShareImageMobileNativeDialog(string shareText, Texture2D screenshot)
    {
        // The editor has no Android activity, so there the method only logs a warning and returns.
        if (Application.isEditor)
        {
            Debug.LogWarning("********** Very Simple Share doesn't work in the editor. **********");
            return;
        }

        // Every share overwrites one fixed PNG under persistentDataPath. An ACTION_SEND intent
        // then carries its file URI as EXTRA_STREAM, type image/png and the caption as EXTRA_TEXT.
        string screenShotPath = Application.persistentDataPath + "/ScreenshotVSSHARE.png";
        File.WriteAllBytes(screenShotPath, screenshot.EncodeToPNG());
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + screenShotPath);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        intentObject.Call<AndroidJavaObject>("setType", "image/png");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        // Wrapping the intent in a chooser titled Share makes Android show an app picker, launched
        // from the current Unity activity.
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share");
        currentActivity.Call("startActivity", chooser);
    }
}
