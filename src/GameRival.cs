/*
 * Drives a computer-controlled rival through a chain of coroutine workers on one WorkerManager,
 * which Update ticks each frame. Show starts spawning. Spawning waits for nonzero ground height
 * and then hands off to the main loop. The main loop hands off either to the death animation or
 * straight back to spawning once the player's X drops below the rival's. Jump decisions come from
 * a buffer of hint heights, filled ahead of the scroll position. RequestExit, RequestDead and the
 * actor's event callback only set flags, which the running worker reads on its next frame.
 */
using UnityEngine;
using System.Collections;

public class GameRival : MonoBehaviour {
	public float constantSpeed;
	public int rivalId;
	
	private GameStageManager _stageManager;
	private GamePlayer _player;
	private GameObject _currentRival;
	/// <summary>
	/// Holds at most one running coroutine: SetWorker swaps it and Clear empties it.
	/// RequestExitAndRespawn reads isEmpty to tell an idle rival from a running one.
	/// </summary>
	WorkerManager _worker = new WorkerManager();
	/// <summary>
	/// Cleared by RequestExit so that WorkerDead ends without queueing a new spawn; Show sets it
	/// back.
	/// </summary>
	bool _respawn = true;
	[SerializeField] GameMainActor _actor; //@readOnly
	[SerializeField] GameObject[] _forms; //@readOnly
	public float respawnTime = 1f;
	/// <summary>
	/// Indexed by rivalId, as maxAdvancePosition is, so rivalId must stay below their length of 4
	/// and below _forms.Length.
	/// </summary>
	public float[] advanceSpeed = new float[]{20f,30f,20f,40f};
	public float[] maxAdvancePosition = new float[]{480f,640f,480f,720f};
	/// <summary>
	/// Heights the rival should reach, indexed by absolute grid number and written by UpdateHint up
	/// to 80 grids ahead of the run position.
	/// </summary>
	private SequentialRingBuffer<int> _hintHeight;
	/// <summary>
	/// First grid not yet written by UpdateHint; Initialize resets it to 0.
	/// </summary>
	private int _hintHeadGrid;
	private int _jumpCountMax = 3;
	
	// 前回走ったライバル
	private int _nextRivalId;
	
	//@ static
	private static GameRival _main = null;
	
	//@ System Event

	//@MonoBehaviour
	IEnumerator Start() {
		_hintHeight = new SequentialRingBuffer<int>(256);
		_stageManager = GameStageManager.main;
		_player = GamePlayer.main;

		_nextRivalId = rivalId;
		while (!_stageManager.ready) yield return null;
		
		// Reached only once the stage manager is ready, so the stage sequence that spawning reads
		// already exists.
		_actor.SetEventDelegate(ActorEventDelegate);
		
		Initialize();
		Hide();
		
		Debug.Log("Start: GameRival");
	}

	//@MonoBehaviour
	void Update() {
		_worker.Update();
	}
	
	public void Initialize() {
		_hintHeadGrid = 0;
		// Parks the actor at X -24 and Y 960 (240 * 4); spawning later moves Y down to the ground
		// height.
		_actor.positionX = -24;
		_actor.positionY = 240 * 4;
		_actor.transform.localPosition = _actor.position;
	}
	
