/*
 * Runs the how-to, settings and wallpaper screens with ScriptRunner taps, text entry and waits,
 * then reads results from ScriptRunner.Screen(), the log and SaveData.main. Load sets the
 * full-version flag between loading a scene and its first frame. Settings tests save by tapping
 * Back, then call Engine.Reset() and load the scene again, so what they read back comes from the
 * test's own save folder set up by GameTest.
 */
using UnityEngine;
using Xunit;

// Jobs 3, 4 and 5: the how-to pages, the settings screen and the wallpaper present screen.
public class MenuTests : GameTest
{
	readonly ScriptRunner _run = new ScriptRunner();

	/// <summary>Loads the scene; fullVersion opens the trial check before the scene starts.</summary>
	static void Load(string scene, bool fullVersion)
	{
		Scenes.Register();
		Engine.LoadScene(scene);
		if (fullVersion) SaveData.main.extraIntData[(int)ExtraDataItem.FullVersionUnlocked] = 1;
		// One frame starts the scene with the flag already in place.
		Engine.RunFrame();
	}

	void Run(params string[] lines)
	{
		// Runs the lines in order on the one runner this test owns.
		foreach (string line in lines) _run.Execute(line);
	}

	[Theory]
	[InlineData("TitleHowTo", true, 1201, 10)]
	[InlineData("TitleHowToTrial", false, 1301, 6)]
	public void HowToPagesComeFromTheTextTableAndTheArrowsStopAtTheEnds(string scene, bool fullVersion, int firstText, int pages)
	{
		Load(scene, fullVersion);
		UIScrollList list = Object.FindObjectOfType<SceneTitleHowTo>().listMain;
		// One page per text row from firstText on: the full version has 10 pages from 1201, the
		// trial 6 from 1301. Prev is off on the first page.
		Assert.Equal(pages, list.Count);
		Assert.False(Object.FindObjectOfType<SceneTitleHowTo>().btnArrowPrev.AcceptsInput);
		for (int page = 0; page < pages; page++) {
			Assert.Equal(page, list.SnappedItem.Index);
			Assert.Contains("listMain/page" + (page + 1) + "/text: " + TextMaster.GetText(firstText + page), ScriptRunner.Screen());
			// Each page is checked, then Next is tapped with 20 frames for the list to snap. The
			// last of these taps comes on the final page.
			Run("tap btnArrowNext", "wait 20");
		}
		// On the final page Next is inactive, so that last tap is refused and logged.
		Assert.Contains("no active control btnArrowNext", log);
		Run("tap btnArrowPrev", "wait 20");
		// One Prev from the last page goes back one: with 10 pages, index 9 becomes 8.
		Assert.Equal(pages - 2, list.SnappedItem.Index);
	}

	[Fact]
	public void ANameWithABadCharacterIsRefusedWithTheErrorDialog()
	{
		Load("TitleSettings", false);
		// The star makes the name invalid. The error dialog shows text 1103, and both the field
		// and the save keep the default name.
		Run("text txtfPlayerName Bad*Name");
		Assert.Contains("SceneDialogBox/txtMessage: " + TextMaster.GetText(1103), ScriptRunner.Screen());
		Assert.Contains("txtfPlayerName/text: Rider", ScriptRunner.Screen());
		Assert.Equal("Rider", SaveData.main.playerName);
		Run("tap btnOk");
		Assert.DoesNotContain("SceneDialogBox/txtMessage", ScriptRunner.Screen());
	}

	[Theory]
	[InlineData("Kaz the Rider", "Kaz the Rider")]
	[InlineData("Kaz the Rider of Wind", "Kaz the Rider of")]	// cut to its 16-character field
	public void SettingsAreSavedOnBackAndReadAtTheNextStart(string name, string saved)
	{
		Load("TitleSettings", false);
		// One BGM step down takes the volume from 10 to 9, applied at once as 0.9 on the first
		// audio source. SE up and then down ends at 9.
		Run("text txtfPlayerName " + name, "tap btnBgmDown", "tap btnSeUp", "tap btnSeDown", "tap btnMileageOff");
		Assert.Equal(0.9f, AudioManager.main.AudioElements[0].audioSource.volume, 3);
		Run("tap btnBack");
		// Engine.Reset() drops the scene, so the next load reads the settings back from the save
		// folder.
		Engine.Reset();
		Load("TitleSettings", false);
		string screen = ScriptRunner.Screen();
		// A newline is added after both, so the saved name must end its line: with 21 characters
		// typed, only the first 16 remain.
		Assert.Contains("txtfPlayerName/text: " + saved + "\n", screen + "\n");
		Assert.Contains("txtBgmVolume: 9", screen);
		Assert.Contains("txtSeVolume: 9", screen);
		Assert.Contains("btnMileageOff (checked)", screen);
		Assert.False(SaveData.main.visibleMileage);
	}

	[Fact]
	public void ResetAsksTwiceThenRestoresTheInitialSave()
	{
		Load("TitleSettings", false);
		Run("text txtfPlayerName Kaz", "tap btnBgmDown", "tap btnBack");
		Engine.Reset();
		Load("TitleSettings", false);
		// No leaves the changed name in place.
		Run("tap btnInitialize", "tap btnNo", "wait 2");
		Assert.Equal("Kaz", SaveData.main.playerName);
		// The first Yes brings the second question, text 1101. A second Yes and OK reset the save
		// and return to Title.
		Run("tap btnInitialize", "tap btnYes");
		Assert.Contains("txtMessage: " + TextMaster.GetText(1101), ScriptRunner.Screen());
		Run("tap btnYes", "tap btnOk", "wait 2");
		Assert.Equal("Title", Application.loadedLevelName);
		Engine.Reset();
		Load("TitleSettings", false);
		// After reloading, the name is back to text 1 and the BGM volume to 10.
		Assert.Equal(TextMaster.GetText(1), SaveData.main.playerName);
		Assert.Equal(10, SaveData.main.volumeBgm);
	}

	[Fact]
	public void OnlyAnUnlockedWallpaperOpensItsAddress()
	{
		Scenes.Register();
		Engine.LoadScene("TitlePresent");
		// With the full version and a Hard best of 3000, the first three wallpapers open nothing.
		// Desert opens its address with the ranking id and wallpaper id 2, then returns to Title.
		SaveData.main.extraIntData[(int)ExtraDataItem.FullVersionUnlocked] = 1;
		SaveData.main.extraIntData[(int)ExtraDataItem.BestRecordInArcadeHard] = 3000;
		Engine.RunFrame();
		Run("tap btnWallpaperForest", "tap btnWallpaperOcean", "tap btnWallpaperLuminous");
		Assert.DoesNotContain(log, line => line.StartsWith("OpenURL"));
		Run("tap btnWallpaperDesert", "wait 2");
		Assert.Contains("OpenURL: http://wallpaper.example/dl_wallpaper.php?id=" + SaveData.main.rankingUid + "&wpid=2", log);
		Assert.Equal("Title", Application.loadedLevelName);
	}
}
