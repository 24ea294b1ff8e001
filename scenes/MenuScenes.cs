// How-to, settings and wallpaper screens, as their scene files would hold them.
using UnityEngine;

static class MenuScenes
{
	public static void Register()
	{
		Engine.RegisterScene("TitleHowTo", () => HowTo(1201, 11, false));
		Engine.RegisterScene("TitleHowToTrial", () => HowTo(1301, 7, true));
		Engine.RegisterScene("TitleSettings", Settings);
		Engine.RegisterScene("TitlePresent", Present);
	}

	/// <summary>The how-to pages: one list item a page, its text naming text id firstText + n; the
	/// trial scene also has Next.</summary>
	static void HowTo(int firstText, int pages, bool next)
	{
		Scenes.Singletons();
		SceneTitleHowTo scene = Make.Script<SceneTitleHowTo>();
		GameObject go = scene.gameObject;
		scene.listMain = Make.Add<UIScrollList>(go, "listMain");
		scene.listMain.itemSpacing = 960f;
		scene.listMain.viewableArea = new Vector2(960f, 640f);
		for (int i = 0; i < pages; i++) {
			GameObject page = Make.Add<UIListItemContainer>(scene.listMain.gameObject, "page" + (i + 1)).gameObject;
			Make.Add<SpriteText>(page, "text").Text = string.Format("${0:D5}", firstText + i);
		}
		scene.btnBack = Scenes.Button(go, "btnBack");
		scene.btnArrowNext = Scenes.Button(go, "btnArrowNext");
		scene.btnArrowPrev = Scenes.Button(go, "btnArrowPrev");
		if (next) scene.btnNext = Scenes.Button(go, "btnNext");
	}

	static void Settings()
	{
		Scenes.Singletons();
		SceneSettings scene = Make.Script<SceneSettings>();
		GameObject go = scene.gameObject;
		scene.btnBack = Scenes.Button(go, "btnBack");
		scene.btnInitialize = Scenes.Button(go, "btnInitialize");
		scene.btnBgmDown = Scenes.Button(go, "btnBgmDown");
		scene.btnBgmUp = Scenes.Button(go, "btnBgmUp");
		scene.btnSeDown = Scenes.Button(go, "btnSeDown");
		scene.btnSeUp = Scenes.Button(go, "btnSeUp");
		scene.txtfPlayerName = Make.Add<UITextField>(go, "txtfPlayerName");
		Make.Add<SpriteText>(scene.txtfPlayerName.gameObject, "text");
		scene.txtBgmVolume = Make.Add<SpriteText>(go, "txtBgmVolume");
		scene.txtSeVolume = Make.Add<SpriteText>(go, "txtSeVolume");
		// One radio group: both buttons under the same parent.
		scene.btnMileageOn = Make.Add<UIRadioBtn>(go, "btnMileageOn");
		scene.btnMileageOff = Make.Add<UIRadioBtn>(go, "btnMileageOff");
	}

	static void Present()
	{
		Scenes.Singletons();
		SceneTitlePresent scene = Make.Script<SceneTitlePresent>();
		GameObject go = scene.gameObject;
		scene.btnBack = Scenes.Button(go, "btnBack");
		// One button a wallpaper, in AppConst.WallPaper order.
		scene.btnWallpaper = new UIButton[] {
			Scenes.Button(go, "btnWallpaperForest"),
			Scenes.Button(go, "btnWallpaperDesert"),
			Scenes.Button(go, "btnWallpaperOcean"),
			Scenes.Button(go, "btnWallpaperLuminous"),
		};
		scene.sprPlease = Make.Add<PackedSprite>(go, "sprPlease");
	}
}
