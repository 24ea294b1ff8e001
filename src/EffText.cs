/*
 * Moves a text sprite cell up and to the right after Initialize, fades it out after a delay, and
 * deactivates the object once the delay plus the fade time have passed. Update advances a private
 * position and the elapsed time. LateUpdate writes that position to the transform and checks for
 * expiry. Initialize resets both, so an inactive instance can be reused from a pool.
 */
using UnityEngine;


/// <summary>
/// 文字流し用エフェクトクラス
/// ポジションを管理するのはゲームオブジェクト側、という事にします
/// </summary>
// 流し: ゲームオブジェクト側のポジションで制御する
public class EffText : MonoBehaviour
{
    /// <summary>
    /// Displacement per second is the speed times these rates, so x moves about 2.75 times as far
    /// as y.
    /// </summary>
    private const float _moveRateX = 2.7474f;
    private const float _moveRateY = 1.0f;

    private readonly Color _colFill = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    private readonly Color _colTransparent = new Color(1.0f, 1.0f, 1.0f, 0.0f);



    [SerializeField] private float _defaultScale = 1.0f;
    [SerializeField] private float _defaultSpeed = 100.0f;
    [SerializeField] private float _defaultFadeStartTime = 0.4f;
    [SerializeField] private float _defaultFadeTime = 0.2f;

    private float _scale;                 // テキストサイズ
    private float _speed;                 // 移動速さ（推奨値 x[x1.25] , y[x1.0]）
    private float _fadeStartTime;         // フェード開始時間（現在時間からの数値）
    private float _fadeTime;              //フェード処理にかける時間

    /// <summary>ゲームオーブジェクト</summary>
	private GameObject _self;

    private float _passedTime;


    /// <summary>スプライト</summary>
    private PackedSprite _spr;

    private Vector3 _start;     // 開始点参考値
    private Vector3 _pos;       // ポジション値

    /// <summary>
    /// アクティベイトフラグ
    /// </summary>
    public bool isActive {
        get { return _self.active; }
    }




    void Awake()
    {
        _self = this.gameObject;
        _spr = GetComponent<PackedSprite>();

        // The position lives in _pos and is written back every LateUpdate, so any other change to
        // the transform's localPosition is overwritten.
        _pos = base.gameObject.transform.localPosition;

        _scale = _defaultScale;
        _speed = _defaultSpeed;
        _fadeStartTime = _defaultFadeStartTime;        // この時間はフェードを処理をスキップ
        _fadeTime = _defaultFadeTime;                  // 文字を流す処理とアニメーション処理もあるため、少し余裕を持たせる
    }

    void Update()
    {
        // Example at speed 100 and a 0.016 s frame: x grows by about 4.40 and y by 1.6.
        _pos.x += Time.deltaTime * _speed * _moveRateX;             // 右上に移動するようにする
        _pos.y += Time.deltaTime * _speed * _moveRateY;             // 右上に移動するようにする

        _passedTime += Time.deltaTime;                              // 非アクティベイトのチェック用
    }

    void LateUpdate()
    {
        base.gameObject.transform.localPosition = _pos;

        // With the defaults 0.4 and 0.2, the object deactivates on the first LateUpdate after 0.6
        // s. Elapsed time only advances while the object is active, since Update does not run on
        // inactive objects.
        if ( _passedTime > (_fadeStartTime + _fadeTime) ) {       // フェード完了 = 非アクティブ化
            Inactivate();
        }
    }


    /// <summary>
    /// エフェクト初期化
    /// </summary>
    /// <param name="id">文字表示されているスプライトの切り出し番号</param>
    /// <param name="pos">エフェクト表示位置</param>
    public void Initialize(int id, Vector3 pos)
    {
        // The shorter overloads fill the missing arguments from the serialized defaults, not from
        // the values of the last call.
        Initialize(id, pos, _defaultScale, _defaultSpeed, _defaultFadeStartTime, _defaultFadeTime);
    }
    /// <summary>
    /// エフェクト初期化(スケール設定付き)
    /// </summary>
    /// <param name="id">文字表示されているスプライトの切り出し番号</param>
    /// <param name="pos">エフェクト表示位置</param>
    /// <param name="scale">文字サイズ</param>
    public void Initialize(int id, Vector3 pos, float scale)
    {
        Initialize(id, pos, scale, _defaultSpeed, _defaultFadeStartTime, _defaultFadeTime);
    }
    /// <summary>
    /// エフェクト初期化(スケール・速さ設定付き)
    /// </summary>
    /// <param name="id">文字表示されているスプライトの切り出し番号</param>
    /// <param name="pos">エフェクト表示位置</param>
    /// <param name="scale">文字サイズ</param>
    /// <param name="speed">移動速さ</param>
    public void Initialize(int id, Vector3 pos, float scale, float speed)
    {
        Initialize(id, pos, scale, speed, _defaultFadeStartTime, _defaultFadeTime);
    }
    /// <summary>
    /// エフェクト初期化
    /// </summary>
    /// <param name="id">文字表示されているスプライトの切り出し番号</param>
    /// <param name="pos">エフェクト表示位置</param>
    /// <param name="scale">文字サイズ</param>
    /// <param name="speed">移動速さ</param>
    /// <param name="fadeStart">フェード開始時間</param>
    /// <param name="fade">フェードにかける時間</param>
    public void Initialize(int id, Vector3 pos, float scale, float speed, float fadeStart, float fade)
    {
        // 再生関連
        Activate();
        // Resetting the elapsed time is what lets a reused instance run its full life again.
        _passedTime = 0.0f;


        // フェードアウト設定
        FadeSprite.Do(_spr, EZAnimation.ANIM_MODE.FromTo,
                _colFill, _colTransparent, new EZAnimation.Interpolator(EZAnimation.linear), fade, fadeStart, null, null);

        // 文字設定
        _spr.PlayAnim(0, id);
        _spr.SetColor(_colFill);
        // Scale applies to x and y. The two-argument Vector3 constructor sets z to 0.
        _spr.transform.localScale = new Vector3(scale, scale);

        // 処理関連
        _start = new Vector3(pos.x, pos.y, pos.z); 
        _pos.x = _start.x;
        _pos.y = _start.y;
        _pos.z = _start.z;
        _speed = speed;
        _fadeStartTime = fadeStart;
        _fadeTime = fade;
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
