/*
 * Runs a short three-stage stretch and shrink on a sprite that follows the main player every
 * frame, 16 units above the player's position. Animate starts stage one, and the completion of
 * each stage's position tween starts the next stage. The last stage also fades the sprite, and the
 * fade's completion deactivates the object. Start caches the player and this object and then
 * deactivates it, so Update and Animate rely on Start having run.
 */
using UnityEngine;


/// <summary>
/// スクエアエフェクトクラス
/// ガムで移動するプレイヤーに追随するエフェクト
/// </summary>
public class EffSquare : MonoBehaviour
{
    /// <summary>プレイヤー</summary>
    private GamePlayer _player;

    /// <summary>ゲームオーブジェクト</summary>
	private GameObject _self;
    /// <summary>スプライトパックジェクト</summary>
    [SerializeField]
	private PackedSprite _sprite;


    /// <summary>色の開始値</summary>
    [SerializeField]
    private Color _startColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    /// <summary>色の終了値</summary>
    [SerializeField]
    private Color _endColor = new Color(1.0f, 1.0f, 1.0f, 0.3f);


    void Start()
    {
        _player = GamePlayer.main;

        _self = this.gameObject;
        _self.SetActiveRecursively(false);
    }

    void Update()
    {
        PlayerTrace();
    }


    /// <summary>
    /// エフェクトを開始
    /// </summary>
    public void Animate()
    {
        _self.SetActiveRecursively(true);
        // トレース開始
        PlayerTrace();
        // スプライト起動
        _sprite.PlayAnim(0);
        // 色セット
        _sprite.SetColor(_startColor);
        
        // [1]幅が詰まってから
        AnimatePosition.Do( _sprite.gameObject, EZAnimation.ANIM_MODE.By, new Vector3(16.0f, 0.0f, 0.0f), new Vector3(64.0f, 0.0f, 0.0f),
                EZAnimation.linear, 0.1f, 0.0f, null, onMaximize);
        // The scale and position tweens of each stage share one duration, so the completion on the
        // position tween alone marks the end of the stage.
        AnimateScale.Do( _sprite.gameObject, EZAnimation.ANIM_MODE.By, new Vector3(0.0f, 0.0f, 1.0f), Vector3.one,
                EZAnimation.linear, 0.1f, 0.0f, null, null);
    }

    /// <summary>
    /// 1の直後（カメラは1が見えていないが、1の終わりを見届けた直後）
    /// </summary>
    private void onMaximize(EZAnimation anim)
    {
        // 2に入る直前（ガムが１としか見えていなく、中心点へ移動中）

        // 幅を削りながら中心点へ移動

        // [2]拡がってから移動
        AnimatePosition.Do( _sprite.gameObject, EZAnimation.ANIM_MODE.By, new Vector3(64.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f),
            EZAnimation.linear, 0.3f, 0.0f, null, onCrossRider);
        // Stage two lasts 0.3 s and narrows the x scale from 1.0 to 0.2 while the position tween
        // runs. Its completion starts stage three.
        AnimateScale.Do( _sprite.gameObject, EZAnimation.ANIM_MODE.By, new Vector3(1.0f, 1.0f, 1.0f), new Vector3(0.2f, 1.0f, 1.0f),
            EZAnimation.linear, 0.3f, 0.0f, null, null);

    }

    /// <summary>
    /// 2意外の直後
    /// </summary>
    /// <param name="anim"></param>
    private void onCrossRider(EZAnimation anim)
    {
        // カメラは1が見えなくなって使わなくなった時点なので、ここで自分の位置の初期化設定を行い始める

        //[3]を再生する前に、こちらも準備していく

        // [3]見えないところで準備行う
        AnimatePosition.Do( _sprite.gameObject, EZAnimation.ANIM_MODE.By, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(-64.0f, 0.0f, 0.0f),
                EZAnimation.linear, 0.2f, 0.0f, null, null);
        // Stage three lasts 0.2 s, as does the fade below, and widens the x scale from 0.2 to
        // 0.666 while the sprite fades from _startColor toward _endColor.
        AnimateScale.Do( _sprite.gameObject, EZAnimation.ANIM_MODE.By, new Vector3(0.2f, 1.0f, 1.0f), new Vector3(0.666f, 1.0f, 1.0f),
                EZAnimation.linear, 0.2f, 0.0f, null, null);

        // フェードアウト
        FadeSprite.Do(_sprite, EZAnimation.ANIM_MODE.By,
                    _startColor, _endColor, new EZAnimation.Interpolator(EZAnimation.linear), 0.2f, 0.0f, null, new EZAnimation.CompletionDelegate(onFadeComplete) );

    }

    /// <summary>
    /// fadeout完了後 非アクティベート
    /// </summary>
    /// <param name="anim"></param>
    private void onFadeComplete(EZAnimation anim)
    {
        // オーブジェクトがすでに破棄されているかチェック
        if (_self != null) {
            // 自分を非アクティベート
            _self.SetActiveRecursively(false);
        }
    }


//*********** ユーティリティ ***********

    /// <summary>
    /// エフェクトのｘｙ座標位置を実行
    /// </summary>
    private void PlayerTrace()
    {
        Vector3 pos = this.transform.localPosition;
        pos.x = _player.positionX;
        // Copies the player's x and y and places the effect 16 units higher, keeping the current
        // z. Animate also calls this, so the first visible frame is already on the player.
        pos.y = _player.positionY + 16.0f;
        this.transform.localPosition = pos;
    }

}