	//@ Local
	IEnumerator WorkerSpawning() {
		// 初期化
		Initialize();
		_actor.dead = false;
		
		// キャラクター決め
		// ライバルを選択
		rivalId = _nextRivalId;
		
		// Only the chosen form stays active, and it becomes _currentRival, the object the death
		// spin rotates.
		for(int i = 0; i < _forms.Length; i++) {
			_forms[i].active = false;
			Debug.Log("form["+i+"]:"+_forms[i].active);
		}
		_forms[rivalId].active = true;
		Debug.Log("active form["+rivalId+"]:"+_forms[rivalId].active);
		
		_currentRival = _forms[rivalId];
		_currentRival.transform.localRotation = Quaternion.identity;
		constantSpeed = 0f;
		
		AudioManager.main.PlayBgm("bgm_game2");
		int ground;
		// Retries every frame until the stage height under the actor's X is nonzero, and only then
		// places the actor on it.
		while(true) {
			ground = (int)_stageManager.GetHeightByViewPosition(_actor.positionX);
			
			if (ground == 0) {
				yield return null;
				continue;
			}
			break;
		}
		
		// The rival comment always shows until the Rival tutorial flag is set; after that it shows on
		// about 30% of spawns.
		if (!SaveData.main.CheckAndFlagTutorialPassed((int)TutorialPassedFlag.Rival) || Random.Range(0, 100) < 30) {
			GameCommentView.main.SetCategorizedComment(CommentMaster.Category.GameRival);
		}
		
		UpdateHint();
		_actor.positionY = ground;
		_actor.dead = false;
		
		_worker.SetWorker(WorkerMain());
	}
	
	IEnumerator WorkerMain() {
		while (true) {
			
			// 死亡処理
			if (_actor.dead) {
				_worker.SetWorker(WorkerDead());
				break;
			}
			UpdateHint();
			
			// ジャンプ
			int grid = _stageManager.ViewPositionToGrid(_actor.positionX + 16f);
			// On the ground with zero height ahead, it jumps. Otherwise, once upward speed is
			// spent and the actor is below the hinted height, it jumps again, up to the three
			// jumps RequestJump allows.
			if (_actor.jumpCount == 0 && _stageManager.stageSequence.GetHeight(grid) == 0f) {
				RequestJump(_actor.jumpSpeed, true);
			} else {
				if (_actor.speedY <= 0 && _actor.positionY < _hintHeight[grid]) {
					RequestJump(_actor.jumpSpeed, true);
				}
			}
			
			// 玄が追いついたら、ダメージを与えて、待機状態に戻す
			if (_player.positionX < _actor.positionX) {
				// プレイヤーにダメージ
				_player.RequestDamage();
				
				_worker.SetWorker(WorkerSpawning());
				break;
			}
			
			// Advances only while short of the per-rival cap; e.g. rivalId 1 moves at 30 per
			// request until X reaches 640.
			if (_actor.positionX < maxAdvancePosition[rivalId]) {
				_actor.RequestMove(advanceSpeed[rivalId]);
			}
			
			yield return null;
		}
	}
	
