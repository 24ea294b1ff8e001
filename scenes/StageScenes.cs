// The stage test, the stage run, the stage difficulty screen and the belt tester, as their scene files would hold them.
using UnityEngine;

static class StageScenes
{
	public static void Register()
	{
		Engine.RegisterScene("StageTest", StageTest);
		Engine.RegisterScene("Stage", Stage);
		Engine.RegisterScene("StageDifficulty", StageDifficulty);
		Engine.RegisterScene("BeltTest", BeltTest);
	}

	static void StageTest()
	{
		Scenes.Singletons();
		SceneStageTest scene = Make.Script<SceneStageTest>();
		GameObject go = scene.gameObject;
		Make.Add<UIScrollList>(go, "listStageFiles").orientation = UIScrollList.ORIENTATION.VERTICAL;
		Make.Add<SpriteText>(go, "labelStageName");
		Scenes.Button(go, "btnStart", "Start");
		scene._itemPrefab = Engine.CreatePrefab(() => {
			UIListItem item = Make.Obj("StageItem").AddComponent<UIListItem>();
			Make.Add<SpriteText>(item.gameObject, "label");
			return item.gameObject;
		});
	}

	/// <summary>The arcade run's objects, the game over screen (hidden until shown) and, last, the scene script.</summary>
	static void Stage()
	{
		Scenes.Singletons();
		GameObject run = ArcadeScenes.Run();
		GameObject over = Make.Obj("GameOverScreen");
		over.AddComponent<GameOverScreen>();
		Scenes.Button(over, "btnRetry", "Retry");
		Scenes.Button(over, "btnReturn", "Return");
		over.SetActiveForChildren(false);
		SceneStage scene = Make.Script<SceneStage>();
		Make.Set(scene, "_stageManager", ArcadeScenes.Get<GameStageManager>(run));
	}

	static void StageDifficulty()
	{
		Scenes.Singletons();
		SceneStageDifficulty scene = Make.Script<SceneStageDifficulty>();
		GameObject go = scene.gameObject;
		scene.btnNormal = Scenes.Button(go, "btnNormal", "Normal");
		scene.btnHard = Scenes.Button(go, "btnHard", "Hard");
		scene.btnBack = Scenes.Button(go, "btnBack", "Back");
	}

	static void BeltTest()
	{
		Scenes.Singletons();
		TesterCtrlFourzeBelt tester = Make.Script<TesterCtrlFourzeBelt>();
		tester.manual = false;
		Belt(tester.gameObject);
	}

	/// <summary>GameCtrlBelt named theBelt under parent, with its sprites; the style picture sprites show a frame per style.</summary>
	static GameCtrlBelt Belt(GameObject parent)
	{
		GameCtrlBelt belt = Make.Add<GameCtrlBelt>(parent, "theBelt");
		GameObject go = belt.gameObject;
		foreach (string name in new[] { "_sprBelt", "_sprDriverOn", "_sprRing1", "_sprRing2", "_sprBrightEff1", "_sprBrightEff2", "_sprBrightEff3", "_sprStyleEff", "_sprStyleName" })
			Make.Set(belt, name, Make.Add<PackedSprite>(go, name.Substring(1)));
		foreach (string name in new[] { "sprStyleEff", "sprStyleName" })
			go.transform.Find(name).GetComponent<PackedSprite>().animations = new[] { new SpriteAnimation("style", 5, 0f, false) };
		Make.Set(belt, "_styleSeList", new[] { "se_switch_on", "se_switch_on", "se_switch_on", "se_switch_on" });
		return belt;
	}
}
