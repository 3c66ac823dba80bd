// Stand-ins for the ad service (ADManager) and the game service (GameServiceManager): they show
// nothing and only print what they would have opened.
using UnityEngine;

public class ADManager
{
    public static ADManager Instance { get; } = new ADManager();

    public void ShowInterstitialAd() { Debug.Log("[ADManager] interstitial ad shown"); }
}

public class GameServiceManager
{
    public void ShowAchievementUI() { Debug.Log("[GameServiceManager] achievement screen opened"); }

    public void ShowLeaderBoardsUI() { Debug.Log("[GameServiceManager] leaderboard screen opened"); }
}
