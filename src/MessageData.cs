using UnityEngine;

/// <summary>
/// Sent by Block with Event_Attached_Block_Accuracy. Accuracy is the horizontal offset from the
/// centre of what it landed on.
/// </summary>
public class MessageData_BlockAccuracy
{
    public float Accuracy;
    public Vector3 BlockPosition;
    public float BlockHeight;
}

/// <summary>
/// Sent with Call_Effect_ComboText: the combo count, its bonus score and where to show it.
/// </summary>
public class MessageData_EffectTextCombo
{
    public int Combo;
    public int ComboScore;
    public Vector3 Position;
}

/// <summary>
/// One ranking row, sent with Call_RankInfo_My and Call_RankInfo_Other.
/// </summary>
public class MessageData_RankInfo
{
    public int Rank;
    public string Name;
    public int Score;
}

/// <summary>
/// The photo for a ranking row, sent with Call_RankInfo_Photo.
/// </summary>
public class MessageData_RankInfo_Photo
{
    public int Rank;
    public Texture2D Photo;
}
