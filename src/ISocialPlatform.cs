/*
 * Declares a social platform contract: lifecycle, player authentication, achievement and
 * leaderboard reporting.
 */
using UnityEngine;

public interface ISocialPlatform
{
	void Initialize();
	void Terminate();
	void AuthenticatePlayer( object param );
	void ReportAchievement(string id, float rate);
	void ResetAllAchievements();
	void ReportLeaderBoard(string id, float score);
}
