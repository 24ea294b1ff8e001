using UnityEngine;

#region エフェクト 大爆発

/// <summary>
/// 大爆発クラス
/// </summary>
public class EffExplosion : MonoBehaviour {
	
    /// <summary>
    /// このゲームオブジェクト
    /// </summary>
    GameObject  _self;

	/// <summary>
	/// このコンポーネント
	/// </summary>
	PackedSprite _sprite;

	/// <summary>
	/// 座標を固定するスクリプト
	/// </summary>
	ScrollEffect _scroller;

	/// <summary>
	/// カメラの位置まで移動する距離
	/// </summary>
	float		_globalX;

	/// <summary>
	/// 座標
	/// </summary>
	Vector3 _position = Vector3.zero;

	/// <summary>
	/// 加算位置
	/// </summary>
	Vector3 _appendTrans = Vector3.zero;
	
	#region メイン処理

	/// <summary>
	/// 初期化処理
	/// </summary>
	void Awake() {
		// コンポーネントを参照
		_self = gameObject;
		// Both components are fetched once here; Animate assumes they sit on the same object.
		_sprite = GetComponent<PackedSprite>();
		_scroller = GetComponent<ScrollEffect>();
	}

    /// <summary>
    /// 経過開始時の初期処理
    /// </summary>
    void Start() {
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    void Update() {
    }

	#endregion
	#region アニメーション開始

	/// <summary>
	/// 再生
	/// </summary>
	/// <param name="x">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <param name="y">
	/// A <see cref="System.Single"/>
	/// </param>
	public void Animate(float x, float y) {
		// Activation comes before the sprite and scroller calls so they run on an active object.
		Activate();

		Vector3 pos = _sprite.transform.localPosition;
		pos.x = x;
		pos.y = y;
		_sprite.transform.localPosition = pos;

		_sprite.PlayAnim(0);
		_scroller.ScrollStart();
	}
	
	/// <summary>
	/// 再生・指定サイズにリサイズ
	/// </summary>
	/// <param name="width">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <param name="height">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <param name="x">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <param name="y">
	/// A <see cref="System.Single"/>
	/// </param>
	public void Animate(float width, float height, float x, float y) {
		// Size is set after the animation starts, so it overrides whatever PlayAnim applied.
		Animate(x, y);
		_sprite.width = width;
		_sprite.height = height;
	}
	#endregion

	/// <summary>
	/// 起動
	/// </summary>
	void Activate() {
        // Also switches on every child object.
        _self.SetActiveRecursively(true);
    }

	/// <summary>
	/// 無効化
	/// </summary>
	void Inactivate() {
        _self.SetActiveRecursively(false);
    }

	/// <summary>
	/// 有効かどうか
	/// </summary>
	public bool isActive {
		get {
			// Reflects this object's own active flag.
			return _self.active;
		}
	}
}
#endregion
