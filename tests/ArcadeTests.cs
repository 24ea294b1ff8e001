using UnityEngine;
using Xunit;

// Jobs 7 and 8: the difficulty select and the arcade run, and the rules the run rests on.
public class ArcadeTests : GameTest
{
	/// <summary>
	/// Sends script lines such as taps and waits; xUnit builds a new test class per test, so each
	/// test gets its own runner.
	/// </summary>
	readonly ScriptRunner _runner = new ScriptRunner();

	/// <summary>
	/// Advances the engine by whole frames; a count of zero or less runs none.
	/// </summary>
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Engine.RunFrame();
	}

	/// <summary>The GameArcade scene, loaded and run until the first run has begun.</summary>
	static GameStageManager StartRun(bool fullVersion = false)
	{
		// Fixing the seed before the scene loads makes anything drawn from UnityEngine.Random
		// repeat between runs, so distances and deaths come out the same each time.
		Random.seed = 5;
		Scenes.Register();
		Engine.LoadScene("GameArcade");
		// The flag is set after LoadScene but before any frame has run, so the scene already sees
		// it when it starts.
		if (fullVersion) SaveData.main.extraIntData[(int)ExtraDataItem.FullVersionUnlocked] = 1;
		// Three frames let the scene start and the run begin before GameStageManager.main is read.
		Frames(3);
		return GameStageManager.main;
	}

	/// <summary>A stage object on the grid the player stands on.</summary>
	static void Spawn(GameStageManager stage, StageObjectType type, int param0, int param1)
	{
		// The command's grid is the column the player stands on, converted from the player's view
		// position. param0 and param1 are passed through unchanged for the object type to read.
		StageObjectCommand command = new StageObjectCommand((int)type, stage.ViewPositionToGrid(stage.player.positionX), param0, param1);
		StageObjectManager.main.SpawnObject(ref command);
	}

	static string Text(string path)
	{
		// Looks the text up by path under the Run object; if Run or the child is absent, the null
		// lookup throws and fails the test.
		return GameObject.Find("Run").transform.Find(path).GetComponent<SpriteText>().Text;
	}

	[Fact]
	public void AnUnlockedDifficultyStartsARunOnItAndALockedOneExplainsHowToOpenIt()
	{
		Scenes.Register();
		// The full-version flag is set before the 20-frame wait, so the select screen starts with
		// it in place.
		Engine.LoadScene("StyleSelect");
		SaveData.main.extraIntData[(int)ExtraDataItem.FullVersionUnlocked] = 1;
		_runner.Execute("wait 20");
		// Very Hard is locked, so the tap shows its unlock requirement instead of starting a run;
		// OK closes that message.
		_runner.Execute("tap btnVeryHardLocked");
		Assert.Contains("Run 5000 m on Hard", ScriptRunner.Screen());
		_runner.Execute("tap btnOk");
		// Hard is open, so the tap loads the arcade scene at once and stores the difficulty and
		// world 1, area 1 in SaveData.
		_runner.Execute("tap btnHard");
		Assert.Equal("GameArcade", Application.loadedLevelName);
		Assert.Equal(StageDifficulty.Hard, SaveData.main.stageDifficulty);
		Assert.Equal((1, 1), (SaveData.main.stageWorldIndex, SaveData.main.stageAreaIndex));
	}

	[Fact]
	public void ARunScrollsCountsMileageAndTimeAndEndsInGameOverWhenThePlayerDies()
	{
		GameStageManager stage = StartRun();
		// The course loads its parts as the scene starts and logs how many.
		Assert.Contains("Load 24 Parts", log);
		Frames(90);
		Assert.True(stage.totalRunGrid > 40f && stage.totalRunTime > 2.9f);
		// The mileage text shows the grid count truncated to an int, so 41.7 grid reads 41m.
		Assert.Equal((int)stage.totalRunGrid + "m", Text("theMileage/txtMileage"));
		Assert.StartsWith("00:02:", Text("theTime"));

		// The loop is capped at 9000 frames, so a run that never ends fails the asserts below
		// instead of hanging. With no input, the player dies.
		for (int i = 0; i < 9000 && !stage.completed; i++) Engine.RunFrame();
		Assert.Equal(GameStageManager.Result.GameOver, stage.result);
		Assert.True(stage.player.dead);
		// Two more frames let the result overlay appear and fill in its mileage.
		Frames(2);
		Assert.Equal((int)stage.totalRunGrid + "m", Text("SceneResultArcade/theScore/txtMileage"));
	}

	[Fact]
	public void TheRivalStaysHiddenUntilAMarkerCallsItInAndIsGoneOnceItHasEndedTheRun()
	{
		GameStageManager stage = StartRun();
		// Nothing named theRival is drawn until a Rival command has been spawned.
		Assert.DoesNotContain("theRival", ScriptRunner.Screen());
		Spawn(stage, StageObjectType.Rival, 0, 1);
		Frames(10);
		Assert.Contains("sprite Run/theRival/actor/form1", ScriptRunner.Screen());

		// Gives the rival up to 300 frames to end the run by killing the player.
		for (int i = 0; i < 300 && !stage.completed; i++) Engine.RunFrame();
		Assert.True(stage.player.dead);
		// Clearing the log makes the last check see only lines written during the next 60 frames.
		log.Clear();
		Frames(60);
		Assert.DoesNotContain("theRival", ScriptRunner.Screen());
		// Once the run is over, the rival's music and its form changes have both stopped.
		Assert.DoesNotContain("bgm: bgm_game2", ScriptRunner.Screen());
		Assert.DoesNotContain(log, line => line.StartsWith("active form"));
	}

	[Fact]
	public void AJumpLeavesTheGroundAndNoMoreThanThreeJumpsAreMadeInTheAir()
	{
		GameStageManager stage = StartRun();
		// Ground height is read before the first tap; one tap already lifts the player above it.
		float ground = stage.player.positionY;
		_runner.Execute("tap btnJump");
		Assert.True(stage.player.positionY > ground);
		// After four taps in all, jumpCount stays at 3, so at least one of them was refused.
		for (int i = 0; i < 3; i++) _runner.Execute("tap btnJump");
		Assert.Equal(3f, stage.player.jumpCount);
	}

	[Fact]
	public void AStyleRingChangesTheStyleThroughTheBeltAndStocksTheOldOne()
	{
		GameStageManager stage = StartRun();
		// The transform is under way 10 frames after the ring, but the style is still the starting
		// Flame. Sixty frames later it is Water, and Flame sits in the belt's first stock slot.
		Spawn(stage, StageObjectType.StyleRing, 200, 2);
		Frames(10);
		Assert.True(stage.player.isTransformAnim);
		Assert.Equal(GamePlayer.Style.Flame, stage.player.style);
		Frames(60);
		Assert.Equal(GamePlayer.Style.Water, stage.player.style);
		Assert.False(stage.player.isTransformAnim);
		Assert.Equal(1, GameInputRing.main.stocks);
		Assert.Equal(GamePlayer.Style.Flame, GameInputRing.main.styles[0]);
	}

	[Fact]
	public void AfterADragonRingTakenMidTransformARingCanBeUsedAgain()
	{
		GameStageManager stage = StartRun();
		Spawn(stage, StageObjectType.StyleRing, 200, 2);
		Frames(5);
		// The dragon ring is taken 5 frames after the style ring, while that transform is still
		// running.
		Spawn(stage, StageObjectType.DragonRing, 200, 0);
		Frames(5);
		Assert.True(stage.player.dragonMove);
		// Waits at most 300 frames for the dragon move to finish.
		for (int i = 0; i < 300 && stage.player.dragonMove; i++) Engine.RunFrame();
		Assert.False(stage.player.dragonMove);
		// Stocking Land and using the ring must still transform the player, showing the
		// interrupted transform left the ring usable.
		GameInputRing.main.RequestPushStock(GamePlayer.Style.Land);
		GameInputRing.main.RequestUseRing();
		Frames(70);
		Assert.Equal(GamePlayer.Style.Land, stage.player.style);
	}

	[Fact]
	public void APartsHeightBiasMovesTheHeightsItsObjectsCarryButNotTheirIds()
	{
		new GameObject("SaveData").AddComponent<SaveData>();
		StageSeqData part = new StageSeqData();
		part.objectCommandList.Add(1, new StageObjectCommand((int)StageObjectType.Bomb, 1, 216, 0));
		part.objectCommandList.Add(2, new StageObjectCommand((int)StageObjectType.Comment, 2, 9101, 0));
		StageSeqDynamic sequence = new StageSeqDynamic();
		// With these arguments, the Bomb at part grid 1 comes back at grid 101 with its height 216
		// raised by 20 to 236. The Comment's 9101 at grid 102 is left as it was.
		sequence.OverWrite(100, part, 0, 4, 20);
		StageObjectCommand command = new StageObjectCommand();
		Assert.True(sequence.TryGetCommand(101, ref command));
		Assert.Equal(236, command.param0);
		Assert.True(sequence.TryGetCommand(102, ref command));
		Assert.Equal(9101, command.param0);
	}

	[Fact]
	public void APartPushedAfterTheCourseIsCutJoinsItAtTheHeightItWasCutAt()
	{
		new GameObject("SaveData").AddComponent<SaveData>();
		StageSeqDynamic sequence = new StageSeqDynamic();
		sequence.LoadAllParts();
		sequence.PushNextPart("part_step1");
		// Reading a height at grid 60 runs the course past 30 before ClearStackToEnd(30) cuts it
		// back.
		sequence.GetHeight(60);
		sequence.ClearStackToEnd(30);
		sequence.PushNextPart("part_landing1");
		// The part pushed after the cut continues at grid 29's height, so there is no step at grid
		// 30.
		Assert.Equal(sequence.GetHeight(29), sequence.GetHeight(30));
	}

	[Fact]
	public void AWorkerThatClearsItsManagerLeavesTheOthersUnrun()
	{
		WorkerManager manager = new WorkerManager();
		int ran = 0;
		// Counting adds to ran each time it is advanced; Clearing empties the manager the first
		// time it is advanced.
		System.Collections.IEnumerator Counting() { while (true) { ran++; yield return null; } }
		System.Collections.IEnumerator Clearing() { manager.Clear(); yield return null; }
		manager.AddWorker(Counting());
		manager.AddWorker(Counting());
		manager.AddWorker(Clearing());
		// For ran to stay 0, the clearing worker must be advanced before either counting one in
		// this Update, and after Clear neither is advanced.
		manager.Update();
		Assert.Equal(0, ran);
		Assert.True(manager.isEmpty);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void DamageUsesUpAStockedRingAndWithoutOneThePlayerDies(bool stocked)
	{
		GameStageManager stage = StartRun();
		// With a stock, the bomb's hit uses it up and the player takes the stocked Land style
		// instead of dying. Without a stock, the hit kills the player.
		if (stocked) GameInputRing.main.RequestPushStock(GamePlayer.Style.Land);
		Spawn(stage, StageObjectType.Bomb, 200, 0);
		Frames(60);
		// Exactly one of the damage and game over counters goes up, whichever way the hit went.
		Assert.Equal(1, SaveData.main.stageDamageCount + SaveData.main.stageGameOverCount);
		Assert.Equal(!stocked, stage.player.dead);
		Assert.Equal(0, GameInputRing.main.stocks);
		if (stocked) Assert.Equal(GamePlayer.Style.Land, stage.player.style);
	}

	[Theory]
	[InlineData(GamePlayer.Style.Flame, true)]
	[InlineData(GamePlayer.Style.Water, false)]
	public void AGhoulIsBeatenInFlameStyleAndHurtsInAnother(GamePlayer.Style style, bool beaten)
	{
		GameStageManager stage = StartRun();
		// Flame is the style a run starts in, so only the other styles need a transform first,
		// given 70 frames to finish.
		if (style != GamePlayer.Style.Flame) {
			stage.player.RequestTransformEffect(style);
			Frames(70);
			Assert.Equal(style, stage.player.style);
		}
		Spawn(stage, StageObjectType.Ghoul, 0, 0);
		Frames(50);
		// Beating a ghoul raises both the run's count and the lifetime total in extraIntData.
		Assert.Equal(beaten ? 1 : 0, SaveData.main.stageBeatGhouls);
		Assert.Equal(beaten ? 1 : 0, SaveData.main.extraIntData[(int)ExtraDataItem.TotalGhoulBeats]);
		Assert.Equal(!beaten, stage.player.dead);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheTrialEndsARunAt3000AndTheFullVersionRunsOn(bool fullVersion)
	{
		GameStageManager stage = StartRun(fullVersion);
		// Sets the run length to 2989 times 16. Ten frames later, a trial run has ended with
		// totalRunGrid at exactly 3000, while a full-version run is still going.
		stage.totalRunLength = 2989 * 16f;
		Frames(10);
		Assert.Equal(!fullVersion, stage.completed);
		// Hitting the cap ends the run without killing the player.
		Assert.False(stage.player.dead);
		if (!fullVersion) Assert.Equal(3000f, stage.totalRunGrid);
	}

	[Fact]
	public void PauseStopsTheRunAndItsInputAndBackResumesIt()
	{
		GameStageManager stage = StartRun();
		// While paused, 30 frames pass with no change in totalRunGrid, and the jump button takes
		// no input.
		_runner.Execute("tap btnPause");
		float grid = stage.totalRunGrid;
		_runner.Execute("wait 30");
		Assert.Equal(grid, stage.totalRunGrid);
		Assert.False(GameStageInput.main.gameObject.FindChildComponent<UIButton>("btnJump").controlIsEnabled);
		// Back on the pause overlay resumes both the scrolling and the jump button.
		_runner.Execute("tap ScenePause/btnBack");
		_runner.Execute("wait 20");
		Assert.False(stage.pause);
		Assert.True(stage.totalRunGrid > grid);
		Assert.True(GameStageInput.main.gameObject.FindChildComponent<UIButton>("btnJump").controlIsEnabled);
	}
}
