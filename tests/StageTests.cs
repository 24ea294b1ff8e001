/*
 * These tests drive stage scenes with semicolon-separated script commands and check the results in
 * SaveData, GameStageManager and the log. Two tests round-trip stage data through
 * StageSeqSerializer: one writes an edited copy and reads it back, and one reads inline XML that
 * contains an object type the serializer does not know. The last test counts the ring animations
 * that the belt tester plays.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

// Job 12 (the stage test and the stage run), job 15 (stage files), job 16 (the belt tester), and the stage
// difficulty screen.
public class StageTests : GameTest
{
	static void Run(string commands)
	{
		ScriptRunner runner = new ScriptRunner();
		// Each command between semicolons runs in order on the same runner, so a wait finishes
		// before the next tap is sent.
		foreach (string line in commands.Split(';')) runner.Execute(line);
	}

	[Fact]
	public void StageTestListsTheShippedStageAndPlaysTheChosenOneToItsGoal()
	{
		Scenes.Register();
		Engine.LoadScene("StageTest");
		Run("wait 2;tap StageItem(Clone)");
		Assert.Contains("text SceneStageTest/listStageFiles/StageItem(Clone)/label: stage_test1", ScriptRunner.Screen());
		Assert.Contains("text SceneStageTest/labelStageName: stage_test1", ScriptRunner.Screen());
		Run("tap btnStart;wait 3");
		Assert.Equal("stage_test1", SaveData.main.stageName);
		GameStageManager stage = GameStageManager.main;
		Assert.Equal((GameMode.Stage, 300f), (SaveData.main.gameMode, stage.gridToGoal));
		Run("tap btnRetry");
		// Retry only becomes active once the stage has ended. Until then the tap is rejected and
		// logged.
		Assert.Contains("no active control btnRetry", log);
		// Frames run until the stage reports completion, with a limit of 900 so that a stage that
		// never finishes fails the asserts instead of hanging the test.
		for (int i = 0; i < 900 && !stage.completed; i++) Engine.RunFrame();
		Assert.Equal(GameStageManager.Result.StageClear, stage.result);
		Assert.True(stage.totalRunGrid >= 300f);
		Run("wait 1;tap btnRetry;wait 1");
		Assert.False(stage.completed);
		// After Retry the distance starts again from zero, so less than one grid means the run was
		// reset rather than continued.
		Assert.True(stage.totalRunGrid < 1f);
		// The return trip is expected to lead back to the StageTest scene that opened the stage.
		Run("wait 700;tap btnReturn;wait 1");
		Assert.Equal("StageTest", Application.loadedLevelName);
	}

	[Fact]
	public void StageDifficultyTakesNoChoiceUntilTheButtonsSlideIn()
	{
		Scenes.Register();
		Engine.LoadScene("StageDifficulty");
		Run("wait 1;tap btnHard");
		// One frame after loading, the buttons are still sliding in, so the tap is rejected and
		// Back is not yet among the controls on screen.
		Assert.Contains("no active control btnHard", log);
		Assert.DoesNotContain("button SceneStageDifficulty/btnBack", ScriptRunner.Screen());
		Run("wait 10;tap btnHard");
		Assert.Equal(StageDifficulty.Hard, SaveData.main.stageDifficulty);
		Assert.Contains(log, line => line.Contains("'StageSelect'"));
	}

	[Fact]
	public void StageWrittenIsReadBackTheSame()
	{
		StageSeqData stage = new StageSeqData();
		StageSeqSerializer serializer = new StageSeqSerializer();
		serializer.stageSeqData = stage;
		serializer.path = "Stages/stage_test1";
		Assert.True(serializer.ReadFromResource());
		stage.worldIndex = 2;
		stage.timeScale = 1.5f;
		stage.heightBiasEnabled = true;
		stage.heightBiasMin = -40;
		stage.heightBiasMax = 60;
		serializer.path = Path.Combine(Application.persistentDataPath, "stage.xml");
		Directory.CreateDirectory(Application.persistentDataPath);
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The file is written under de-DE, which writes decimals with a comma, for example 1,5
		// instead of 1.5. The read-back checks that timeScale still returns as 1.5. Only Write
		// runs under this culture, and the old culture is put back before Read.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		serializer.Write();
		CultureInfo.CurrentCulture = culture;

		StageSeqData read = new StageSeqData();
		serializer.stageSeqData = read;
		serializer.Read();
		Assert.Equal((stage.worldIndex, stage.timeScale, stage.scrollScale, stage.dataLength, stage.gridToGoal),
			(read.worldIndex, read.timeScale, read.scrollScale, read.dataLength, read.gridToGoal));
		Assert.Equal((true, -40, 60), (read.heightBiasEnabled, read.heightBiasMin, read.heightBiasMax));
		Assert.Equal(stage.heightField, read.heightField);
		Assert.Equal(stage.objectCommandList, read.objectCommandList);
		Assert.Equal(300, read.gridToGoal);

		// The list is filled with rocks keyed from grid 1000 upward until it holds one more than
		// objectCount entries. This lets the copy constructor be checked on a list larger than
		// that count.
		for (int grid = 1000; read.objectCommandList.Count <= StageSeqData.objectCount; grid++)
			read.objectCommandList.Add(grid, new StageObjectCommand((int)StageObjectType.Rock, grid, 0, 0));
		StageSeqData copy = new StageSeqData(read);
		Assert.Equal((read.worldIndex, read.timeScale, read.dataLength, read.gridToGoal, read.heightBiasMax),
			(copy.worldIndex, copy.timeScale, copy.dataLength, copy.gridToGoal, copy.heightBiasMax));
		Assert.Equal(read.objectCommandList, copy.objectCommandList);
	}

	[Fact]
	public void UnknownObjectTypeReadsAsNone()
	{
		StageSeqData stage = new StageSeqData();
		StageSeqSerializer serializer = new StageSeqSerializer();
		serializer.stageSeqData = stage;
		// The header gives datalength 2, and the heightfield text must supply two values for it.
		// The objects are listed out of grid order on purpose.
		serializer.ReadFromTextAsset(new TextAsset("s", Encoding.UTF8.GetBytes(
			"<stageseq><header><datalength>2</datalength></header><heightfield>yADIAA==</heightfield>" +
			"<objects><object type=\"ufo\" grid=\"1\" param0=\"5\" param1=\"0\" /><object type=\"rock\" grid=\"0\" param0=\"5\" param1=\"0\" /></objects></stageseq>")));
		// The list is indexed by grid, so index 1 is the ufo entry and index 0 is the rock. The
		// unknown type reads as None instead of failing the whole read.
		Assert.Equal((int)StageObjectType.None, stage.objectCommandList[1].type);
		Assert.Equal((int)StageObjectType.Rock, stage.objectCommandList[0].type);
		Assert.Equal(new ushort[] { 200, 200 }, new[] { stage.heightField[0], stage.heightField[1] });
	}

	[Fact]
	public void BeltTesterPlaysTheTransformThenTheDragonSummonInALoop()
	{
		Scenes.Register();
		Engine.LoadScene("BeltTest");
		PackedSprite ring = GameObject.Find("sprRing1").GetComponent<PackedSprite>();
		List<int> shown = new List<int>();
		for (int i = 0; i < 160; i++) {
			Engine.RunFrame();
			int anim = ring.IsHidden() ? -1 : ring.CurAnimIndex;
			// Frames where the ring is hidden are skipped, and an index is only added when it
			// differs from the last one added. A run of frames with the same animation therefore
			// counts once.
			if (anim >= 0 && (shown.Count == 0 || shown[shown.Count - 1] != anim)) shown.Add(anim);
		}
		// The third entry is Flame again, which shows that the sequence starts over after the
		// dragon summon.
		Assert.Equal(new[] { (int)GamePlayer.Style.Flame, (int)GamePlayer.Style.Dragon, (int)GamePlayer.Style.Flame }, shown);
	}
}
