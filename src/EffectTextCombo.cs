/*
 * Plays a combo popup and resets it first, so a pooled instance looks the same on every reuse.
 * Awake stores the texts' starting colours and the two parts' local positions. SetComboCount
 * restores them, hides both parts at scale 0, writes the combo and score text, then chains tweens.
 * Perfect pops in, then rises and fades while Combo pops in, and finally the whole object rises as
 * the combo and score texts fade.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EffectTextCombo : MonoBehaviour
{
    public Transform Combo;
    public Transform Perfect;
    public TextMeshPro ComboText;
    public TextMeshPro ScoreText;
    public TextMeshPro PerfectText;

    private Color _comboOriginColor;
    private Color _scoreOriginColor;
    private Color _perfectOriginColor;

    private Vector3 _comboPos;
    private Vector3 _perfectPos;

    private void Awake()
    {
        _comboOriginColor = ComboText.color;
        _scoreOriginColor = ScoreText.color;
        _perfectOriginColor = PerfectText.color;

        _comboPos = Combo.transform.localPosition;
        _perfectPos = Perfect.transform.localPosition;
    }

    public void SetComboCount(int combo, int score)
    {
        Combo.localScale = Vector3.zero;
        Combo.localPosition = _comboPos;
        Perfect.localScale = Vector3.zero;
        Perfect.localPosition = _perfectPos;

        ComboText.color = _comboOriginColor;
        ComboText.SetText(combo + " Combo!");

        ScoreText.color = _scoreOriginColor;
        ScoreText.SetText("+" + score);

        PerfectText.color = _perfectOriginColor;

        // Timeline: Perfect scales 0 to 0.2 s, rises and fades 0.4 to 0.6 s, Combo scales 0.4 to
        // 0.6 s, and the root rises and its texts fade 0.8 to 1.0 s.
        Perfect.DOScale(1f, 0.2f).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            Perfect.DOMoveY(Perfect.position.y + 0.2f, 0.2f).SetDelay(0.2f);
            PerfectText.DOFade(0f, 0.2f).SetDelay(0.2f);
            Combo.DOScale(1f, 0.2f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                // Moves the root object itself, which is not reset here; its start position is
                // whatever the caller set before the call.
                transform.DOMoveY(transform.position.y + 0.2f, 0.2f).SetDelay(0.2f);
                ComboText.DOFade(0f, 0.2f).SetDelay(0.2f);
                ScoreText.DOFade(0f, 0.2f).SetDelay(0.2f);
            }).SetDelay(0.2f);
        });
    }
}
