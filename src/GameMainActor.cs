/*
 * Moves a side-scrolling actor over stepped ground: each LateUpdate samples the stage height just
 * ahead of the actor, decides whether a rise is climbable or a wall, follows small drops, and
 * integrates jump speed under gravity. Start waits for GameStageManager to be ready, derives jump
 * speed, time and height from whichever one the inspector selects, then lets updates run. Wall
 * hits, landings and falls go out through one event delegate that is never null, while
 * RequestJump, RequestMove and the properties let other code steer the actor.
 */
using UnityEngine;
using System.Collections;

public class GameMainActor : MonoBehaviour
{
	[SerializeField]
	float _jumpSpeed;
	[SerializeField]
	float _jumpTime;

	[SerializeField]
	JumpSettingType _jumpSettingType = JumpSettingType.SetByHeight;

	const float _boundaryOffset = 8.0f;

	Transform _transform;
	Vector3 _position;
	Vector3 _prevPosition;
	Vector3 _rotation;

	GameStageManager _stageManager;
	
	/// <summary>
	/// A rise of at least _upSlopeHeight whose gradient exceeds _upSlopeGrad counts as a wall;
	/// drops no deeper than _downSlopeHeight are followed while grounded.
	/// </summary>
	float _upSlopeGrad = 1.0f;
	float _upSlopeHeight = 16f;
	float _downSlopeHeight = -16f;

	#region INSPECTOR
	[SerializeField]
	float _positionMin = 10f;
	[SerializeField]
	float _positionMax = 940f;
	/// <summary>
	/// Jump parameters are derived from this in SetupJumpParam only, so changing gravity later
	/// leaves them as they were.
	/// </summary>
	float _gravity = 1000.0f;
	[SerializeField]
	float _jumpHeight = 50.0f;
	#endregion

	bool _physicalUpdate = true;

	bool _ready = false;
	bool _dead = false;
	
	bool _invincible = false;

	/// <summary>
	/// Seconds after leaving the ground during which RequestJump becomes a hip drop.
	/// </summary>
	const float _hipJumpTimeMax = 0.3f; // ヒップジャンプ受付時間
	float _hipJumpTime = 0f;

	/// <summary>
	/// Zero means grounded; gravity and the landing check only run while it is positive.
	/// </summary>
	int _jumpCount = 0;
	float _speedY = 0f;

	public delegate void ActorEventDelegate(GameMainActor sender, ActorEventType eventType);
	
	public enum ActorEventType
	{
		None,
		Dead,
		Damaged,
		Landing,
		Fall
	}

	ActorEventDelegate _eventDelegate = DefaultActorEventDelegate;

	static void DefaultActorEventDelegate(GameMainActor sender, ActorEventType eventType)
	{
	}

	IEnumerator Start()
	{
		_stageManager = GameStageManager.main;
		// Ground queries need a ready stage, so _ready stays false and LateUpdate does nothing
		// until then.
		while (!_stageManager.ready) { yield return null; }

		SetupJumpParam();

		Initialize();

		_ready = true;
		_physicalUpdate = true;
		Debug.Log ("Start: GameMainActor");
	}

	public void Initialize()
	{
		_transform = this.transform;
		_jumpCount = 0;
		_speedY = 0.0f;
		_dead = false;
		this.enabled = true;
	}

