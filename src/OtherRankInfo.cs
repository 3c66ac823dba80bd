/*
 * Fills one leaderboard slot from broadcast messages, applying only those whose Rank equals this
 * instance's RankNumber, so several instances can share the same messages and each fill its own
 * slot. The info message activates the object and sets the text, and the photo message turns a
 * texture into a sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class OtherRankInfo : MessageListener 
{
	public Text Rank;
	public Text Name;
	public Image Photo;
	public Text Score;

	/// <summary>
	/// Slot this instance displays; messages carrying any other Rank are ignored.
	/// </summary>
	public int RankNumber;

	protected override void AddMessageListener()
	{
		base.AddMessageListener ();

		AddListener (MessageID.Call_RankInfo_Other);
		AddListener (MessageID.Call_RankInfo_Photo);
	}

	protected override void OnMessage(MessageID msgID, object sender, object data)
	{
		base.OnMessage (msgID, sender, data);

		switch(msgID)
		{
		case MessageID.Call_RankInfo_Other:
		{
			MessageData_RankInfo msg_Info = data as MessageData_RankInfo;

			if(RankNumber == msg_Info.Rank)
			{
				gameObject.SetActive(true);

				// "N0" adds group separators and drops decimals, e.g. 12345 shows as "12,345"
				// under an English culture.
				Rank.text = msg_Info.Rank.ToString("N0");
				Name.text = msg_Info.Name;
				Score.text = msg_Info.Score.ToString("N0");
			}
			break;
		
		}

		case MessageID.Call_RankInfo_Photo:
		{
			MessageData_RankInfo_Photo msg_Info = data as MessageData_RankInfo_Photo;

			if(RankNumber == msg_Info.Rank)
			{
				// The sprite covers the whole texture, with its pivot at the centre.
				Rect rect = new Rect(0,0,msg_Info.Photo.width,msg_Info.Photo.height);

				Photo.sprite = Sprite.Create(msg_Info.Photo, rect, new Vector2(0.5f, 0.5f));
			}
			break;

		}
		}
	}

	void OnDisable()
	{
		gameObject.SetActive (false);
	}
}
