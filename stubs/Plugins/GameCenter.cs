// Stand-in for the Game Center plugin (a sign-in service): GameCenterBinding logs what it is
// asked and answers through GameCenterManager's events; no player ever signs in here.
using System;
using UnityEngine;

public enum GameCenterLeaderboardTimeScope { Today, Week, AllTime }

public static class GameCenterManager
{
	public static event Action playerAuthenticated;
	public static event Action<string> playerFailedToAuthenticate;
	public static event Action<string> reportScoreFinished;
	public static event Action<string> reportScoreFailed;
	public static event Action<string> reportAchievementFinished;
	public static event Action<string> reportAchievementFailed;

	internal static void Authenticated(bool ok)
	{
		if (ok) { if (playerAuthenticated != null) playerAuthenticated(); }
		else if (playerFailedToAuthenticate != null) playerFailedToAuthenticate("Game Center is not available");
	}
	internal static void ScoreReported(string category) { if (reportScoreFinished != null) reportScoreFinished(category); }
	internal static void AchievementReported(string id) { if (reportAchievementFinished != null) reportAchievementFinished(id); }
}

public static class GameCenterBinding
{
	public static void authenticateLocalPlayer()
	{
		Debug.Log("GameCenter: authenticateLocalPlayer");
		// Sign-in always fails here with a fixed message, so playerAuthenticated never fires; the
		// real binding asks the device's Game Center, which can sign a player in.
		GameCenterManager.Authenticated(false);
	}
	public static void reportAchievement(string identifier, float percentComplete)
	{
		Debug.Log("GameCenter: reportAchievement " + identifier + " " + percentComplete);
		GameCenterManager.AchievementReported(identifier);
	}
	public static void resetAchievements() { Debug.Log("GameCenter: resetAchievements"); }
	public static void reportScore(long score, string leaderboardId)
	{
		Debug.Log("GameCenter: reportScore " + score + " to " + leaderboardId);
		GameCenterManager.ScoreReported(leaderboardId);
	}
	public static void showAchievements() { Debug.Log("GameCenter: showAchievements"); }
	public static void showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope timeScope, string leaderboardId)
	{
		Debug.Log("GameCenter: showLeaderboard " + leaderboardId + " " + timeScope);
	}
}