	void LateUpdate()
	{
		if (!_ready) { return; }

		if (_dead == false && _physicalUpdate) {
		
			// 上昇処理前に現在の高さを取得し、高低差分の位置補正を掛ける
			float currentHeight = GetCurrentGroundHeight();
	
			// A height of exactly 0 is treated as a hole, so the actor falls until it drops below
			// -48 and raises Fall, unless invincible, which holds y at 0.
			if (currentHeight == 0f) {
				// 穴抜けの時は下に沈める
				currentHeight = -128f;
			}
	
			float slopeHeight = currentHeight - _position.y;
			float gridProgress = GetGridProgress() * 16f;
			// Rise divided by grids crossed this frame times 16, with anything below 0.1,
			// including zero or backward, replaced by 0.1. For example a rise of 16 over one grid
			// gives 1, not above the default 1, so it is climbed; the same rise with no grid
			// crossed gives 160 and is a wall.
			float slopeGrad = slopeHeight / (gridProgress < 0.1f?0.1f:gridProgress); // 現在の段と次の段の傾き
			
			// 無敵時には床の下に潜らないように位置調整
			if (_invincible && _position.y < 0f) {
				_position.y = 0f;
				_speedY = 0f;
			}
			if (_position.y < -48f) {
				_eventDelegate(this, ActorEventType.Fall);
			}
			else if (slopeHeight != 0f) {
				if (!_invincible && _upSlopeHeight <= slopeHeight && slopeGrad > _upSlopeGrad) {
					// 現在位置より上に上昇しようとしていて、かつ急な上昇の場合、ダメージ処理
					DebugEx.Log(2, "{0}", "###### WallDamage ###### \n" + "prev(" + _position.y + ") : current(" + currentHeight + ") : progress(" + gridProgress + ")");
					_eventDelegate(this, ActorEventType.Damaged);
				}
				else if (slopeHeight > 0f) {
					// 現在位置より上に上昇しようとしていて、上昇出来る場合、位置の更新を行う
					_position.y = currentHeight;
				}
				else if (_jumpCount == 0 && _downSlopeHeight <= slopeHeight) {
					// 高さの更新のみ行う
					_position.y = currentHeight;
				}
			}
			// ダメージ後はないものと扱う
			if (!_dead) {
				if (_hipJumpTime > 0f) {
					_hipJumpTime = Mathf.Max(_hipJumpTime - GameStageManager.deltaTime, 0f);
				}
				if (_jumpCount > 0) {
					// ジャンプ中の上昇・落下処理
					_speedY += -_gravity * GameStageManager.deltaTime;
				}
				if (_jumpCount > 0) {
					_position.y += _speedY * GameStageManager.deltaTime;
				}
				// Ground falling away deeper than _downSlopeHeight leaves a grounded actor above
				// it; it becomes airborne with zero speed, so gravity starts next frame.
				if (_jumpCount == 0 && _position.y > currentHeight && _hipJumpTime == 0f) {
					// 上昇時に一度だけヒップドロップ処理を発行する＋ヒップドロップ猶予を設ける
					_jumpCount++;
					_hipJumpTime = _hipJumpTimeMax;
				}
				else if (_jumpCount > 0 && _speedY < 0f && _position.y < currentHeight) {
					// 着地時の処理
					_eventDelegate(this, ActorEventType.Landing);
					// Landing needs downward speed, so a jump still rising below a ledge does not
					// land; y then snaps onto the ground.
					_hipJumpTime = 0f;
					_jumpCount = 0;
					_speedY = 0f;
					_position.y = currentHeight;
				}
			}
		}

		// Recorded every frame, even when dead or paused, so GetGridProgress measures exactly one
		// frame of motion.
		_prevPosition.x = _position.x;
		_prevPosition.y = _position.y;
		_transform.localPosition = _position;
	}

	void SetupJumpParam()
	{
		if (_jumpSettingType == JumpSettingType.SetByHeight)
			SetJumpByHeight(_jumpHeight);
		else if (_jumpSettingType == JumpSettingType.SetBySpeed)
			SetJumpBySpeed(_jumpSpeed);
		else if (_jumpSettingType == JumpSettingType.SetByTime)
			SetJumpByTime(_jumpTime);
	}

	void SetJumpBySpeed(float speed)
	{
		_jumpSpeed = speed;
		_jumpTime = _jumpSpeed / _gravity;
		_jumpHeight = (_jumpSpeed * _jumpSpeed) / (2 * _gravity);
	}

	void SetJumpByTime(float time)
	{
		_jumpTime = time;
		_jumpSpeed = _jumpTime * _gravity;
		_jumpHeight = (_jumpSpeed * _jumpSpeed) / (2 * _gravity);
	}

	void SetJumpByHeight(float height)
	{
		_jumpHeight = height;
		
		// Constant-gravity kinematics: speed √(2gh), time to apex v/g; with the defaults of height
		// 50 and gravity 1000 that gives about 316.2 and 0.316 s.
		_jumpSpeed = Mathf.Sqrt(_jumpHeight * _gravity * 2.0f);
		_jumpTime = _jumpSpeed / _gravity;
	}

