using UnityEngine;

#region ScreenFader

/// <summary>
/// Full-screen fade sprite; startColor is the covered colour (opaque black by default) and endColor
/// the clear one.
/// </summary>
public class ScreenFader : MonoBehaviour {

	private const float _defaultDuration = 1.0f;

	// インスペクタで引数の色を参照すること
	public PackedSprite fadeSprite;
	public bool startsWithEndColor;
	public Color startColor = new Color(0f, 0f, 0f, 1f);
	public Color endColor = new Color(0f, 0f, 0f, 0f);

	private bool _completed;
	private bool _hideOnComplete;
	private float _duration = _defaultDuration;

	/// <summary>
	/// Unity側のイベント関数です。
	/// 1フレーム目で、または、スクリプトが無効（非能動的）になったあと
	/// 最初にスクリプトが有効（能動的）になったとき、一度だけ呼ばれます。
	/// </summary>
	public void Start() {
		// Sets the sprite colour right away so the first frame already shows the chosen state.
		if (startsWithEndColor) {
			SetColor(endColor);
		} else {
			SetColor(startColor);
		}
	}

	/// <summary>
	/// 指定した色でフェードを開始します。
	/// </summary>
	/// <param name="start">開始時の色</param>
	/// <param name="end">終了時の色</param>
	/// <param name="duration">継続時間</param>
	public void PlayFade(Color start, Color end, float duration) {
		// The sprite is shown first because a finished fade-in may have hidden it.
		fadeSprite.Hide(false);
		_duration = duration;
		_completed = false;
		_hideOnComplete = false;
		FadeSprite.Do(fadeSprite, EZAnimation.ANIM_MODE.By, start, end,
		              EZAnimation.linear, _duration, 0.0f, null, CompletionDelegate);
	}

	/// <summary>
	/// フェードインを開始します。
	/// また、フェードインの完了時にフェードスプライトを非表示状態にします。
	/// </summary>
	/// <param name="duration">継続時間</param>
	public void PlayFadeIn(float duration) {
		fadeSprite.Hide(false);
		_duration = duration;
		_completed = false;
		// Only a fade-in hides the sprite when done, so a finished fade-out leaves the screen
		// covered.
		_hideOnComplete = true;
		FadeSprite.Do(fadeSprite, EZAnimation.ANIM_MODE.By,
		              startColor, endColor, EZAnimation.linear, _duration,
		              0.0f, null, CompletionDelegate);
	}

	/// <summary>
	/// フェードインを開始します。
	/// また、フェードインの完了時にフェードスプライトを非表示状態にします。
	/// </summary>
	public void PlayFadeIn() {
		PlayFadeIn(_defaultDuration);
	}

	/// <summary>
	/// フェードアウトを開始します。
	/// </summary>
	/// <param name="duration">継続時間</param>
	public void PlayFadeOut(float duration) {
		fadeSprite.Hide(false);
		_duration = duration;
		_completed = false;
		_hideOnComplete = false;
		FadeSprite.Do(fadeSprite, EZAnimation.ANIM_MODE.By,
		              endColor, startColor, EZAnimation.linear, _duration,
		              0.0f, null, CompletionDelegate);
	}

	/// <summary>
	/// フェードアウトを開始します。
	/// </summary>
	public void PlayFadeOut() {
		PlayFadeOut(_defaultDuration);
	}
	
	/// <summary>
	/// 指定した色にスプライトの色を設定します。
	/// </summary>
	/// <param name="color">色</param>
	public void SetColor(Color color) {
		fadeSprite.Color = color;
	}
	
	/// <summary>
	/// コールバック関数
	/// </summary>
	/// <param name="anim">アニメーション情報</param>
	private void CompletionDelegate(EZAnimation anim) {
		// The completed flag is reset at each start of a fade, so callers can poll it for the
		// current one.
		_completed = true;
		if (_hideOnComplete) {
			// フェードスプライトを非表示状態にする
			fadeSprite.Hide(true);
		}
	}

	/// <summary>
	/// アニメーションの終了状況を取得する
	/// </summary>
	public bool completed {
		get {
			return _completed;
		}
	}

	#region SINGLETON PROCESS
	
	/// <summary>
	/// uniquness
	/// </summary>
	private static ScreenFader _main = null;
	
	/// <summary>
	/// Unity側のイベント関数です。
	/// スクリプトが有効（能動的）になった時に呼ばれます。
	/// </summary>
	private void Awake() {
		// ngetive attitude
		if(_main != null) {
			Debug.Log("GameGround: The Instance Already Exists.");
			return;
		}

		_main = this;
	}
	
	/// <summary>
	/// Unity側のイベント関数です。
	/// Destroy()関数によってGameObjectが破壊されるときに呼ばれます。
	/// </summary>
	private void OnDestroy() {
		// Only the registered instance clears main, so destroying a duplicate leaves the real one
		// in place.
		if(_main == this) {
			_main = null;
		}
	}

	/// <summary>
	/// for the singleton.
	/// </summary>
	public static ScreenFader main {
		get {
			return _main;
		}
	}
	#endregion
}

#endregion
