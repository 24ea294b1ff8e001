// The record screens, as their scene files would hold them.
using UnityEngine;

static class RecordScenes
{
	public static void Register()
	{
		Engine.RegisterScene("RecordTop", RecordTop);
		Engine.RegisterScene("RecordArcade", RecordArcade);
		Engine.RegisterScene("RecordRider", RecordRider);
		Engine.RegisterScene("RecordAchievement", RecordAchievement);
		Engine.RegisterScene("RecordGameCenter", RecordGameCenter);
	}

	static void RecordTop()
	{
		Scenes.Singletons();
		SceneRecordTop scene = Make.Script<SceneRecordTop>();
		GameObject go = scene.gameObject;
		scene.btnBack = Scenes.Button(go, "btnBack");
		scene.btnArcade = Scenes.Button(go, "btnArcade");
		scene.btnRider = Scenes.Button(go, "btnRider");
		scene.btnGameCenter = Scenes.Button(go, "btnGameCenter");
		scene.btnAchievement = Scenes.Button(go, "btnAchievement");
	}

	static void RecordArcade()
	{
		Scenes.Singletons();
		SceneRecordArcade scene = Make.Script<SceneRecordArcade>();
		GameObject go = scene.gameObject;
		Make.Set(scene, "btnBack", Scenes.Button(go, "btnBack"));
		Make.Set(scene, "btnDiffChange", Scenes.Button(go, "btnDiffChange"));
		Make.Set(scene, "_submitButton", Make.Add<SubmitButton>(go, "btnSubmit"));
		Make.Set(scene, "_webViewButton", Make.Add<WebViewButton>(go, "btnWebView"));
		Make.Set(scene, "_sprDiffculty", new PackedSprite[] {
			Make.Add<PackedSprite>(go, "sprNormal"),
			Make.Add<PackedSprite>(go, "sprHard"),
			Make.Add<PackedSprite>(go, "sprVeryHard"),
		});

		CtrlArcadeRecordBoard board = Make.Add<CtrlArcadeRecordBoard>(go, "CtrlArcadeRecordBoard");
		board.listRecord = List(board.gameObject, "listRecord", 5);
		board.listItemPrefab = Engine.CreatePrefab(ArcadeRecordRow);
		board.btnListPrev = Scenes.Button(board.gameObject, "btnListPrev");
		board.btnListNext = Scenes.Button(board.gameObject, "btnListNext");
		Make.Set(scene, "ctrlRecord", board);
	}

	/// <summary>A row of the arcade record board: rank picture, distance, date.</summary>
	static GameObject ArcadeRecordRow()
	{
		GameObject go = Make.Obj("RecordRow");
		go.AddComponent<UIListItemContainer>();
		Make.Add<PackedSprite>(go, "sprItemName").animations = new SpriteAnimation[] { new SpriteAnimation("rank", 21, 0f, false) };
		Make.Add<SpriteText>(go, "txtNumber");
		Make.Add<SpriteText>(go, "txtDate");
		return go;
	}

	static void RecordRider()
	{
		Scenes.Singletons();
		SceneRecordRider scene = Make.Script<SceneRecordRider>();
		GameObject go = scene.gameObject;
		scene.btnBack = Scenes.Button(go, "btnBack");
		scene.btnScrollPrev = Scenes.Button(go, "btnScrollPrev");
		scene.btnScrollNext = Scenes.Button(go, "btnScrollNext");
		scene.listRecord = List(go, "listRecord", 1);
		// A blank row at each end and three pages of two records between them (items 1 to 3).
		string[] names = { "txtTotalMileage", "txtTotalJumpCount", "txtTotalTransformCount",
			"txtPlayCountInStageMode", "txtPlayCountInArcadeMode", "txtApplicationStartCount" };
		scene.txtRecords = new SpriteText[names.Length];
		for (int page = 0; page < 5; page++) {
			GameObject item = Make.Add<UIListItemContainer>(scene.listRecord.gameObject, "page" + page).gameObject;
			if (page < 1 || page > 3) continue;
			for (int i = (page - 1) * 2; i < page * 2; i++) scene.txtRecords[i] = Make.Add<SpriteText>(item, names[i]);
		}
	}

	static void RecordAchievement()
	{
		Scenes.Singletons();
		SceneRecordAchievement scene = Make.Script<SceneRecordAchievement>();
		GameObject go = scene.gameObject;
		scene.btnBack = Scenes.Button(go, "btnBack");
		CtrlAchievements ctrl = Make.Add<CtrlAchievements>(go, "CtrlAchievements");
		ctrl.listAchievement = List(ctrl.gameObject, "listAchievement", 5);
		ctrl.listItemPrefab = Engine.CreatePrefab(AchievementRow);
		ctrl.btnListPrev = Scenes.Button(ctrl.gameObject, "btnListPrev");
		ctrl.btnListNext = Scenes.Button(ctrl.gameObject, "btnListNext");
	}

	/// <summary>A row of the achievement list: mark, name, description.</summary>
	static GameObject AchievementRow()
	{
		GameObject go = Make.Obj("AchievementRow");
		go.AddComponent<UIListItemContainer>();
		Make.Add<PackedSprite>(go, "sprMark");
		Make.Add<SpriteText>(go, "txtName");
		Make.Add<SpriteText>(go, "txtDiscription");
		return go;
	}

	static void RecordGameCenter()
	{
		Scenes.Singletons();
		SceneRecordGameCenter scene = Make.Script<SceneRecordGameCenter>();
		GameObject go = scene.gameObject;
		scene.btnBack = Scenes.Button(go, "btnBack");
		scene.btnAchievement = Scenes.Button(go, "btnAchievement");
		scene.btnRanking = Scenes.Button(go, "btnRanking");
	}

	/// <summary>A vertical scroll list showing `rows` items around the snapped one.</summary>
	static UIScrollList List(GameObject parent, string name, int rows)
	{
		UIScrollList list = Make.Add<UIScrollList>(parent, name);
		list.orientation = UIScrollList.ORIENTATION.VERTICAL;
		list.viewableArea = new Vector2(0f, rows * list.itemSpacing);
		return list;
	}
}
