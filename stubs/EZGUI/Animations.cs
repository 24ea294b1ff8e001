// Stand-in for the sprite/UI library: tweens (EZAnimation; AnimatePosition, AnimateScale, FadeSprite,
// FadeSpriteAlpha), their easing functions, and the hidden driver object that ticks the tweens and the
// sprites' frame animations once a frame, kept across scene loads.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tween of a target's value over `duration` seconds after `delay` seconds.
/// Given one value: To runs from the current value to it; By (and FromTo) from the current value
/// to the current value plus it; From from it to the current value. Given two values, it runs from
/// the first to the second whatever the mode. The current value is read when the tween begins
/// (after its delay). A negative duration repeats endlessly with period -duration (forth and back
/// with pingPong) until Stop or End. When a tween begins, a running tween of the same kind on the
/// same target is dropped without its completion delegate. Tweens pause while their target's
/// object is inactive and are dropped when it is destroyed. The completion delegate gets the tween.
/// </summary>
public abstract class EZAnimation
{
	public enum ANIM_MODE { To, By, FromTo, From }

	public delegate float Interpolator(float time, float start, float delta, float duration);
	public delegate void CompletionDelegate(EZAnimation anim);

	public bool pingPong;

	ANIM_MODE _mode;
	float[] _first, _second, _start, _delta;
	Interpolator _interp;
	float _duration, _delay, _waited, _elapsed;
	CompletionDelegate _startDelegate, _endDelegate;
	bool _begun, _finished;
	internal int bornFrame;

	/// <summary>True until the tween has ended, been stopped or been replaced.</summary>
	public bool running { get { return !_finished; } }

	internal abstract UnityEngine.Object Target { get; }
	internal abstract GameObject TargetObject { get; }
	protected abstract float[] Read();
	protected abstract void Write(float[] v);

	protected void Run(ANIM_MODE mode, float[] first, float[] second, Interpolator interp, float duration, float delay,
		CompletionDelegate startDelegate, CompletionDelegate endDelegate)
	{
		_mode = mode;
		_first = first;
		_second = second;
		_interp = interp ?? linear;
		_duration = duration;
		_delay = delay;
		_startDelegate = startDelegate;
		_endDelegate = endDelegate;
		bornFrame = Time.frameCount;
		if (!EZGUIDriver.Add(this)) { _finished = true; return; }
		if (delay <= 0f) Begin(0f);
	}

	void Begin(float elapsed)
	{
		float[] cur = Read();
		float[] from, to;
		if (_second != null) { from = _first; to = _second; }
		else if (_mode == ANIM_MODE.To) { from = cur; to = _first; }
		else if (_mode == ANIM_MODE.From) { from = _first; to = cur; }
		else { from = cur; to = new float[cur.Length]; for (int i = 0; i < cur.Length; i++) to[i] = cur[i] + _first[i]; }
		_start = from;
		_delta = new float[from.Length];
		for (int i = 0; i < from.Length; i++) _delta[i] = to[i] - from[i];
		_begun = true;
		_elapsed = elapsed;
		EZGUIDriver.ReplaceOthers(this);
		Apply();
		if (_startDelegate != null) _startDelegate(this);
	}

	internal bool SameKind(EZAnimation other)
	{
		return other != this && other._begun && !other._finished && other.GetType() == GetType()
			&& ReferenceEquals(other.Target, Target);
	}

	internal void Drop() { _finished = true; }

	/// <summary>One frame; false once the tween is over.</summary>
	internal bool Tick(float dt)
	{
		if (_finished) return false;
		if (!_begun) {
			_waited += dt;
			if (_waited < _delay - 1e-4f) return true;
			Begin(Math.Max(0f, _waited - _delay));
		} else {
			_elapsed += dt;
		}
		if (_finished) return false;
		if (_duration >= 0f && _elapsed >= _duration - 1e-4f) { Finish(); return false; }
		Apply();
		return true;
	}

