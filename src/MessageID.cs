/// <summary>
/// Every message id sent or heard on the MessageManager bus.
/// </summary>
public enum MessageID
{
    Audio_PlayFX,
    Audio_PlayBGM,
    Audio_MuteFX,
    Audio_MuteBGM,

    Call_GameStart,
    /// <summary>
    /// GameController answers Call_GameRestart by sending Call_GameStart, which clears the stack
    /// and resets score and combo.
    /// </summary>
    Call_GameRestart,
    Call_GameOver,
    Call_GameContinue,
    Call_GameContinueReady,
    Call_GameContinueStart,

    Call_Effect_Hit,
    Call_Effect_ComboText,

    Call_GachaStartCheck,
    Call_GachaStart,
    Call_Show_GachaResultWindow,
    Call_Hide_GachaResultWindow,

    Call_Show_MainWindow,
    Call_Show_PauseWindow,
    Call_Hide_PauseWindow,
    Call_Show_ScreenShotWindow,
    Call_Hide_ScreenShotWindow,
    Call_Show_Loading,
    Call_Hide_Loading,

    Call_RankInfo_My,
    Call_RankInfo_Other,
    Call_RankInfo_Photo,

    Event_Attached_Block,
    /// <summary>
    /// Carries a MessageData_BlockAccuracy; GameController adds 10 per landing and sends the two
    /// events below.
    /// </summary>
    Event_Attached_Block_Accuracy,
    /// <summary>
    /// Event_Score carries the running total as an int, Event_LastBlockY the landed block's y as a
    /// float.
    /// </summary>
    Event_Score,
    Event_LastBlockY,
    Event_Open_BackgroundLevel,
    Event_Changed_Text,
    Event_GachaAnimation_Start,
    Event_GachaAnimation_End,
    Event_Got_FoodIndex,
    Event_Update_Gold,

    Request_ScreenShot,
    Response_ScreenShot,
    Request_Update_Gold,
    Request_Own_FoodList,
    Response_Own_FoodList,
}
