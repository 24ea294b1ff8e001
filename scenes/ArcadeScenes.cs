// The difficulty select, the arcade run and its result screens, and the stage-object and effect prefabs, as their scene files would hold them.
using UnityEngine;

static class ArcadeScenes
{
	public static void Register()
	{
		Engine.RegisterScene("StyleSelect", StyleSelect);
		Engine.RegisterScene("GameArcade", GameArcade);
		Engine.RegisterScene("TitleInformation", TitleInformation);

		Engine.RegisterPrefab("StageBG/StageBG01", () => Background(null, "StageBG01").gameObject);
		Engine.RegisterPrefab("StageBG/StageGround01", () => Ground(null, "StageGround01"));

		Engine.RegisterPrefab("Effects/effGlitter", Glitter);
		Engine.RegisterPrefab("Effects/effExplosion", () => Effect<EffExplosion>("effExplosion").gameObject);
		Engine.RegisterPrefab("Effects/effText", () => Picture(Effect<EffText>("effText").GetComponent<PackedSprite>()).gameObject);

		Engine.RegisterPrefab("StageObjects/StageObjComment", () => Marker<StageObjComment>("StageObjComment"));
		Engine.RegisterPrefab("StageObjects/StageObjGoal", () => Marker<StageObjGoal>("StageObjGoal"));
		Engine.RegisterPrefab("StageObjects/StageObjRival", () => Marker<StageObjRival>("StageObjRival"));
		Engine.RegisterPrefab("StageObjects/StageObjWind", () => Marker<StageObjWind>("StageObjWind"));
		Engine.RegisterPrefab("StageObjects/StageObjTutorial", () => Marker<StageObjTutorial>("StageObjTutorial"));
		Engine.RegisterPrefab("StageObjects/StageObjRabit", () => StageObj<StageObjRabit>("StageObjRabit", 32f, 32f).gameObject);
		Engine.RegisterPrefab("StageObjects/StageObjBomb", () => StageObj<StageObjBomb>("StageObjBomb", 32f, 32f).gameObject);
		Engine.RegisterPrefab("StageObjects/StageObjSpring", Spring);
		Engine.RegisterPrefab("StageObjects/StageObjRock", () => Rock("StageObjRock", 32f));
		Engine.RegisterPrefab("StageObjects/StageObjLargeRock", () => Rock("StageObjLargeRock", 64f));
		Engine.RegisterPrefab("StageObjects/StageObjGhoul", Ghoul);
		Engine.RegisterPrefab("StageObjects/StageObjStyleRing", () => Ring<StageObjStyleRing>("StageObjStyleRing").gameObject);
		Engine.RegisterPrefab("StageObjects/StageObjDragonRing", DragonRing);
		Engine.RegisterPrefab("StageObjects/StageObjSwamp", Swamp);
	}

	// ---- scenes ---------------------------------------------------------------------------

	static void StyleSelect()
	{
		Scenes.Singletons();
		SceneStyleSelect scene = Make.Script<SceneStyleSelect>();
		GameObject go = scene.gameObject;
		string[] names = { "Normal", "Hard", "VeryHard" };
		UIButton[] stages = new UIButton[3], locked = new UIButton[3];
		for (int i = 0; i < 3; i++) {
			stages[i] = Scenes.Button(go, "btn" + names[i]);
			locked[i] = Scenes.Button(go, "btn" + names[i] + "Locked");
		}
		Make.Set(scene, "_btnStages", stages);
		Make.Set(scene, "_btnDisableStages", locked);
		Make.Set(scene, "_btnBack", Scenes.Button(go, "btnBack"));
		Make.Set(scene, "_btnRecord", Scenes.Button(go, "btnRecord"));
		Make.Set(scene, "_bannerButton", Scenes.Banner(go));
		Make.Set(scene, "_sprComment", Make.Add<PackedSprite>(go, "sprComment"));
	}