	void Apply()
	{
		float t = _elapsed, d = _duration;
		bool back = false;
		if (d < 0f) {
			d = -d;
			int cycle = (int)Math.Floor(t / d);
			t -= cycle * d;
			back = pingPong && cycle % 2 == 1;
		}
		float[] v = new float[_start.Length];
		for (int i = 0; i < v.Length; i++) {
			if (d <= 0f) v[i] = _start[i] + _delta[i];
			else if (back) v[i] = _interp(t, _start[i] + _delta[i], -_delta[i], d);
			else v[i] = _interp(Math.Min(t, d), _start[i], _delta[i], d);
		}
		Write(v);
	}

	void Finish()
	{
		float[] v = new float[_start.Length];
		for (int i = 0; i < v.Length; i++) v[i] = _start[i] + _delta[i];
		Write(v);
		_finished = true;
		if (_endDelegate != null) _endDelegate(this);
	}

	/// <summary>Jumps to the end value now and calls the completion delegate.</summary>
	public void End()
	{
		if (_finished) return;
		if (!_begun) Begin(0f);
		if (!_finished) Finish();
	}

	/// <summary>Stops where it is, without the completion delegate.</summary>
	public void Stop() { _finished = true; }

	// ---- easing: time t of duration d, from b by c -------------------------------------------

	public static float linear(float t, float b, float c, float d) { return c * t / d + b; }
	public static float quadraticIn(float t, float b, float c, float d) { t /= d; return c * t * t + b; }
	public static float quadraticOut(float t, float b, float c, float d) { t /= d; return -c * t * (t - 2f) + b; }
	public static float cubicInOut(float t, float b, float c, float d)
	{
		t /= d / 2f;
		if (t < 1f) return c / 2f * t * t * t + b;
		t -= 2f;
		return c / 2f * (t * t * t + 2f) + b;
	}
	public static float expOut(float t, float b, float c, float d)
	{
		return t >= d ? b + c : c * (1f - (float)Math.Pow(2.0, -10.0 * t / d)) + b;
	}

	protected static float[] Values(Vector3 v) { return new float[] { v.x, v.y, v.z }; }
	protected static float[] Values(Color c) { return new float[] { c.r, c.g, c.b, c.a }; }
}

/// <summary>Tweens a GameObject's localPosition.</summary>
public class AnimatePosition : EZAnimation
{
	GameObject _target;
	internal override UnityEngine.Object Target { get { return _target; } }
	internal override GameObject TargetObject { get { return _target; } }
	protected override float[] Read() { return Values(_target.transform.localPosition); }
	protected override void Write(float[] v) { _target.transform.localPosition = new Vector3(v[0], v[1], v[2]); }

	public static AnimatePosition Do(GameObject obj, ANIM_MODE mode, Vector3 dest, Interpolator interp, float duration,
		float delay = 0f, CompletionDelegate startDelegate = null, CompletionDelegate finishedDelegate = null)
	{
		AnimatePosition a = new AnimatePosition { _target = obj };
		a.Run(mode, Values(dest), null, interp, duration, delay, startDelegate, finishedDelegate);
		return a;
	}

	public static AnimatePosition Do(GameObject obj, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float duration,
		float delay = 0f, CompletionDelegate startDelegate = null, CompletionDelegate finishedDelegate = null)
	{
		AnimatePosition a = new AnimatePosition { _target = obj };
		a.Run(mode, Values(start), Values(dest), interp, duration, delay, startDelegate, finishedDelegate);
		return a;
	}
}

/// <summary>Tweens a GameObject's localScale.</summary>
public class AnimateScale : EZAnimation
{
	GameObject _target;
	internal override UnityEngine.Object Target { get { return _target; } }
	internal override GameObject TargetObject { get { return _target; } }
	protected override float[] Read() { return Values(_target.transform.localScale); }
	protected override void Write(float[] v) { _target.transform.localScale = new Vector3(v[0], v[1], v[2]); }

	public static AnimateScale Do(GameObject obj, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float duration,
		float delay = 0f, CompletionDelegate startDelegate = null, CompletionDelegate finishedDelegate = null)
	{
		AnimateScale a = new AnimateScale { _target = obj };
		a.Run(mode, Values(start), Values(dest), interp, duration, delay, startDelegate, finishedDelegate);
		return a;
	}
}

