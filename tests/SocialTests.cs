/*
 * These tests subscribe to SocialManager's static finished events and send one achievement report
 * and one leaderboard report through it. They check the events for the default platform and for
 * the GameCenter platform. The GameCenter test changes the platform for its own run and restores
 * the previous one before it checks the log.
 */
using System;
using System.Collections.Generic;
using Xunit;

// Job 14: reports through SocialManager reach its platform, and the platform's answers come back
// as SocialManager's finished events.
public class SocialTests : GameTest
{
	static List<string> ReportBoth()
	{
		List<string> events = new List<string>();
		Action<string> achieved = id => events.Add("achievement " + id);
		Action<string> scored = id => events.Add("leaderboard " + id);
		// The events are static, so the handlers are removed in the finally block. Without that
		// they would still receive events in later tests.
		SocialManager.ReportAchievementDidFinish += achieved;
		SocialManager.ReportLeaderBoardDidFinish += scored;
		try {
			SocialManager.ReportAchievement("wizard3", 100f);
			SocialManager.ReportLeaderBoard("1", 5210.7f);
		} finally {
			SocialManager.ReportAchievementDidFinish -= achieved;
			SocialManager.ReportLeaderBoardDidFinish -= scored;
		}
		// The handlers are removed right after the two calls. An event only shows up in this list
		// if it fired while its report call was running.
		return events;
	}

	[Fact]
	public void WithNoPlatformChosenTheDefaultOneAnswersEachReport()
	{
		Assert.Equal(new[] { "achievement wizard3", "leaderboard 1" }, ReportBoth());
	}

	[Fact]
	public void TheGameCenterPlatformPassesReportsToGameCenter()
	{
		// The previous platform is kept here and restored in the finally block, so later tests see
		// the platform they expect.
		ISocialPlatform old = SocialManager.platform;
		SocialManager.SetPlatform(new SocialPlatformGameCenter());
		try {
			Assert.Equal(new[] { "achievement wizard3", "leaderboard 1" }, ReportBoth());
		} finally {
			SocialManager.SetPlatform(old);
		}
		Assert.Contains("GameCenter: reportAchievement wizard3 100", log);
		// The score 5210.7 is expected to appear as 5210, so the fraction is dropped rather than
		// rounded up to 5211.
		Assert.Contains("GameCenter: reportScore 5210 to 1", log);
	}
}