	static void GameArcade()
	{
		Scenes.Singletons();
		GameObject run = Run();
		// Made last, so every part of the run has started before the stage manager gets its sequence.
		SceneGameArcade scene = Make.Script<SceneGameArcade>();
		Make.Set(scene, "_stageManager", Get<GameStageManager>(run));
		Make.Set(scene, "_btnPause", Get<GameStageInput>(run).gameObject.FindChildComponent<UIButton>("btnPause"));
		Make.Set(scene, "_scenePause", Get<SceneGamePause>(run));
		Make.Set(scene, "_sceneResultArcade", Get<SceneResultArcade>(run));
		Make.Set(scene, "_sceneResult", Get<SceneResult>(run));
	}

	static void TitleInformation()
	{
		Scenes.Singletons();
		SceneTitleInformation scene = Make.Script<SceneTitleInformation>();
		scene.btnNext = Scenes.Button(scene.gameObject, "btnNext");
	}

	/// <summary>The first T in root's tree, inactive objects included.</summary>
	public static T Get<T>(GameObject root) where T : Component
	{
		return root.GetComponentsInChildren<T>(true)[0];
	}

	/// <summary>
	/// The objects of a run, all but its scene script, under one root: the stage manager (ground,
	/// player, stage objects, background), the rival, the belt, the input buttons, the comment, time
	/// and mileage views, the wind, the effect manager, the pause menu and result overlay, hidden at
	/// start, and the result screen, inactive until shown. Call after Scenes.Singletons(); get the
	/// parts with Get.
	/// </summary>
	public static GameObject Run()
	{
		GameObject root = Make.Obj("Run");

		GameStageManager stage = Make.Add<GameStageManager>(root, "theStage");
		GameObject sg = stage.gameObject;
		sg.AddComponent<ClockTime>();
		stage._warpEffect = Make.Obj("warpEffect", sg);
		stage._sprWarp = new PackedSprite[] { Make.Add<PackedSprite>(stage._warpEffect, "sprWarp1"), Make.Add<PackedSprite>(stage._warpEffect, "sprWarp2") };
		stage._stageMask = Make.Add<PackedSprite>(sg, "sprMask");
		Make.Set(stage, "_commonCommentId", 9001);
		Make.Set(stage, "_commonCommentStep", 1000f);
		Make.Set(stage, "_commentRunLength", new float[] { 300f, 1500f, 2500f });
		Make.Set(stage, "_runLengthCommentId", new int[] { 9002, 9003, 9004 });
		Ground(sg, "theGround");
		Player(sg);
		Make.Add<StageObjectManager>(sg, "theStageObjects");
		Background(sg, "theStageBG");

		GameRival rival = Make.Add<GameRival>(root, "theRival");
		GameMainActor rivalActor = Make.Add<GameMainActor>(rival.gameObject, "actor");
		GameObject[] forms = new GameObject[4];
		for (int i = 0; i < 4; i++) forms[i] = Make.Add<PackedSprite>(rivalActor.gameObject, "form" + i).gameObject;
		Make.Set(rival, "_actor", rivalActor);
		Make.Set(rival, "_forms", forms);

		Belt(root);
		InputButtons(root);

		GameCommentView comment = Make.Add<GameCommentView>(root, "theComment");
		Make.Add<PackedSprite>(comment.gameObject, "sprBase");
		Picture(Make.Add<PackedSprite>(comment.gameObject, "sprChara"));
		Make.Add<SpriteText>(comment.gameObject, "txtComment");

		Make.Add<SpriteText>(root, "theTime").gameObject.AddComponent<GameTimeView>();
		GameMileageView mileage = Make.Add<GameMileageView>(root, "theMileage");
		Make.Set(mileage, "_txtMileage", Make.Add<SpriteText>(mileage.gameObject, "txtMileage"));

		GameWindEffect wind = Make.Add<GameWindEffect>(root, "theWind");
		wind.gameObject.AddComponent<AudioSource>();
		Make.Set(wind, "_wind", Background(wind.gameObject, "windLayer"));

		Make.Add<EffectManager>(root, "EffectManager");

		SceneGamePause pause = Make.Add<SceneGamePause>(root, "ScenePause");
		pause.hideAtStart = true;
		pause.btnBack = Scenes.Button(pause.gameObject, "btnBack");
		pause.btnRetry = Scenes.Button(pause.gameObject, "btnRetry");
		pause.btnStyle = Scenes.Button(pause.gameObject, "btnStyle");

		ResultArcade(root);
		Result(root);
		return root;
	}

