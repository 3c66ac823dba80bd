/*
 * On wake-up, creates ten rank rows under Content, numbered 1 to 10, each scaled to one and left
 * inactive. It then sizes Content to fit them.
 */
using UnityEngine;
using UnityEngine.UI;
public class RankList : MessageListener
{
    public Transform Content;
    public Object OtherRankInfo;
    private void Awake()
    {
        for (int i = 0; i < 10; i++)
        {
            GameObject obj = Instantiate(OtherRankInfo) as GameObject;
            obj.transform.SetParent(Content, true);
            Vector3 pos = obj.transform.localPosition;
            // Row i sits at Y -60 - 90*i, so row 0 is at -60 and row 9 at -870.
            pos.y = -60 - i * 90;
            obj.transform.localPosition = pos;
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<OtherRankInfo>().RankNumber = i + 1;
            obj.gameObject.SetActive(false);
        }
        Vector2 size = Content.GetComponent<RectTransform>().sizeDelta;

        // Content height becomes 90 * 11 = 990, one row height more than the ten rows use.
        size.y = 90 * 11;

        Content.GetComponent<RectTransform>().sizeDelta = size;
    }
}
