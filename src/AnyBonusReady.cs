/*
 * Checks two bonus timers every frame and acts only when the state changes between ready and not
 * ready. On becoming ready it plays a sound and, if animations are enabled, shows the animated
 * object; on leaving ready it hides it.
 */
using UnityEngine;
using System;
using Welrinor;

public class AnyBonusReady : MonoBehaviour {
	public GameObject animatedObj;

	/// <summary>
	/// Starts as true, so a ready bonus on the first frame plays no sound, while a not-ready first
	/// frame runs the hide branch.
	/// </summary>
	bool bonusReadyTriggered = true;

	bool IsAnyBonusReady() {
		if (DateTime.UtcNow > CoinEventsManager.BonusEventInfo [1].nextTime) {
			return true;
		}

		if (CoinEventsManager.PlayEventStateInfo [1].RemainingSeconds (WelrinorSingletonSafe<LocalAnalytics>.Instance.GetSessionPlayTimeInSeconds ()) < 0f) {
			return true;
		}

		return false;
	}

	void Update () {
		if (IsAnyBonusReady ()) {
			if (!bonusReadyTriggered) {
				bonusReadyTriggered = true;

				WelrinorSingletonSafe<AudioManager>.Instance.PlayBonusLotteryReady ();

				if (WelrinorSingleton<Setting>.Instance.userSetting.animationOn && animatedObj != null) {
					animatedObj.SetActive (true);
				}
			}
		}
		else {
			if (bonusReadyTriggered) {
				bonusReadyTriggered = false;

				if (WelrinorSingleton<Setting>.Instance.userSetting.animationOn && animatedObj != null) {
					animatedObj.SetActive (false);
				}
			}
		}
	}
}
