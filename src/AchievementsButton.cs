/*
 * On click, plays the click sound if an audio manager exists. Then it starts a game-service
 * connection when not connected, or opens the achievements screen when connected.
 */
using UnityEngine;
using Welrinor;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class AchievementsButton : WelrinorButtonBase {
	protected override void OnClick() {
		base.OnClick();
		if (AudioManager.HasInstance) {
			AudioManager.Instance.Clicked();
		}
		if (!LoginManager.Instance.IsConnected) {
			UM_GameServiceManager.instance.Connect();
		}
		else {
			UM_GameServiceManager.instance.ShowAchievementsUI();
		}
	}
}
