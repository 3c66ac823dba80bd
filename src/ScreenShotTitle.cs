/*
 * Picks the screenshot title sprite from the system language on wake-up. Korean and Japanese get
 * their own images, and every other language falls back to the English one.
 */
using UnityEngine;

public class ScreenShotTitle : MonoBehaviour
{
    public Sprite TitleKo;
    public Sprite TitleJa;
    public Sprite TitleEn;

    void Awake()
    {
        SpriteRenderer spr = GetComponent<SpriteRenderer>();

        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:
                spr.sprite = TitleKo;
                break;
            case SystemLanguage.Japanese:
                spr.sprite = TitleJa;
                break;
            default:
                spr.sprite = TitleEn;
                break;
        }
    }
}
