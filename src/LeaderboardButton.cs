/*
 * Plays a click sound if one is available, then either starts a login or opens the
 * lottery.longestrun leaderboard.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class LeaderboardButton : WelrinorButtonBase {
    protected override void OnClick() {
        base.OnClick();
        if (WelrinorSingletonSafe<AudioManager>.HasInstance) {
            WelrinorSingletonSafe<AudioManager>.Instance.Clicked();
        }
        if (!WelrinorSingleton<LoginManager>.Instance.IsConnected) {
            WelrinorSingleton<LoginManager>.Instance.Connect();
            // While disconnected, a click only connects.
            return;
        } 
        SA_Singleton<UM_GameServiceManager>.instance.ShowLeaderBoardUI("lottery.longestrun");
    }
}
