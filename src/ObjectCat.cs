/*
 * A background cat that on Start slides its hand and then its head to local y 0. After 2.5 seconds
 * it has about an even chance of each outcome. In one it pulls both back to where they began and
 * destroys itself. In the other it swaps them for the Fly object, which rises in three stages
 * before the cat destroys itself.
 */
using DG.Tweening;
using UnityEngine;

public class ObjectCat : MonoBehaviour
{
    public Transform Head;
    public Transform Hand;
    public Transform Fly;

    private Vector3 _originHeadPos;
    private Vector3 _originHandPos;
    private float _backgroundObjectRange = 1f;

    private void Awake()
    {
        _originHeadPos = Head.localPosition;
        _originHandPos = Hand.localPosition;

        // Screen width scaled to a 1280 high screen, then times 0.01: 1920 by 1080 gives about
        // 2275.6, so the range is about 22.76.
        float wide = Screen.width * 1280f / Screen.height;
        _backgroundObjectRange = wide * 0.01f;
    }

    private void Start()
    {
        Show();
    }

    private void Show()
    {
        Hand.DOLocalMoveY(0, 0.3f).SetEase(Ease.OutQuad);
        Head.DOLocalMoveY(0, 0.3f).SetEase(Ease.OutQuad).SetDelay(0.3f);

        // The delayed call follows Time.timeScale because its ignore-time-scale argument is false.
        DOVirtual.DelayedCall(2.5f, () =>
        {
            // Random.Range on ints excludes the maximum, so it returns 0 to 9 and values 0 to 4,
            // five of ten, pick the retreat.
            if (5 > Random.Range(0, 10))
            {
                Hand.DOLocalMoveY(_originHandPos.y, 0.3f).SetEase(Ease.OutQuad);
                Head.DOLocalMoveY(_originHeadPos.y, 0.3f).SetEase(Ease.OutQuad).OnComplete(() =>
                {
                    // Destroyed once the head finishes retreating, taking hand and head with it.
                    Destroy(gameObject);
                });
            }
            else
            {
                Hand.gameObject.SetActive(false);
                Head.gameObject.SetActive(false);
                Fly.gameObject.SetActive(true);

                // Fly rises in steps to the range plus 0.5, plus 0.8, then plus 4 over 2.3
                // seconds, after which the cat is destroyed.
                Fly.DOLocalMoveY(_backgroundObjectRange + 0.5f, 0.8f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    Fly.DOLocalMoveY(_backgroundObjectRange + 0.8f, 1f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        Fly.DOLocalMoveY(_backgroundObjectRange + 4f, 0.5f).SetEase(Ease.OutQuad).OnComplete(() =>
                        {
                            Destroy(gameObject);
                        });
                    });
                });
            }
        }, false);
    }
}
