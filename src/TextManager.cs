using UnityEngine;

/// <summary>
/// Label texts of the project's own panels, picked by the device language the way MainTitle picks:
/// Korean, Japanese, else English.
/// </summary>
public class TextManager
{
    public enum Text
    {
        Pause,
        Loading,
        Credit,
    }

    // One row per Text, in enum order: Korean, Japanese, English.
    private static readonly string[,] _table =
    {
        { "일시 정지", "一時停止", "Pause" },
        { "로딩 중...", "読み込み中...", "Loading..." },
        { "만든 사람들", "クレジット", "Credits" },
    };

    public static TextManager Instance
    {
        get
        {
            return Singleton<TextManager>.Instance;
        }
    }

    public string GetText(Text text)
    {
        int language = 2;
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:
                language = 0;
                break;
            case SystemLanguage.Japanese:
                language = 1;
                break;
        }
        return _table[(int)text, language];
    }
}
