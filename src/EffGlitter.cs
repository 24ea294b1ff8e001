/*
 * Plays one sparkle. Animate activates the object, rotates and places the sprite at random around
 * a point and starts a fade-in. The shared completion callback then starts a fade-out, and on its
 * second call it deactivates the object. The _fadeOut flag tells that callback which fade just
 * ended. An inactive instance reports isActive false, which is what lets a pool hand it out again.
 */
using UnityEngine;
using System;


/// <summary>
/// キラキラエフェクトクラス
/// </summary>
public class EffGlitter : MonoBehaviour
{
    /// <summary>ゲームオーブジェクト</summary>
	private GameObject _self;

    /// <summary>キラキラスプライト</summary>
    [SerializeField]
    private PackedSprite _sprite;


    /// <summary>フェードイン時間</summary>
    [SerializeField]
    private float _fadeInDuration;
    /// <summary>フェードアウト時間</summary>
    [SerializeField]
    private float _fadeOutDuration;
    /// <summary>色の開始値</summary>
    [SerializeField]
    private Color _startColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    /// <summary>色の終了値</summary>
    [SerializeField]
    private Color _endColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    /// <summary>振りレンジ</summary>
    [SerializeField]
    private float _positionRange;

    /// <summary>スクロールエフェクト</summary>
    private ScrollEffect _scroller;

    /// <summary>フェードアウト状態か</summary>
    private bool _fadeOut;


    /// <summary>
    /// アクティベイトフラグ
    /// </summary>
    public bool isActive {
        get { return _self.active; }
    }



    /// <summary>
    /// Caches the object, sprite and scroller from the same GameObject. The sprite found here
    /// replaces any serialized reference.
    /// </summary>
    void Awake()
    {
        _self = this.gameObject;
        _sprite = GetComponent<PackedSprite>();
        _scroller = GetComponent<ScrollEffect>();
    }


	// Update is called once per frame
	void Update ()
    {
	}


    /// <summary>
    /// アニメーションさせる
    /// </summary>
    /// <param name="orgX">originPosition.x</param>
    /// <param name="orgY">originPosition.y</param>
    /// <param name="range">ポジションレンジ</param>
    public void Animate(float orgX, float orgY, float range, bool scroll = false)
    {
        // アクティベイト
        Activate();
        // 色を設定
        _sprite.SetColor(_startColor);
        // フェードアウト状態を解除
        _fadeOut = false;
        // ランダム角
        Quaternion quat;
        // The int overload of Random.Range excludes its maximum, so the z angle is a whole degree
        // from 0 to 359.
        quat = Quaternion.Euler( new Vector3(0.0f, 0.0f, UnityEngine.Random.Range(0, 360)) );
        _sprite.transform.localRotation = quat;
        // レンジの設定
        Vector3 pos;
        pos = _sprite.transform.localPosition;
        // Offsets are uniform within plus or minus half the range. Range 20 puts the sprite up to
        // 10 units from orgX and from orgY.
        float half = range / 2.0f;
        pos.x = orgX + UnityEngine.Random.Range(-half, half);
        pos.y = orgY + UnityEngine.Random.Range(-half, half);
        // ポジション設定
        _sprite.transform.localPosition = pos;

        // ScrollStart captures the current local position as its start point, so it must come
        // after the position is set above.
        if (scroll == true) {
            _scroller.ScrollStart();
        } else {
            // スクロールの初期化
            _scroller.Initialize();
        }

        // anim
        FadeSprite.Do(_sprite, EZAnimation.ANIM_MODE.By,
                    _startColor, _endColor, new EZAnimation.Interpolator(EZAnimation.linear), _fadeInDuration, 0.0f, null, new EZAnimation.CompletionDelegate(OnFadeComplete) );
    }


    /// <summary>
    /// アニメ終了直後処理
    /// </summary>
    /// <param name="anim"></param>
    private void OnFadeComplete(EZAnimation anim)
    {
        // すでに破棄されている場合
        // オーブジェクトがすでに破棄されているかチェック
        if (_self == null) return;
        
        
        // フェードアウト中の場合
        if (_fadeOut == true) {
            // Second call: the fade-out ended, so the object goes inactive and becomes free for
            // reuse.
            Inactivate();
        }

        // フェードインの場合
        else {
            // フェードアウト
            FadeSprite.Do(_sprite, EZAnimation.ANIM_MODE.FromTo,
                        _endColor, _startColor, new EZAnimation.Interpolator(EZAnimation.linear), _fadeOutDuration, 0.0f, null, new EZAnimation.CompletionDelegate(OnFadeComplete) );

            // Set after starting the fade-out so the next call to this callback takes the
            // deactivation branch. Animate resets it, so a reused instance begins with a fade-in
            // again.
            _fadeOut = true;
        }

    }

    private void Activate()
    {
        // 自分のゲームオーブジェクトを取得
        _self.SetActiveRecursively(true);
    }

    private void Inactivate()
    {
        // 自分のゲームオーブジェクトを取得
        _self.SetActiveRecursively(false);
    }
}
