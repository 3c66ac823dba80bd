/*
 * Shows a random food reward when the gacha animation ends or a show is requested. It fades its
 * own Image in over 0.2 seconds and picks a food index from 1 to 50. The food sprite is then
 * scaled from zero with a bounce that starts once the fade finishes, and the chosen index is
 * broadcast. A hide request deactivates the window, and Start hides it at launch.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GachaResultWindow : MessageListener
{
    public Image FoodImage;

    protected override void AwakeImpl()
    {
        base.AwakeImpl();
    }

    protected override void AddMessageListener()
    {
        base.AddMessageListener();

        AddListener(MessageID.Event_GachaAnimation_End);
        AddListener(MessageID.Call_Show_GachaResultWindow);
        AddListener(MessageID.Call_Hide_GachaResultWindow);
    }

    protected override void OnMessage(MessageID msgID, object sender, object data)
    {
        base.OnMessage(msgID, sender, data);
        switch(msgID)
        {
            case MessageID.Event_GachaAnimation_End:
            case MessageID.Call_Show_GachaResultWindow:
                // Running tweens are killed first so a repeated show restarts the fade and scale
                // instead of stacking them.
                GetComponent<Image>().DOKill();
                FoodImage.transform.DOKill();

                Color tempColor = GetComponent<Image>().color;
                tempColor.a = 0.0f;
                GetComponent<Image>().color = tempColor;

                GetComponent<Image>().DOFade(1.0f, 0.2f);
                // The int overload excludes the upper bound, so index is 1 to 50, and D2 pads it,
                // e.g. 7 becomes "food_07".
                int index = Random.Range(1, 51);
                gameObject.SetActive(true);
                FoodImage.sprite = Singleton<ResourceLoad>.Instance.GetFoodImage(string.Format("food_{0:D2}", index));
                FoodImage.SetNativeSize();
                FoodImage.transform.localScale = Vector3.zero;
                FoodImage.transform.DOScale(1.0f, 1.0f).SetDelay(0.2f).SetEase(Ease.OutBounce);
                SendMsg(MessageID.Event_Got_FoodIndex, index);
                break;

            case MessageID.Call_Hide_GachaResultWindow:
                gameObject.SetActive(false);
                break;
        }
    }

    private void Start()
    {
        gameObject.SetActive(false);
    }
}
