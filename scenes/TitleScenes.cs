// The logo splash and the title menu, as their scene files would hold them.
using UnityEngine;

static class TitleScenes
{
	/// <summary>
	/// Pairs each scene name with the method that builds that scene's objects.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("TitleLogo", TitleLogo);
		Engine.RegisterScene("Title", Title);
	}

	static void TitleLogo()
	{
		Scenes.Singletons();
		SceneTitleLogo scene = Make.Script<SceneTitleLogo>();
		// Both logos are sprites made under the scene script's object, but the scene keeps only
		// their GameObjects.
		scene.logo1 = Make.Add<PackedSprite>(scene.gameObject, "logo1").gameObject;
		scene.logo2 = Make.Add<PackedSprite>(scene.gameObject, "logo2").gameObject;
	}

	static void Title()
	{
		Scenes.Singletons();
		SceneTitle scene = Make.Script<SceneTitle>();
		GameObject go = scene.gameObject;
		// The title buttons are made without the label text that the stage scenes give theirs.
		scene.btnArcade = Scenes.Button(go, "btnArcade");
		scene.btnRecord = Scenes.Button(go, "btnRecord");
		scene.btnSettings = Scenes.Button(go, "btnSettings");
		scene.btnHowTo = Scenes.Button(go, "btnHowTo");
		scene.btnWallpaper = Scenes.Button(go, "btnWallpaper");
		scene.bannerButton = Scenes.Banner(go);
		scene.sprLite = Make.Add<PackedSprite>(go, "sprLite");
		scene.sprRider = Make.Add<PackedSprite>(go, "sprRider");
		scene.sprLogo = Make.Add<PackedSprite>(go, "sprLogo");
		// Only the five menu buttons are listed to fade in; the banner, the three sprites and the
		// social part are left out.
		scene.fadeInSprites = new SpriteRoot[] { scene.btnArcade, scene.btnRecord, scene.btnSettings, scene.btnHowTo, scene.btnWallpaper };
		scene.sceneSocial = Scenes.Social(go);
	}
}
