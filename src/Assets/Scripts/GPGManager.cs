/*
 * Wraps Google Play Games: it activates the platform on Awake, signs in, and reports scores,
 * achievements and events. Every call except sign-in does nothing unless the player is already
 * authenticated. isSigning and isLoading are set before an asynchronous call and cleared in its
 * callback whether it succeeded or not, so other code can poll them.
 */
using UnityEngine;
using GooglePlayGames;

public class GPGManager : MonoBehaviour {
	public bool isLoading;
	public bool isSigning;
	public string leaderboardName = "leaderboardTotalScore";
	
	void Awake () {
		PlayGamesPlatform.Activate();
	}
	
	public bool isSignedInGPG() {
		return PlayGamesPlatform.Instance.IsAuthenticated();
	}
	
	public void signInGPG() {
		isSigning = true;
		PlayGamesPlatform.Instance.Authenticate((bool p_success) => { isSigning = false; });
	}
	
	public void sendScore2GPG(long p_score) {
		if (!isSignedInGPG()) return;
		isLoading = true;
		PlayGamesPlatform.Instance.ReportScore(p_score, leaderboardName, (bool p_success) => { isLoading = false; });
	}
	
	public void showLeaderboardGPG() {
		if (!isSignedInGPG()) return;
		PlayGamesPlatform.Instance.ShowLeaderboardUI();
	}
	
	public void showAchievementsGPG() {
		if (!isSignedInGPG()) return;
		PlayGamesPlatform.Instance.ShowAchievementsUI();
	}
	
	public void unlockAchievment(string p_achievementName) {
		if (!isSignedInGPG()) return;
		// A progress of 100.0 unlocks the achievement.
		PlayGamesPlatform.Instance.ReportProgress(p_achievementName, 100.0, null);
	}
	
	public void revealAchievment(string p_achievementName) {
		if (!isSignedInGPG()) return;
		// A progress of 0.0 reveals a hidden achievement without unlocking it.
		PlayGamesPlatform.Instance.ReportProgress(p_achievementName, 0.0, null);
	}
	
	public void incrementProgress2GPG(string p_achievementName, int p_steps) {
		if (!isSignedInGPG()) return;
		PlayGamesPlatform.Instance.IncrementAchievement(p_achievementName, p_steps, null);
	}
	
	public void sendEvent2GPG(string p_eventName) {
		if (!isSignedInGPG()) return;
		PlayGamesPlatform.Instance.IncrementEvent(p_eventName, 1);
	}
}
