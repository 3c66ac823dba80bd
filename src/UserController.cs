/*
 * Holds the player's gold, starting at 100, and the owned food indices in memory. The current
 * game's score comes from Event_Score and is added to gold on game over. Every gold change is
 * broadcast as Event_Update_Gold. A gacha request spends GachaPrice only when gold covers it.
 * Request messages are answered with Event_Update_Gold or Response_Own_FoodList.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserController : MessageListener {
    int _bestScore = 0;
    int _currentGameScore = 0;
    int _gold = 100;

    List<int> _ownFoodIndexList = new List<int>();

    protected override void AwakeImpl()
    {
        base.AwakeImpl();
    }

    protected override void AddMessageListener()
    {
        base.AddMessageListener();
        AddListener(MessageID.Call_GameStart);
        AddListener(MessageID.Call_GameRestart);
        AddListener(MessageID.Call_GameOver);
        AddListener(MessageID.Event_Score);
        AddListener(MessageID.Call_GachaStartCheck);
        AddListener(MessageID.Event_Got_FoodIndex);
        AddListener(MessageID.Request_Update_Gold);
        AddListener(MessageID.Request_Own_FoodList);
    }

    protected override void OnMessage(MessageID msgID, object sender, object data)
    {
        base.OnMessage(msgID, sender, data);

        switch(msgID)
        {
            case MessageID.Call_GameStart:
            case MessageID.Call_GameRestart:
                _currentGameScore = 0;
                break;
            case MessageID.Event_Score:
                _currentGameScore = (int)data;
                break;
            case MessageID.Call_GameOver:
                // Gold gains this game's score, kept from Event_Score.
                _gold += _currentGameScore;
                _currentGameScore = 0;
                SendMsg(MessageID.Event_Update_Gold, _gold);
                break;
            case MessageID.Call_GachaStartCheck:
                // A price equal to the current gold still passes and leaves 0. Any shortfall only
                // logs, and no gacha starts.
                if(0 <= _gold - GameInfo.GachaPrice)
                {
                    _gold -= GameInfo.GachaPrice;
                    SendMsg(MessageID.Event_Update_Gold, _gold);
                    SendMsg(MessageID.Call_GachaStart, null);
                }
                else
                {
                    Debug.Log("Gold Lack!!");
                }
                break;
            case MessageID.Event_Got_FoodIndex:
                int foodIndex = (int)data;
                // FindIndex returns -1 when the index is absent, so repeats are ignored. Each
                // index is listed once, in the order it was first obtained.
                if (0 > _ownFoodIndexList.FindIndex(x => x == foodIndex))
                {
                    _ownFoodIndexList.Add(foodIndex);
                }
                break;
            case MessageID.Request_Update_Gold:
                SendMsg(MessageID.Event_Update_Gold, _gold);
                break;
            case MessageID.Request_Own_FoodList:
                SendMsg(MessageID.Response_Own_FoodList, _ownFoodIndexList);
                break;
        }
    }
}
