// The person at the screen, replaced by a script: one command a line (wait, tap, drag, key, text,
// show, quit), each run against the engine's frames; the screen is printed on `show`.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class ScriptRunner
{
	/// <summary>Runs commands until the script ends, `quit`, or Application.Quit.</summary>
	public void Run(TextReader input)
	{
		string line;
		while (!Engine.quitRequested && (line = input.ReadLine()) != null)
			if (!Execute(line)) break;
	}

	/// <summary>Runs one command; false on `quit`.</summary>
	public bool Execute(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return true;
		switch (words[0]) {
		case "wait": Frames(words.Length > 1 ? int.Parse(words[1]) : 1); break;
		case "tap": Tap(words[1]); break;
		case "drag": Drag(words[1], line); break;
		case "key": Key(words[1], words.Length > 2 ? int.Parse(words[2]) : 1); break;
		case "text": Text(words[1], words.Length > 2 ? words[2] : ""); break;
		case "show": Engine.output(Screen()); break;
		case "quit": return false;
		default: Engine.output("unknown command: " + line); break;
		}
		return true;
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.quitRequested; i++) Engine.RunFrame();
	}

	/// <summary>The active control that takes input whose name, text shown, or path end, is name.</summary>
	static T Find<T>(string name) where T : AutoSpriteControlBase
	{
		foreach (T control in All<T>())
			if (control.AcceptsInput && (control.name == name || control.Text == name || Path(control.gameObject).EndsWith("/" + name)))
				return control;
		Engine.output("no active control " + name);
		return null;
	}

	static void Tap(string name)
	{
		AutoSpriteControlBase control = Find<AutoSpriteControlBase>(name);
		if (control == null) return;
		Touch(control, POINTER_INFO.INPUT_EVENT.PRESS, Vector3.zero);
		Frames(1);
		Touch(control, POINTER_INFO.INPUT_EVENT.TAP, Vector3.zero);
		Frames(1);
	}

	static void Drag(string name, string line)
	{
		string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		AutoSpriteControlBase control = Find<AutoSpriteControlBase>(name);
		if (control == null) return;
		float dx = float.Parse(words[2]);
		Touch(control, POINTER_INFO.INPUT_EVENT.PRESS, Vector3.zero);
		Frames(1);
		Touch(control, POINTER_INFO.INPUT_EVENT.DRAG, new Vector3(dx, 0f, 0f));
		Frames(words.Length > 3 ? int.Parse(words[3]) : 1);
		Touch(control, POINTER_INFO.INPUT_EVENT.RELEASE, new Vector3(dx, 0f, 0f));
		Frames(1);
	}

	static void Touch(AutoSpriteControlBase control, POINTER_INFO.INPUT_EVENT evt, Vector3 offset)
	{
		POINTER_INFO ptr = new POINTER_INFO(evt, control.transform.position + offset);
		control.OnInput(ref ptr);
	}

	static void Key(string name, int frames)
	{
		KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
		Input.Press(key);
		Frames(frames);
		Input.Release(key);
	}

	static void Text(string name, string value)
	{
		UITextField field = Find<UITextField>(name);
		if (field != null) field.Commit(value);
		Frames(1);
	}

	/// <summary>The scene, the music playing, and each active, visible text, control and sprite by path.</summary>
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("scene: " + Application.loadedLevelName);
		AudioManager audio = AudioManager.main;
		AudioSource bgm = audio != null ? audio.AudioElements[0].audioSource : null;
		sb.AppendLine("bgm: " + (bgm != null && bgm.isPlaying ? bgm.clip.name : "-"));
		foreach (MonoBehaviour mb in All<MonoBehaviour>()) {
			if (!mb.enabled) continue;
			string path = Path(mb.gameObject);
			SpriteText text = mb as SpriteText;
			SpriteRoot sprite = mb as SpriteRoot;
			if (text != null && !text.IsHidden() && !text.IsClipped())
				sb.AppendLine("text " + path + ": " + text.Text.Replace("\n", "\\n"));
			else if (mb is AutoSpriteControlBase && !sprite.IsHidden() && !sprite.IsClipped())
				sb.AppendLine("button " + path + (((AutoSpriteControlBase)mb).AcceptsInput ? "" : " (off)") + (mb is UIRadioBtn && ((UIRadioBtn)mb).Value ? " (checked)" : ""));
			else if (sprite != null && !sprite.IsHidden() && !sprite.IsClipped() && sprite.Color.a > 0f)
				sb.AppendLine("sprite " + path + (sprite is SpriteBase ? " #" + ((SpriteBase)sprite).CurAnimIndex : ""));
		}
		return sb.ToString().TrimEnd();
	}

	static List<T> All<T>() where T : Component
	{
		List<T> list = new List<T>();
		foreach (GameObject root in Engine.Roots())
			foreach (T c in root.GetComponentsInChildren<T>(false))
				if (c.gameObject.active) list.Add(c);
		return list;
	}

	public static string Path(GameObject go)
	{
		return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
	}
}