/// <summary>Tweens a sprite's colour.</summary>
public class FadeSprite : EZAnimation
{
	SpriteRoot _sprite;
	internal override UnityEngine.Object Target { get { return _sprite; } }
	internal override GameObject TargetObject { get { return _sprite.gameObject; } }
	protected override float[] Read() { return Values(_sprite.Color); }
	protected override void Write(float[] v) { _sprite.SetColor(new Color(v[0], v[1], v[2], v[3])); }

	public static FadeSprite Do(SpriteRoot target, ANIM_MODE mode, Color start, Color dest, Interpolator interp, float duration,
		float delay = 0f, CompletionDelegate startDelegate = null, CompletionDelegate finishedDelegate = null)
	{
		FadeSprite a = new FadeSprite { _sprite = target };
		a.Run(mode, Values(start), Values(dest), interp, duration, delay, startDelegate, finishedDelegate);
		return a;
	}
}

/// <summary>Tweens only the alpha of a sprite's colour.</summary>
public class FadeSpriteAlpha : EZAnimation
{
	SpriteRoot _sprite;
	internal override UnityEngine.Object Target { get { return _sprite; } }
	internal override GameObject TargetObject { get { return _sprite.gameObject; } }
	protected override float[] Read() { return new float[] { _sprite.Color.a }; }
	protected override void Write(float[] v)
	{
		Color c = _sprite.Color;
		c.a = v[0];
		_sprite.SetColor(c);
	}

	public static FadeSpriteAlpha Do(SpriteRoot target, ANIM_MODE mode, Color start, Color dest, Interpolator interp, float duration,
		float delay = 0f, CompletionDelegate startDelegate = null, CompletionDelegate finishedDelegate = null)
	{
		FadeSpriteAlpha a = new FadeSpriteAlpha { _sprite = target };
		a.Run(mode, new float[] { start.a }, new float[] { dest.a }, interp, duration, delay, startDelegate, finishedDelegate);
		return a;
	}
}

/// <summary>The hidden object that ticks tweens and sprite animations each frame (after the frame
/// they were started in); made on first use, kept across scene loads.</summary>
internal sealed class EZGUIDriver : MonoBehaviour
{
	static EZGUIDriver _instance;
	[NonSerialized] readonly List<EZAnimation> _anims = new List<EZAnimation>();
	[NonSerialized] readonly List<SpriteBase> _sprites = new List<SpriteBase>();

	static EZGUIDriver Instance
	{
		get {
			if (_instance == null) {
				GameObject go = new GameObject("EZGUIDriver");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<EZGUIDriver>();
			}
			return _instance;
		}
	}

	internal static bool Add(EZAnimation anim)
	{
		GameObject go = anim.TargetObject;
		if (go != null && go.isPrefab) return false;
		Instance._anims.Add(anim);
		return true;
	}

	internal static void ReplaceOthers(EZAnimation anim)
	{
		if (_instance == null) return;
		foreach (EZAnimation other in _instance._anims)
			if (anim.SameKind(other)) other.Drop();
	}

	internal static void Register(SpriteBase sprite)
	{
		if (sprite.gameObject.isPrefab) return;
		sprite.animStartFrame = Time.frameCount;
		EZGUIDriver d = Instance;
		if (!d._sprites.Exists(s => ReferenceEquals(s, sprite))) d._sprites.Add(sprite);
	}

	void Update()
	{
		float dt = Time.deltaTime;
		int frame = Time.frameCount;
		foreach (SpriteBase s in _sprites.ToArray()) {
			if (s != null && (s.animStartFrame == frame || !s.gameObject.active || !s.enabled)) continue;
			if (s == null || !s.TickAnim(dt)) _sprites.RemoveAll(x => ReferenceEquals(x, s));
		}
		foreach (EZAnimation a in _anims.ToArray()) {
			if (!a.running || a.Target == null) { a.Drop(); _anims.Remove(a); continue; }
			if (a.bornFrame == frame || !a.TargetObject.active) continue;
			if (!a.Tick(dt)) _anims.Remove(a);
		}
	}
}
