// The scenes and prefabs that the Unity project's files would hold, registered by name.
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		TitleScenes.Register();
		MenuScenes.Register();
		ArcadeScenes.Register();
		RecordScenes.Register();
		StageScenes.Register();
	}

	static GameObject[] _singletonPrefabs;

	/// <summary>
	/// The SingletonManager each scene holds, first in the scene: the first one made keeps its
	/// SaveData, AudioManager, ScreenFader, SceneDialogBox and GameCenterClient across scene loads.
	/// </summary>
	public static SingletonManager Singletons()
	{
		if (_singletonPrefabs == null) {
			_singletonPrefabs = new GameObject[] {
				Engine.CreatePrefab(() => Make.Script<SaveData>().gameObject),
				Engine.CreatePrefab(AudioManagerPrefab),
				Engine.CreatePrefab(ScreenFaderPrefab),
				Engine.CreatePrefab(DialogBoxPrefab),
				Engine.CreatePrefab(() => Make.Script<GameCenterClient>().gameObject),
			};
		}
		SingletonManager manager = Make.Script<SingletonManager>();
		manager.prefabs = _singletonPrefabs;
		return manager;
	}

	static GameObject AudioManagerPrefab()
	{
		GameObject go = Make.Obj("AudioManager");
		AudioManager audio = go.AddComponent<AudioManager>();
		audio.AudioElements = new AudioController[] {
			Make.Add<AudioController>(go, "Bgm"),
			Make.Add<AudioController>(go, "Se1"),
			Make.Add<AudioController>(go, "Se2"),
			Make.Add<AudioController>(go, "Se3"),
		};
		return go;
	}

	static GameObject ScreenFaderPrefab()
	{
		GameObject go = Make.Obj("ScreenFader");
		ScreenFader fader = go.AddComponent<ScreenFader>();
		fader.fadeSprite = Make.Add<PackedSprite>(go, "sprFade");
		fader.startsWithEndColor = true;
		return go;
	}

	static GameObject DialogBoxPrefab()
	{
		GameObject go = Make.Obj("SceneDialogBox");
		SceneDialogBox box = go.AddComponent<SceneDialogBox>();
		Make.Set(box, "txtMessage", Make.Add<SpriteText>(go, "txtMessage"));
		Make.Set(box, "btnOk", Make.Add<UIButton>(go, "btnOk"));
		Make.Set(box, "btnYes", Make.Add<UIButton>(go, "btnYes"));
		Make.Set(box, "btnNo", Make.Add<UIButton>(go, "btnNo"));
		Make.Set(box, "sprRider", Make.Add<PackedSprite>(go, "sprRider"));
		Make.Set(box, "sprCaution", Make.Add<PackedSprite>(go, "sprCaution"));
		return go;
	}

	/// <summary>A button with its label, under parent.</summary>
	public static UIButton Button(GameObject parent, string name, string label = null)
	{
		UIButton button = Make.Add<UIButton>(parent, name);
		if (label != null) Make.Add<SpriteText>(button.gameObject, "label").Text = label;
		return button;
	}

	/// <summary>SceneSocial with its five share buttons, in SocialContainer order.</summary>
	public static SceneSocial Social(GameObject parent)
	{
		SceneSocial social = Make.Add<SceneSocial>(parent, "SceneSocial");
		social.buttons = new UIButton[] {
			Button(social.gameObject, "btnTwitter"),
			Button(social.gameObject, "btnFacebook"),
			Button(social.gameObject, "btnMixi"),
			Button(social.gameObject, "btnLINE"),
			Button(social.gameObject, "btnGameCenter"),
		};
		return social;
	}

	/// <summary>The ad banner: a button and its effect sprite.</summary>
	public static CtrlBanner Banner(GameObject parent)
	{
		CtrlBanner banner = Make.Add<CtrlBanner>(parent, "Banner");
		Make.Set(banner, "_btnBanner", Button(banner.gameObject, "btnBanner"));
		Make.Set(banner, "_sprEffect", Make.Add<PackedSprite>(banner.gameObject, "sprEffect"));
		return banner;
	}
}
