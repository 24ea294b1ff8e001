/*
 * Checks the record screens: arcade records per difficulty, the ranking submit, the rider
 * statistics pages, achievements and the buttons between screens. Open loads a scene and returns
 * its SaveData before any frame has run, so each test can fill in records that the first frame
 * then shows. Run plays script lines on a fresh ScriptRunner and returns the whole screen text for
 * string checks. Row is the path prefix every record row shares.
 */
using UnityEngine;
using Xunit;

// Job 11: the records hub, arcade records per difficulty with ranking submit, rider statistics,
// achievements list and the Game Center screen.
public class RecordTests : GameTest
{
	/// <summary>Loads the scene; its SaveData may be filled before the first frame starts it.</summary>
	static SaveData Open(string scene)
	{
		Scenes.Register();
		Engine.LoadScene(scene);
		return SaveData.main;
	}

	static string Run(params string[] lines)
	{
		// Screen() is static and reports the engine's whole current screen, so a new runner per
		// call still sees what earlier calls did.
		ScriptRunner runner = new ScriptRunner();
		foreach (string line in lines) runner.Execute(line);
		return ScriptRunner.Screen();
	}

	const string Row = "listRecord/RecordRow(Clone)/";

	[Fact]
	public void ArcadeRecordsAreListedInRankOrderPerUnlockedDifficulty()
	{
		SaveData save = Open("RecordArcade");
		// Record dates are kept as seconds from DateTimeToSecond; the second record is set 86400
		// seconds, one day, earlier.
		int date = SaveData.DateTimeToSecond(new System.DateTime(2026, 12, 1, 20, 15, 0));
		save.arcadeRecordNormal[0] = 5210; save.arcadeRecordDateNormal[0] = date;
		save.arcadeRecordNormal[1] = 3400; save.arcadeRecordDateNormal[1] = date - 86400;
		save.arcadeRecordHard[0] = 4100; save.arcadeRecordDateHard[0] = date;

		string screen = Run("wait 2");
		Assert.Contains("sprite SceneRecordArcade/sprNormal", screen);
		Assert.Contains(Row + "txtDate: 2026/12/01\\n20:15:00", screen);
		// Each row's mileage comes before its date in the screen text, and the rows run in rank
		// order.
		Assert.True(screen.IndexOf("5210m") < screen.IndexOf("2026/12/01") && screen.IndexOf("2026/12/01") < screen.IndexOf("3400m"), screen);
		Assert.True(screen.IndexOf("3400m") < screen.IndexOf("2026/11/30"), screen);

		// One change shows the Hard table alone. A second change comes back to Normal because Very
		// Hard is locked.
		screen = Run("tap btnDiffChange");
		Assert.Contains("sprite SceneRecordArcade/sprHard", screen);
		Assert.DoesNotContain("sprNormal", screen);
		Assert.Contains(Row + "txtNumber: 4100m", screen);
		Assert.DoesNotContain("5210m", screen);

		// Very hard is locked: the button comes back to normal.
		screen = Run("tap btnDiffChange");
		Assert.Contains("sprite SceneRecordArcade/sprNormal", screen);
		Assert.Contains(Row + "txtNumber: 5210m", screen);
	}

	[Theory]
	[InlineData(true, 1114)]
	[InlineData(false, 1115)]
	public void SubmitSendsTheBestRecordShownAndTheDialogTellsTheAnswer(bool hasId, int textId)
	{
		SaveData save = Open("RecordArcade");
		save.playerName = "Kaz";
		save.arcadeRecordHard[0] = 4100;
		save.arcadeRecordHard[1] = 980;
		// An empty ranking id makes the submit fail: the dialog shows text 1115 instead of 1114,
		// and no ranking line is logged.
		if (!hasId) NetRankingManager.SetID(string.Empty);

		// Changing to Hard before submitting makes 4100, that table's best, the record sent rather
		// than 980.
		string screen = Run("wait 2", "tap btnDiffChange", "tap btnSubmit", "wait 2");
		Assert.Contains("txtMessage: " + TextMaster.GetText(textId), screen);
		Assert.Equal(hasId, log.Contains("Ranking: Kaz 4100 on difficulty 1, rank 1"));
		Assert.DoesNotContain("btnOk", Run("tap btnOk", "wait 2"));
	}

	[Fact]
	public void RiderStatisticsShowTheSavedTotalsPageByPage()
	{
		SaveData save = Open("RecordRider");
		// The six totals fill the first six extraIntData slots. The first page shows the first
		// two; after two Next taps, the last page shows the fifth and sixth.
		int[] totals = { 15000, 321, 45, 3, 12, 7 };
		totals.CopyTo(save.extraIntData, 0);

		string screen = Run("wait 20");
		Assert.Contains("txtTotalMileage: 15000m", screen);
		Assert.Contains("txtTotalJumpCount: 321", screen);
		// The transform count is not on the first page.
		Assert.DoesNotContain("txtTotalTransformCount", screen);
		Assert.Contains("button SceneRecordRider/btnScrollPrev (off)", screen);

		screen = Run("tap btnScrollNext", "wait 20", "tap btnScrollNext", "wait 20");
		Assert.Contains("txtPlayCountInArcadeMode: 12", screen);
		Assert.Contains("txtApplicationStartCount: 7", screen);
		// On the last page Next turns off, as Prev did on the first.
		Assert.Contains("button SceneRecordRider/btnScrollNext (off)", screen);
	}

	[Fact]
	public void AchievementsShowTheTextOfAchievedOnesAndHowToGetTheOthers()
	{
		SaveData save = Open("RecordAchievement");
		// Only achievement 3 is achieved. It shows its name, text 1003, and its description, text
		// 1503, and its how-to text 1403 is absent. An unachieved one such as achievement 1 shows
		// how-to text 1401. Exactly one mark is drawn.
		save.achievements[3] = true;

		string screen = Run("wait 2");
		Assert.Contains("txtName: " + TextMaster.GetText(1003), screen);
		Assert.Contains("txtDiscription: " + TextMaster.GetText(1503), screen);
		Assert.Contains("txtDiscription: " + TextMaster.GetText(1401), screen);
		Assert.DoesNotContain(TextMaster.GetText(1403), screen);
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(screen, "sprMark"));
	}

	[Theory]
	[InlineData("RecordTop", "btnArcade", "RecordArcade")]
	[InlineData("RecordTop", "btnRider", "RecordRider")]
	[InlineData("RecordTop", "btnAchievement", "RecordAchievement")]
	[InlineData("RecordTop", "btnBack", "Title")]
	[InlineData("RecordRider", "btnBack", "RecordTop")]
	[InlineData("RecordGameCenter", "btnBack", "RecordTop")]
	[InlineData("RecordAchievement", "btnBack", "Title")]
	public void ButtonsLeadToTheirScreens(string scene, string button, string next)
	{
		Open(scene);
		// None of these scenes draws a Game Center button.
		Assert.DoesNotContain("btnGameCenter", Run("wait 2"));
		// The screen text begins with a line naming the scene now loaded.
		Assert.StartsWith("scene: " + next + "\n", Run("tap " + button, "wait 2"));
	}

	[Fact]
	public void GameCenterScreenOpensTheAchievementsAndTheLeaderboard()
	{
		Open("RecordGameCenter");
		// Each tap is checked only through the log line naming the Game Center view it asked for.
		Run("wait 2", "tap btnAchievement", "tap btnRanking");
		Assert.Contains("GameCenter: showAchievements", log);
		Assert.Contains("GameCenter: showLeaderboard 1 AllTime", log);
	}
}