	// 	ちょーん
	IEnumerator WorkerDead() {
		float deadTime = 0f;
		_actor.dead = true;
		_actor.speedY = 500f;
		
		// For one second the rival spins at 1000 degrees per second. It drifts back 100 per second
		// plus the frame's scroll delta, and rises from a 500 launch under a gravity of 2000.
		while (true) {
			deadTime += Time.deltaTime;
			_currentRival.transform.localRotation = Quaternion.Euler(0f, 0f, deadTime * 1000);
			_actor.positionX -= Time.deltaTime * 100f + _stageManager.deltaRunLength;
			_actor.positionY += _actor.speedY * Time.deltaTime;
			_actor.speedY += -1000*2f * Time.deltaTime;
			if (deadTime >= 1f) {
				_actor.positionZ = 0;
				_currentRival.transform.localRotation = Quaternion.identity;
				
				// After RequestExit the worker ends here and stays empty. RequestExitAndRespawn
				// then goes through Show.
				if (_respawn) {
					// After the one-second animation it waits one more second, so a respawn comes
					// two seconds after death.
					yield return Worker.WaitForSeconds(1f);
					_worker.SetWorker(WorkerSpawning());
				}
				break;
			}
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Damage and death both only raise the flag; WorkerMain sees it on its next frame and switches
	/// to WorkerDead.
	/// </summary>
	void ActorEventDelegate(GameMainActor sender, GameMainActor.ActorEventType eventType) {
		if (eventType == GameMainActor.ActorEventType.Damaged) {
			_actor.dead = true;
		} else if (eventType == GameMainActor.ActorEventType.Dead) {
			_actor.dead = true;
		}
	}
	
	void UpdateHint() {
		int begin = (int)_stageManager.totalRunGrid;
		int end = begin + 80;
		
		// Refills only once the window end has moved more than 32 grids past the last filled grid;
		// e.g. with the head at 100, begin must reach 53.
		if (end <= _hintHeadGrid + 32) return; // 余分に実行してない場合は、処理を終了
		
		// If the run has already passed the filled part, filling starts at begin instead of at
		// stale grids.
		_hintHeadGrid = Mathf.Max(begin, _hintHeadGrid);
		
		IStageSequence stageSeq = _stageManager.stageSequence;

		for(int i = _hintHeadGrid; i < end; i++) {
			_hintHeight[i] = 0;
			
			int maxHeight = (int)stageSeq.GetHeight(i);
			int rise = maxHeight - (int)stageSeq.GetHeight(i - 1);
			// Grids with a walkable rise keep their 0; only zero-height grids and steps at least
			// upSlopeHeight high go on to the ramp.
			if (maxHeight != 0 && rise < _actor.upSlopeHeight) continue;

			// Writes a ramp backwards from the step, 8 lower per grid, until it meets an equal or
			// higher hint or passes begin. E.g. a step of 48 at grid 100 gives 48, 40 and 32 at
			// grids 100, 99 and 98. For a zero-height grid the loop stops at once on the 0 just
			// written.
			int implicitHeight = maxHeight;
			for(int j = i; j >= begin; j--) {
				if (_hintHeight[j] >= implicitHeight) break;
				_hintHeight[j] = implicitHeight;
				implicitHeight -= 8;
			}
		}
		
		_hintHeadGrid = end;
		Debug.Log(string.Format("update hint:{0}", end));
	}
	
	public void RequestJump(float jumpSpeed, bool sound) {
		// Ignored while this component is disabled, and once the actor has already made
		// _jumpCountMax (3) jumps.
		if (enabled) {
			Debug.Log("jump count:"+ _actor.jumpCount);
			if (_actor.jumpCount < _jumpCountMax) {
				_actor.RequestJump(jumpSpeed);
				if (sound) {
					AudioManager.main.PlaySe("se_zodiarts");
				}
			}
		}
	}
	
	/// <summary>
	/// The rival dies, and WorkerDead then ends without respawning, leaving the worker empty.
	/// </summary>
	public void RequestExit() {
		_actor.dead = true;
		_respawn = false;
	}
	
	// 死亡するためのメソッド
	public void RequestDead() {
		_actor.dead = true;
	}
	
	public void RequestExitAndRespawn(int nextRivalId) {
		// 前回とは違うライバルを呼び出すため値を保存しておく
		_nextRivalId = nextRivalId;
		
		// An empty worker means no rival is running, so it spawns at once. Otherwise the current
		// rival is killed, and WorkerDead respawns it with the stored id if _respawn is still set.
		if (_worker.isEmpty) {
			Show();
		} else {
			_actor.dead = true;
		}
	}
	
	public void Show() {
		Initialize();
		GameObjectEx.SetEnableAllChildren(gameObject, true);

		_respawn = true;
		// Clearing first drops whatever worker is running, so Show restarts spawning from any
		// state.
		_worker.Clear();
		_worker.SetWorker(WorkerSpawning());
	}
	
	//@ Method
	public void Exit() {
		constantSpeed = -5f;
	}
	
	public void Hide() {
		Initialize();
		GameObjectEx.SetEnableAllChildren(gameObject, false);
		
		_worker.Clear();
	}
	
	//@ Singleton Method
	void Awake() {
		// statically
		if (_main == null){
			// The first instance to wake becomes main; later ones are ignored.
			_main = this;
		}
	}
	
	public static GameRival main {get{
			return _main;
	}}
}
