// Stand-in for the sprite/UI library: sprites (SpriteRoot, SpriteBase, PackedSprite) with hide/show,
// colour, size and numbered frame animations that end and call back; SpriteText (text, colour, width).
// Written from the game's calls only. Frame animations and animations run by Do() are ticked by
// EZGUIDriver (Animations.cs).
using System;
using UnityEngine;

/// <summary>A sprite: shown or hidden, tinted, sized. Clipped while a scroll list holds it out of view.</summary>
public class SpriteRoot : MonoBehaviour
{
	public float width = 32f;
	public float height = 32f;
	[SerializeField] Color color = Color.white;
	[SerializeField] bool hidden;
	[NonSerialized] internal bool clipped;

	public virtual void Hide(bool tf) { hidden = tf; }
	public bool IsHidden() { return hidden; }
	/// <summary>True while a scroll list with clipContents keeps this sprite out of its viewable area.</summary>
	public bool IsClipped() { return clipped; }

	public Color Color { get { return color; } set { color = value; } }
	public void SetColor(Color c) { color = c; }
}

/// <summary>How long one of a sprite's animations runs: frameCount frames at framerate frames a
/// second, then it ends (or starts over when loop is set). framerate 0 keeps the frame still.</summary>
[Serializable]
public class SpriteAnimation
{
	public string name = "";
	public int frameCount = SpriteBase.defaultFrameCount;
	public float framerate = SpriteBase.defaultFramerate;
	public bool loop;

	public SpriteAnimation() { }
	public SpriteAnimation(string name, int frameCount, float framerate, bool loop)
	{
		this.name = name; this.frameCount = frameCount; this.framerate = framerate; this.loop = loop;
	}
}

/// <summary>A sprite with numbered animations. An index with no entry in `animations` plays
/// defaultFrameCount frames at defaultFramerate, once.</summary>
public class SpriteBase : SpriteRoot
{
	public delegate void AnimCompleteDelegate(SpriteBase sprite);

	public const int defaultFrameCount = 4;
	public const float defaultFramerate = 15f;

	/// <summary>Declared by the scene builders: entry i describes animation i.</summary>
	public SpriteAnimation[] animations = new SpriteAnimation[0];

	[NonSerialized] int _anim;
	[NonSerialized] int _frame;
	[NonSerialized] float _timer;
	[NonSerialized] bool _playing;
	[NonSerialized] AnimCompleteDelegate _animComplete;
	[NonSerialized] internal int animStartFrame;

	/// <summary>The animation last started (0 before any).</summary>
	public int CurAnimIndex { get { return _anim; } }
	/// <summary>The frame shown within the current animation.</summary>
	public int CurFrame { get { return _frame; } }

	/// <summary>Starts animation `anim` from its first frame, even when it is already playing.</summary>
	public void PlayAnim(int anim) { PlayAnim(anim, 0); }
	public void PlayAnim(int anim, int frame)
	{
		_anim = anim;
		_frame = frame < 0 ? 0 : frame;
		_timer = 0f;
		_playing = true;
		EZGUIDriver.Register(this);
	}

	/// <summary>Starts animation `anim` unless it is already playing.</summary>
	public void DoAnim(int anim)
	{
		if (_playing && _anim == anim) return;
		PlayAnim(anim);
	}

	/// <summary>Like DoAnim(int), by the name declared in `animations`; an unknown name logs a warning.</summary>
	public void DoAnim(string name)
	{
		for (int i = 0; i < animations.Length; i++)
			if (animations[i] != null && animations[i].name == name) { DoAnim(i); return; }
		Debug.LogWarning(gameObject.name + ": no sprite animation named '" + name + "'");
	}

	public void SetAnimCompleteDelegate(AnimCompleteDelegate del) { _animComplete = del; }

	SpriteAnimation Describe(int anim)
	{
		if (anim >= 0 && anim < animations.Length && animations[anim] != null) return animations[anim];
		return null;
	}

	/// <summary>Advances the playing animation; false once it has ended (the delegate has been called).</summary>
	internal bool TickAnim(float dt)
	{
		if (!_playing) return false;
		SpriteAnimation a = Describe(_anim);
		int count = a != null ? a.frameCount : defaultFrameCount;
		float rate = a != null ? a.framerate : defaultFramerate;
		bool loop = a != null && a.loop;
		if (rate <= 0f) return true;
		if (count < 1) count = 1;
		float step = 1f / rate;
		_timer += dt;
		while (_timer >= step - 1e-5f) {
			_timer -= step;
			if (_frame + 1 < count) { _frame++; continue; }
			if (loop) { _frame = 0; continue; }
			_playing = false;
			if (_animComplete != null) _animComplete(this);
			return _playing;
		}
		return true;
	}
}

public class AutoSpriteBase : SpriteBase { }

public class PackedSprite : AutoSpriteBase { }

/// <summary>A line (or lines) of text: shown or hidden, tinted; each character is characterSize wide.</summary>
public class SpriteText : MonoBehaviour
{
	public string text = "";
	public float characterSize = 16f;
	[SerializeField] Color color = Color.white;
	[SerializeField] bool hidden;
	[NonSerialized] internal bool clipped;

	public string Text { get { return text; } set { text = value ?? ""; } }

	/// <summary>The label of a control or list item: the first SpriteText on it or under it.</summary>
	internal static SpriteText LabelOf(Component owner)
	{
		SpriteText[] texts = owner.GetComponentsInChildren<SpriteText>(true);
		return texts.Length > 0 ? texts[0] : null;
	}
	public Color Color { get { return color; } set { color = value; } }

	public void Hide(bool tf) { hidden = tf; }
	public bool IsHidden() { return hidden; }
	public bool IsClipped() { return clipped; }

	/// <summary>The width `s` would take: its longest line times characterSize.</summary>
	public float GetWidth(string s)
	{
		if (string.IsNullOrEmpty(s)) return 0f;
		int longest = 0;
		foreach (string line in s.Split('\n')) longest = Math.Max(longest, line.Length);
		return longest * characterSize;
	}
}