	static void Player(GameObject parent)
	{
		GamePlayer player = Make.Add<GamePlayer>(parent, "thePlayer");
		GameObject go = player.gameObject;

		GameMainActor actor = Make.Add<GameMainActor>(go, "actor");
		actor.gameObject.tag = "Player";
		Make.Box(actor.gameObject, 16f, 32f).center = new Vector3(8f, 16f, 0f);
		GameObject[] riders = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			PackedSprite rider = Make.Add<PackedSprite>(actor.gameObject, "sprRider" + i);
			rider.animations = new SpriteAnimation[] {
				new SpriteAnimation("Normal", 4, 15f, true),
				new SpriteAnimation("UpFront", 4, 15f, true),
				new SpriteAnimation("DownBack", 4, 15f, true),
			};
			riders[i] = rider.gameObject;
		}
		Make.Set(player, "_actor", actor);
		Make.Set(player, "_objRider", riders);
		Make.Set(player, "_objDragon", Make.Add<PackedSprite>(actor.gameObject, "sprDragon").gameObject);
		Make.Set(player, "_sprDragonRider", Make.Add<PackedSprite>(actor.gameObject, "sprDragonRider"));

		GameObject[] transforms = new GameObject[4];
		EffSquare[] squares = new EffSquare[4];
		for (int i = 0; i < 4; i++) {
			transforms[i] = Make.Add<PackedSprite>(go, "efctTransform" + i).gameObject;
			squares[i] = Make.Add<EffSquare>(go, "efctStyleSquare" + i);
			Make.Set(squares[i], "_sprite", Make.Add<PackedSprite>(squares[i].gameObject, "sprSquare"));
		}
		Make.Set(player, "_objTransformStyle", transforms);
		Make.Set(player, "_efctStyleSquare", squares);
		foreach (string name in new string[] { "_efctDamage", "_efctGameOver", "_efctJump", "_efctDash", "_efctFlash", "_efctSquare", "_efctSquareBlur" })
			Make.Set(player, name, Make.Add<PackedSprite>(go, name.Substring(1)));
		foreach (string name in new string[] { "efctDamage", "efctGameOver", "efctFlash", "efctTransform0", "efctTransform1", "efctTransform2", "efctTransform3" })
			go.transform.Find(name).GetComponent<PackedSprite>().Hide(true);
	}

	static void Belt(GameObject parent)
	{
		GameCtrlBelt belt = Make.Add<GameCtrlBelt>(parent, "theBelt");
		string[] names = { "_sprBelt", "_sprDriverOn", "_sprRing1", "_sprRing2", "_sprBrightEff1", "_sprBrightEff2", "_sprBrightEff3", "_sprStyleEff", "_sprStyleName" };
		PackedSprite[] sprites = new PackedSprite[names.Length];
		for (int i = 0; i < names.Length; i++) {
			sprites[i] = Make.Add<PackedSprite>(belt.gameObject, names[i].Substring(1));
			Make.Set(belt, names[i], sprites[i]);
		}
		Picture(sprites[7]);
		Picture(sprites[8]);
		Make.Set(belt, "_spriteList", sprites);
		Make.Set(belt, "_styleSeList", new string[] { "se_switch_on", "se_switch_on", "se_switch_on", "se_switch_on" });
	}

	static void InputButtons(GameObject parent)
	{
		GameObject go = Make.Add<GameStageInput>(parent, "theInput").gameObject;
		UIButton jump = Scenes.Button(go, "btnJump");
		jump.gameObject.AddComponent<GameInputJump>();
		Arrow(jump.gameObject);
		UIButton move = Scenes.Button(go, "btnMove");
		move.gameObject.AddComponent<GameInputMove>();
		Arrow(move.gameObject);
		Scenes.Button(go, "btnPause");
		UIButton ring = Scenes.Button(go, "btnRing");
		ring.gameObject.AddComponent<GameInputRing>().sprStocks = new PackedSprite[] { Make.Add<PackedSprite>(ring.gameObject, "sprStock") };
	}

	static void Arrow(GameObject button)
	{
		button.AddComponent<CtrlTutorialArrow>().sprArrows = new PackedSprite[] { Make.Add<PackedSprite>(button, "sprArrow") };
	}

	static void ResultArcade(GameObject parent)
	{
		SceneResultArcade result = Make.Add<SceneResultArcade>(parent, "SceneResultArcade");
		GameObject go = result.gameObject;
		result.hideAtStart = true;
		Make.Add<PackedSprite>(Make.Obj("theCaption", go), "sprGameOver");
		result.objScore = Make.Obj("theScore", go);
		result.txtMileage = Make.Add<SpriteText>(result.objScore, "txtMileage");
		Make.Add<PackedSprite>(go, "sprRider");
		result.btnBack = Scenes.Button(go, "btnBack");
		result.btnRetry = Scenes.Button(go, "btnRetry");
		result.btnScreen = Scenes.Button(go, "btnScreen");
		result.bannerButton = Scenes.Banner(go);
		result.sceneSocial = Scenes.Social(go);
	}

	/// <summary>The result screen: inactive, so that it starts (and shows itself) when it is activated.</summary>
	static void Result(GameObject parent)
	{
		SceneResult result = Make.Add<SceneResult>(parent, "SceneResult");
		GameObject go = result.gameObject;
		result.btnBack = Scenes.Button(go, "btnBack");
		result.btnRetry = Scenes.Button(go, "btnRetry");
		result.btnScreen = Scenes.Button(go, "btnScreen");
		result.btnSubmit = Scenes.Button(go, "btnSubmit");
		result.bannerButton = Scenes.Banner(go);
		result.objScore = Make.Obj("objScore", go);
		result.txtMileage = Make.Add<SpriteText>(result.objScore, "txtMileage");
		result.objBeats = Make.Obj("objBeats", go);
		result.txtBeats = Make.Add<SpriteText>(result.objBeats, "txtBeats");
		result.sceneSocial = Scenes.Social(go);
		result.sprNew = Make.Add<PackedSprite>(go, "sprNew");
		result.sprNew.Hide(true);
		Make.Set(result, "_sprRetryEffect", Make.Add<PackedSprite>(go, "sprRetryEffect"));
		Make.Set(result, "_sprRider", Make.Add<PackedSprite>(go, "sprRider"));
		Make.Set(result, "_objHeader", Make.Obj("objHeader", go));
		Make.Set(result, "_objHooter", Make.Obj("objHooter", go));
		Make.Set(result, "_objCaption", Make.Obj("objCaption", go));
		Make.Set(result, "_fadeInSprites", new SpriteRoot[] { result.btnBack, result.btnRetry, result.btnSubmit });
		PackedSprite[] difficulties = new PackedSprite[3];
		for (int i = 0; i < 3; i++) difficulties[i] = Make.Add<PackedSprite>(go, "sprDifficulty" + i);
		Make.Set(result, "_sprDiffculty", difficulties);
		go.SetActiveRecursively(false);
	}

	/// <summary>A sprite used as a picture index (PlayAnim(0, n)): its animation 0 stays on frame n.</summary>
	static PackedSprite Picture(PackedSprite sprite)
	{
		sprite.animations = new SpriteAnimation[] { new SpriteAnimation("picture", 16, 0f, false) };
		return sprite;
	}

	/// <summary>A scrolling background layer of two sprites.</summary>
	static GameBackground Background(GameObject parent, string name)
	{
		GameBackground bg = Make.Add<GameBackground>(parent, name);
		Make.Set(bg, "_sprite", new GameObject[] { Make.Add<PackedSprite>(bg.gameObject, "spr1").gameObject, Make.Add<PackedSprite>(bg.gameObject, "spr2").gameObject });
		Make.Set(bg, "_spriteWidth", 960f);
		return bg;
	}

	static GameObject _groundPart;

	/// <summary>The ground: GameGround with its part prefab (a mesh) and a material with a blank texture.</summary>
	static GameObject Ground(GameObject parent, string name)
	{
		if (_groundPart == null) {
			_groundPart = Engine.CreatePrefab(() => {
				GameObject part = Make.Obj("aGroundPart");
				part.AddComponent<MeshFilter>();
				part.AddComponent<MeshRenderer>();
				return part;
			});
		}
		GameGround ground = Make.Add<GameGround>(parent, name);
		ground.groundPartPrefab = _groundPart;
		Make.Set(ground, "_material", new Material { mainTexture = new Texture2D(64, 64) });
		return ground.gameObject;
	}

	// ---- effects --------------------------------------------------------------------------

	/// <summary>An effect: its script, a sprite and a ScrollEffect on one object.</summary>
	static T Effect<T>(string name) where T : Component
	{
		GameObject go = Make.Obj(name);
		go.AddComponent<PackedSprite>();
		go.AddComponent<ScrollEffect>();
		return go.AddComponent<T>();
	}

	static GameObject Glitter()
	{
		EffGlitter glitter = Effect<EffGlitter>("effGlitter");
		Make.Set(glitter, "_fadeInDuration", 0.2f);
		Make.Set(glitter, "_fadeOutDuration", 0.2f);
		return glitter.gameObject;
	}

	// ---- stage objects --------------------------------------------------------------------

	/// <summary>A stage object: StageObject, its behaviour and a trigger box of w x h standing on its origin.</summary>
	static T StageObj<T>(string name, float w, float h) where T : Component
	{
		GameObject go = Make.Obj(name);
		go.AddComponent<StageObject>();
		T obj = go.AddComponent<T>();
		Make.Box(go, w, h).center = new Vector3(w / 2f, h / 2f, 0f);
		return obj;
	}

	/// <summary>An event marker: a stage object whose icon renderer shows only in debug.</summary>
	static GameObject Marker<T>(string name) where T : Component
	{
		GameObject go = StageObj<T>(name, 16f, 16f).gameObject;
		go.AddComponent<MeshRenderer>();
		return go;
	}

	static GameObject Spring()
	{
		StageObjSpring spring = StageObj<StageObjSpring>("StageObjSpring", 32f, 16f);
		spring.gameObject.AddComponent<PackedSprite>();
		spring.sprTutorial = Make.Add<PackedSprite>(spring.gameObject, "sprTutorial");
		return spring.gameObject;
	}

	static GameObject Rock(string name, float width)
	{
		StageObjRock rock = StageObj<StageObjRock>(name, width, 32f);
		rock.gameObject.AddComponent<PackedSprite>().width = width;
		Make.Set(rock, "_effBright", Make.Add<PackedSprite>(rock.gameObject, "effBright"));
		return rock.gameObject;
	}

	static GameObject Ghoul()
	{
		StageObjGhoul ghoul = StageObj<StageObjGhoul>("StageObjGhoul", 32f, 32f);
		Make.Set(ghoul, "_effBright", Make.Add<PackedSprite>(ghoul.gameObject, "effBright"));
		return ghoul.gameObject;
	}

	static T Ring<T>(string name) where T : Component
	{
		T ring = StageObj<T>(name, 32f, 32f);
		ring.gameObject.AddComponent<PackedSprite>();
		return ring;
	}

	static GameObject DragonRing()
	{
		StageObjDragonRing ring = Ring<StageObjDragonRing>("StageObjDragonRing");
		ring._sprRing = ring.GetComponent<PackedSprite>();
		return ring.gameObject;
	}

	static GameObject Swamp()
	{
		StageObjSwamp swamp = StageObj<StageObjSwamp>("StageObjSwamp", 16f, 16f);
		GameObject go = swamp.gameObject;
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>().material = new Material { mainTexture = new Texture2D(64, 64) };
		go.AddComponent<AudioSource>();
		Make.Set(swamp, "_audioSplash", Make.Add<AudioSource>(go, "audioSplash"));
		return go;
	}
}
