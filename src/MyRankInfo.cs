/*
 * Fills the local player's rank row and remembers that rank. A later photo message applies its
 * texture only when its rank matches the stored one, so photos meant for other rows are ignored.
 * The row starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyRankInfo : MessageListener
{
    public Text Rank;
    public Text Name;
    public Image Photo;
    public Text Score;
    /// <summary>
    /// Stays 0 until rank info arrives, so a photo with rank 0 would match before then.
    /// </summary>
    int _myRank;

    protected override void AddMessageListener()
    {
        base.AddMessageListener();

        AddListener(MessageID.Call_RankInfo_My);
        AddListener(MessageID.Call_RankInfo_Photo);
    }

    protected override void OnMessage(MessageID msgID, object sender, object data)
    {
        base.OnMessage(msgID, sender, data);
        switch(msgID)
        {
            case MessageID.Call_RankInfo_My:
                gameObject.SetActive(true);
                MessageData_RankInfo info = data as MessageData_RankInfo;
                // Ranks of zero or below show "-", and N0 adds group separators, e.g. 12345
                // becomes "12,345" under English culture.
                if (info.Rank <= 0)
                {
                    Rank.text = "-";
                }
                else
                {
                    Rank.text = info.Rank.ToString("N0");
                }
                Name.text = info.Name;
                Score.text = info.Score.ToString("N0");
                _myRank = info.Rank;
                break;

            case MessageID.Call_RankInfo_Photo:
                MessageData_RankInfo_Photo photo = data as MessageData_RankInfo_Photo;
                if (_myRank == photo.Rank)
                {
                    // Uses the whole texture with a centred pivot.
                    Rect rect = new Rect(0, 0, photo.Photo.width, photo.Photo.height);
                    Photo.sprite = Sprite.Create(photo.Photo, rect, new Vector2(0.5f, 0.5f));
                }
                break;
        }
    }

    private void Start()
    {
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        gameObject.SetActive(false);
    }
}
