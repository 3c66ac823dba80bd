using UnityEngine;

/// <summary>
/// Saved settings, kept through PlayerPrefs so they survive a new start.
/// </summary>
public class SaveManager
{
    public enum SaveType
    {
        AudioMute,
    }

    public static int GetInt(SaveType type, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(type.ToString(), defaultValue);
    }

    public static void Set(SaveType type, int value)
    {
        PlayerPrefs.SetInt(type.ToString(), value);
        PlayerPrefs.Save();
    }
}
