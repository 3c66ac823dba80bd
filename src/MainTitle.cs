/*
 * Picks the title sprite from the system language on wake-up. Korean and Japanese get their own
 * images, and every other language falls back to the English one.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainTitle : MonoBehaviour
{
    public Sprite TitleKo;
    public Sprite TitleJa;
    public Sprite TitleEn;

    void Awake()
    {
        Image image = GetComponent<Image>();

        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:
                image.sprite = TitleKo;
                break;
            case SystemLanguage.Japanese:
                image.sprite = TitleJa;
                break;
            default:
                image.sprite = TitleEn;
                break;
        }
    }
}