	public float GetCurrentGroundHeight()
	{
		return _stageManager.GetHeightByViewPosition(_position.x + _boundaryOffset);
	}

	/// <summary>
	/// 最後に移動処理をされたフレームから、どの程度移動しているかを取得。地形の高さと比較するのに使用。
	/// </summary>
	/// <returns>The grid progress.</returns>
	int GetGridProgress()
	{
		// Removes this frame's scroll from the last x so both grids share one frame of reference;
		// with a positive scroll speed and x unchanged, the diff is positive.
		float prevPosition = _prevPosition.x - GameStageManager.deltaTime * _stageManager.globalScrollSpeed;
		int currentGrid = _stageManager.ViewPositionToGrid(_position.x + _boundaryOffset);
		int prevGrid = _stageManager.ViewPositionToGrid(prevPosition + _boundaryOffset);
		
		int diffGrid = currentGrid - prevGrid;
		return diffGrid;
	}

	public void RequestJump()
	{
		RequestJump(_jumpSpeed);
	}
	
	/// <summary>
	/// ジャンプを試みます。
	/// </summary>
	/// <returns>
	/// 制御のための結果リターン、true=ヒップドロップ開始・それ以外=false
	/// </returns>
	/// <param name='jumpSpeed'>
	/// ジャンプさせる速度ベクトル
	/// </param>
	public bool RequestJump(float jumpSpeed)
	{
		DebugEx.Log(0, "jump requested");
		bool hipDropped = false;

		if (this.enabled) {
			// Inside the hip window the count is not raised; the new speed still applies and true
			// is returned.
			if (_hipJumpTime == 0f) {
				_jumpCount++;
			}
			else {
				DebugEx.Log(0, "hip jump!");
				_hipJumpTime = 0f;
				hipDropped = true;
			}
	
			_speedY = jumpSpeed;
		}

		return hipDropped;
	}

	public void RequestMove(float moveValue)
	{
		positionX += moveValue * GameStageManager.deltaTime;
	}

	public void SetEventDelegate(ActorEventDelegate dlgt)
	{
		// Null restores the no-op handler so _eventDelegate can be invoked without checks.
		if (dlgt != null) _eventDelegate = dlgt;
		else _eventDelegate = DefaultActorEventDelegate;
	}
	#region PROPERTY

	public float speedY { get { return _speedY; } set { _speedY = value; } }

	public float positionX {
		get { return _position.x; }
		// Clamped to [_positionMin, _positionMax], which also bounds RequestMove; the whole-vector
		// position setter skips the clamp.
		set { _position.x = Mathf.Clamp(value, _positionMin, _positionMax);  }
	}
	public float positionY {
		get { return _position.y; }
		set { _position.y = value;  }
	}
	public float positionZ {
		get { return _position.z; }
		set { _position.z = value;  }
	}
	public Vector3 position {
		get { return _position; }
		set { _position = value;  }
	}
	
	public float prevPositionX {
		get { return _prevPosition.x; }
		set { _prevPosition.x = Mathf.Clamp(value, _positionMin, _positionMax);  }
	}

	public float positionMin { get { return _positionMin; } set { _positionMin = value; } }
	public float positionMax { get { return _positionMax; } set { _positionMax = value; } }
	
	/// <summary>
	/// Needs _transform, which Initialize assigns.
	/// </summary>
	public Vector3 rotation { set { _transform.localRotation = Quaternion.Euler(value); } }

	public bool dead { get { return _dead; } set { _dead = value; } }

	public bool physicalUpdate { get { return _physicalUpdate; } set { _physicalUpdate = value; } }

	public bool invincible { get { return _invincible; } set { _invincible = value; } }

	public int jumpCount { get { return _jumpCount; } set { _jumpCount = value; } }

	public float jumpSpeed { get { return _jumpSpeed; } }

	public float gravity { get { return _gravity; } set { _gravity = value; } }

	public float upSlopeHeight { get { return _upSlopeHeight; } }
	
	public float downSlopeHeight { get { return _downSlopeHeight; } }

	#endregion
	
	public enum JumpSettingType
	{
		SetByHeight,
		SetBySpeed,
		SetByTime,
	}
}
