/*
 * Unlocks game-service achievements by string ID, and every public method passes its own ID to
 * Unlock. Unlock sends the request only when the player is connected, the achievement is not
 * already complete and fewer than two unlocks have been sent by this instance; otherwise it logs
 * why it skipped.
 */
using UnityEngine;
using Welrinor;

public class AchievementManager : WelrinorSingleton<AchievementManager>  {
	const int MAX_UNLOCK_PER_SESSION = 2;
	int unlockedCount = 0;

	public void MultiStarrer() {
		Unlock("MultiStarrer");
	}
	
	public void GoldSelfie() {
		Unlock("GoldSelfie");
	}

	public void DeepikaPadukone() {
		Unlock("DeepikaPadukone");
	}
	
	public void PriyankaChopra() {
		Unlock("PriyankaChopra");
	}
	
	public void SalmanKhan() {
		Unlock("SalmanKhan");
	}
	
	public void ShahrukhKhan() {
		Unlock("ShahrukhKhan");
	}
	
	public void Romeo() {
		Unlock("Romeo");
	}
	
	public void Aashiq () {
		Unlock("Aashiq");
	}
	
	void Unlock(string id) {
		WelrinorLog.Dbg("Unlocking: " + id);
		if (LoginManager.Instance.IsConnected && !IsUnlocked(id) && unlockedCount < MAX_UNLOCK_PER_SESSION) {
			UM_GameServiceManager.instance.UnlockAchievement(id);
			// The counter grows only when a request is sent, so with a limit of 2 the third call
			// on this instance is logged and dropped.
			unlockedCount++;
		} else {
			WelrinorLog.Info ("Ignoring achievement: " +
				"Connected-" + LoginManager.Instance.IsConnected + 
				"Unlocked:" + IsUnlocked(id) +
				", count = " + unlockedCount
				);
		}
	}
	
	bool IsUnlocked(string id) {
		// An achievement counts as unlocked only when its progress reads exactly 100.
		return UM_GameServiceManager.instance.GetAchievementProgress(id) == 100;
	}
}
