/*
 * Ends arcade runs and works through the result overlay, its dialogs, the result screen and the
 * share buttons, then tests the SaveData record, achievement and unlock rules directly. EndRun
 * loads GameArcade and lets a callback fill SaveData before the first frame. It then waits, kills
 * the player and taps the screen so the overlay's buttons are ready. Dialogs closes each dialog in
 * turn and counts them. NewSaveData builds a bare SaveData, which the rule tests use and which
 * also reads back what a run saved.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 6, 9 and 10: a finished arcade run recorded, the result overlay and screen, their dialogs,
// the information screen after a trial run, and sharing; and the SaveData rules under them.
public class ResultTests : GameTest
{
	readonly ScriptRunner _runner = new ScriptRunner();

	static SaveData NewSaveData()
	{
		return new GameObject("SaveData").AddComponent<SaveData>();
	}

	/// <summary>A GameArcade run ended by the player's death, up to the result overlay's buttons.</summary>
	GameStageManager EndRun(bool fullVersion, Action<SaveData> before = null)
	{
		Scenes.Register();
		Engine.LoadScene("GameArcade");
		if (fullVersion) SaveData.main.extraIntData[(int)ExtraDataItem.FullVersionUnlocked] = 1;
		// The callback runs after the load but before any frame, so its records are in place when
		// the run starts.
		if (before != null) before(SaveData.main);
		_runner.Execute("wait 40");
		// The player is killed 40 frames into the run; 60 more frames let the result overlay come
		// up before the tap.
		GameStageManager.main.player.RequestDead();
		_runner.Execute("wait 60");
		_runner.Execute("tap btnScreen");
		return GameStageManager.main;
	}

	int Dialogs()
	{
		int count = 0;
		// Taps OK as long as a dialog's OK button is on screen, waiting 2 frames each time for the
		// next one, and returns how many were closed.
		for (; ScriptRunner.Screen().Contains("SceneDialogBox/btnOk"); count++) {
			_runner.Execute("tap btnOk");
			_runner.Execute("wait 2");
		}
		return count;
	}

	[Fact]
	public void AFinishedRunIsRecordedAtItsRankAndDateAndRetryStartsANewOne()
	{
		// With 5000 and 10 on the Normal table, the run's mileage lands between them at rank 2 and
		// pushes 10 to third.
		GameStageManager stage = EndRun(true, save => { save.arcadeRecordNormal[0] = 5000; save.arcadeRecordNormal[1] = 10; });
		SaveData save = SaveData.main;
		int mileage = (int)stage.totalRunGrid, now = SaveData.DateTimeToSecond(DateTime.Now);
		Assert.Equal(new[] { 5000, mileage, 10 }, save.arcadeRecordNormal.Take(3));
		// The 30-second window allows for the time between the record being stamped and now being
		// read.
		Assert.InRange(save.arcadeRecordDateNormal[1], now - 30, now);
		Assert.InRange(save.extraIntData[(int)ExtraDataItem.MostRecentryPlayTime0], now - 30, now);
		Assert.Equal(mileage, save.extraIntData[(int)ExtraDataItem.TotalMileage]);
		Assert.Equal(mileage, save.extraIntData[(int)ExtraDataItem.BestRecordInArcadeNormal]);
		Assert.Equal(1, save.extraIntData[(int)ExtraDataItem.PlayCountInArcadeMode]);
		Assert.Equal(2, Get<SceneResultArcade>().scoreRank);
		Assert.Contains("SceneResultArcade/theScore/txtMileage: " + mileage + "m", ScriptRunner.Screen());

		Dialogs();
		_runner.Execute("tap SceneResultArcade/btnRetry");
		_runner.Execute("wait 30");
		// Retry restarts in the same scene: 30 frames later the run is going, has covered 1 to 30
		// grid units, and the overlay is hidden.
		Assert.False(stage.completed);
		Assert.InRange(stage.totalRunGrid, 1f, 30f);
		Assert.False(Get<SceneResultArcade>().gameObject.active);
	}

	[Theory]
	[InlineData(false, "btnBack", "TitleInformation")]
	[InlineData(true, "btnBack", "StyleSelect")]
	[InlineData(true, "btnRetry", "GameArcade")]
	public void BackOnTheOverlayShowsTheResultScreenWhoseButtonsLeadOn(bool fullVersion, string button, string scene)
	{
		GameStageManager stage = EndRun(fullVersion);
		Dialogs();
		_runner.Execute("tap SceneResultArcade/btnBack");
		_runner.Execute("wait 20");
		Assert.Contains("SceneResult/objScore/txtMileage: " + (int)stage.totalRunGrid + "m", ScriptRunner.Screen());
		_runner.Execute("tap SceneResult/" + button);
		// In the trial, Back leads to the information screen and its Next to Title. In the full
		// version, Back goes to the difficulty select and Retry to a new arcade run.
		Assert.Equal(scene, Application.loadedLevelName);
		if (scene == "TitleInformation") {
			_runner.Execute("tap btnNext");
			Assert.Equal("Title", Application.loadedLevelName);
		}
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void UnlocksAndAchievementsAreShownOneAfterAnotherAndSavedOnlyInTheFullVersion(bool fullVersion)
	{
		EndRun(fullVersion, save => {
			// Hard is relocked and the Normal best set to 3000, Hard's unlock threshold, so ending
			// a full-version run unlocks Hard.
			save.difficultyUnlock[1] = false;
			save.extraIntData[(int)ExtraDataItem.BestRecordInArcadeNormal] = 3000;
		});
		// The first dialog is the unlock message; in the trial no dialog shows and the message
		// stays empty.
		Assert.Equal(fullVersion ? "あたらしいなんいどがかいほうされました" : "", Get<SceneDialogBox>().message);
		// The full version shows five dialogs; afterwards the box still holds the last one, an
		// achievement with text 1012.
		Assert.Equal(fullVersion ? 5 : 0, Dialogs());
		Assert.Contains(fullVersion ? "Achievement unlocked: " + TextMaster.GetText(1012) : "", Get<SceneDialogBox>().message);
		SaveData save = SaveData.main;
		Assert.Equal(fullVersion, save.difficultyUnlock[1]);
		Assert.Equal(fullVersion, save.achievements[1] && save.achievements[2] && save.achievements[3] && save.achievements[12]);
		// A fresh SaveData reads what was saved: the unlock, achievement 12 and the play count
		// persist only in the full version.
		SaveData saved = NewSaveData();
		Assert.Equal(fullVersion, saved.difficultyUnlock[1] && saved.achievements[12]);
		Assert.Equal(fullVersion ? 1 : 0, saved.extraIntData[(int)ExtraDataItem.PlayCountInArcadeMode]);
	}

	[Fact]
	public void EachShareButtonOpensItsAddressWithTheTextAndTheScore()
	{
		GameStageManager stage = EndRun(false);
		// The expected share text is table text 1628 with {0} replaced by the mileage, then
		// URL-escaped.
		string text = WWW.EscapeURL(TextMaster.GetText(1628).Replace("{0}", ((int)stage.totalRunGrid).ToString()));
		string[] buttons = { "btnTwitter", "btnFacebook", "btnMixi", "btnLINE" };
		string[] addresses = { "https://twitter.com/intent/tweet?text=", "http://www.facebook.com/dialog/feed?", "https://mixi.jp/simplepost/voice?status=", "http://line.naver.jp/msg/text/" };
		for (int i = 0; i < buttons.Length; i++) {
			_runner.Execute("tap SceneResultArcade/SceneSocial/" + buttons[i]);
			// The newest OpenURL line after each tap must start with that button's address and
			// carry the text.
			string url = log.Last(line => line.StartsWith("OpenURL: "));
			Assert.StartsWith("OpenURL: " + addresses[i], url);
			Assert.Contains(text, url);
			// Casting i works only while the buttons array keeps the order of SocialContainer's
			// values.
			Assert.True(Get<SceneSocial>().CheckSubmitState((SceneSocial.SocialContainer)i));
		}
		// Sharing sets the posted flag to 1, the value achievement 13 checks for.
		Assert.Equal(1, SaveData.main.extraIntData[(int)ExtraDataItem.IsSNSPosted]);
		Assert.True(SaveData.main.isSocialLinked);
	}

	[Fact]
	public void ARecordTakesItsRankInTheTableOfItsDifficultyAheadOfAnEqualOne()
	{
		SaveData save = NewSaveData();
		save.stageDifficulty = StageDifficulty.Hard;
		// The Hard table holds 2000 down to 100 in steps of 100. A new 1800 ties at rank 3 and
		// goes ahead of the old one, pushing the rest down, so 100 drops off and 200 is last.
		for (int i = 0; i < 20; i++) save.arcadeRecordHard[i] = 2000 - i * 100;
		Assert.Equal(3, save.TrySetArcadeRecord(1800));
		Assert.Equal(new[] { 2000, 1900, 1800, 1800, 1700 }, save.arcadeRecordHard.Take(5));
		Assert.Equal(200, save.arcadeRecordHard[19]);
		// 100 now ranks below all 20 rows, and TrySetArcadeRecord returns 21.
		Assert.Equal(21, save.TrySetArcadeRecord(100));
		// Only the table of the current difficulty changes.
		Assert.Equal(0, save.arcadeRecordNormal.Sum() + save.arcadeRecordVeryHard.Sum());
	}

	[Theory]
	[InlineData(1, ExtraDataItem.PlayCountInArcadeMode, 1)]
	[InlineData(2, ExtraDataItem.BestRecordInArcadeNormal, 1000)]
	[InlineData(3, ExtraDataItem.BestRecordInArcadeNormal, 3000)]
	[InlineData(4, ExtraDataItem.BestRecordInArcadeNormal, 5000)]
	[InlineData(5, ExtraDataItem.BestRecordInArcadeHard, 2000)]
	[InlineData(6, ExtraDataItem.BestRecordInArcadeHard, 4000)]
	[InlineData(7, ExtraDataItem.BestRecordInArcadeHard, 6000)]
	[InlineData(8, ExtraDataItem.BestRecordInArcadeVeryHard, 2000)]
	[InlineData(9, ExtraDataItem.BestRecordInArcadeVeryHard, 5000)]
	[InlineData(10, ExtraDataItem.BestRecordInArcadeVeryHard, 10000)]
	[InlineData(11, ExtraDataItem.TotalGhoulBeats, 50)]
	[InlineData(12, ExtraDataItem.TotalMileage, 300000)]
	[InlineData(13, ExtraDataItem.IsSNSPosted, 1)]
	public void AnAchievementIsFlaggedOnceAtItsThreshold(int id, ExtraDataItem item, int threshold)
	{
		SaveData save = NewSaveData();
		save.extraIntData[(int)ExtraDataItem.FullVersionUnlocked] = 1;
		// One below the threshold does not flag the achievement. At the threshold, the first call
		// flags it and returns true, and a repeat returns false. For example, achievement 3 fails
		// at a Normal best of 2999 and passes at 3000.
		save.extraIntData[(int)item] = threshold - 1;
		Assert.False(save.CheckAndFlagAchievement(id));
		save.extraIntData[(int)item] = threshold;
		Assert.True(save.CheckAndFlagAchievement(id));
		Assert.False(save.CheckAndFlagAchievement(id));
		Assert.True(save.achievements[id]);
	}

	[Theory]
	[InlineData(StageDifficulty.Hard, ExtraDataItem.BestRecordInArcadeNormal, 3000)]
	[InlineData(StageDifficulty.VeryHard, ExtraDataItem.BestRecordInArcadeHard, 5000)]
	public void ADifficultyIsUnlockedOnceAtItsThreshold(StageDifficulty difficulty, ExtraDataItem item, int threshold)
	{
		SaveData save = NewSaveData();
		save.difficultyUnlock[(int)difficulty] = false;
		// Hard opens when the Normal best reaches 3000, and Very Hard when the Hard best reaches
		// 5000. A repeat call returns false once the difficulty is open.
		save.extraIntData[(int)item] = threshold - 1;
		Assert.False(save.CheckAndFlagUnlock(difficulty));
		save.extraIntData[(int)item] = threshold;
		Assert.True(save.CheckAndFlagUnlock(difficulty));
		Assert.False(save.CheckAndFlagUnlock(difficulty));
		Assert.True(save.DifficultyIsUnlocked(difficulty));
	}

	static T Get<T>() where T : Component
	{
		// Roots are searched in order, and passing true includes inactive children, so a hidden
		// overlay is still found; returns the first match, or null if none.
		foreach (GameObject root in Engine.Roots()) {
			T[] found = root.GetComponentsInChildren<T>(true);
			if (found.Length > 0) return found[0];
		}
		return null;
	}
}
