/*
 * These tests load the logo and title scenes and drive them with ScriptRunner commands. They check
 * which scene gets loaded, what appears in the log, what is on screen, and which buttons are
 * hidden. They also read back a SaveData counter after a reset. The title tests set the
 * full-version flag in SaveData.main after the scene loads and before the 40-frame wait that comes
 * ahead of any tap or check.
 */
using UnityEngine;
using Xunit;

// Job 1 (logo splash) and job 2 (title menu).
public class TitleTests : GameTest
{
	readonly ScriptRunner _runner = new ScriptRunner();

	/// <summary>
	/// The search goes through every root, and the true argument includes inactive children, so
	/// hidden buttons are found too. The first component with a matching name is returned, or null
	/// if none matches.
	/// </summary>
	static T Find<T>(string name) where T : Component
	{
		foreach (GameObject root in Engine.Roots())
			foreach (T c in root.GetComponentsInChildren<T>(true))
				if (c.name == name) return c;
		return null;
	}

	[Fact]
	public void LogoCountsTheLaunchTellsTheAdStoreAndGoesToTitle()
	{
		Scenes.Register();
		Engine.LoadScene("TitleLogo");
		_runner.Execute("wait 200");

		Assert.Equal("Title", Application.loadedLevelName);
		Assert.Contains(log, l => l.StartsWith("AdStore: track launch"));
		Engine.Reset();
		// A new SaveData is created after the reset, so the launch count of 1 must have been
		// written by the logo scene, not just held in memory.
		SaveData reloaded = new GameObject("SaveData").AddComponent<SaveData>();
		Assert.Equal(1, reloaded.extraIntData[(int)ExtraDataItem.ApplicationStartCount]);
	}

	[Theory]
	[InlineData("btnArcade", false, "StyleSelect")]
	[InlineData("btnSettings", false, "TitleSettings")]
	[InlineData("btnHowTo", false, "TitleHowToTrial")]
	[InlineData("btnHowTo", true, "TitleHowTo")]
	[InlineData("btnRecord", true, "RecordAchievement")]
	[InlineData("btnWallpaper", true, "TitlePresent")]
	public void EachButtonLeadsToItsScene(string button, bool fullVersion, string scene)
	{
		Scenes.Register();
		Engine.LoadScene("Title");
		// The flag is set after LoadScene but before the wait, so the title menu has the wanted
		// trial or full state when the button is tapped.
		SaveData.main.extraIntData[(int)ExtraDataItem.FullVersionUnlocked] = fullVersion ? 1 : 0;
		SaveData.main.extraIntData[(int)ExtraDataItem.BestRecordInArcadeNormal] = 3000;
		_runner.Execute("wait 40");
		_runner.Execute("tap " + button);
		_runner.Execute("wait 3");
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void EscapeAsksToQuitAndYesQuits()
	{
		Scenes.Register();
		Engine.LoadScene("Title");
		_runner.Execute("wait 40");
		_runner.Execute("key Escape");
		_runner.Execute("wait 2");
		// The quit dialog sits under SingletonManager rather than under the title scene, so the
		// full path is checked.
		Assert.Contains("button SingletonManager/SceneDialogBox/btnYes", ScriptRunner.Screen());

		_runner.Execute("tap btnYes");
		Assert.True(Engine.quitRequested);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheTrialHidesRecordAndShowsTheBanner(bool fullVersion)
	{
		Scenes.Register();
		Engine.LoadScene("Title");
		SaveData.main.extraIntData[(int)ExtraDataItem.FullVersionUnlocked] = fullVersion ? 1 : 0;
		_runner.Execute("wait 40");

		// The two buttons are opposites: the trial hides Record and shows the banner, and the full
		// version does the reverse.
		Assert.Equal(!fullVersion, Find<UIButton>("btnRecord").IsHidden());
		Assert.Equal(fullVersion, Find<UIButton>("btnBanner").IsHidden());
	}
}
