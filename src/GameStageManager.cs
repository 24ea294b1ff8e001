/*
 * Runs the stage's scrolling, timing and result. Start waits until a stage sequence is loaded,
 * then Initialize resets the stage and the manager reports ready. While no result is set, each
 * Update computes a pending run length from scroll speed and the scaled clock, and raises the time
 * scale with distance. LateUpdate then commits that pending value, records the frame's delta, and
 * checks distance comments and the trial cutoff. Run length is in view units and converts to grid
 * cells at 16 units each; other components read both through the accessors.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// non-singleton
/// </summary>
public class GameStageManager : MonoBehaviour {
	/// <summary>
	/// Run-length bounds of plus or minus 65536 units, i.e. 4096 grids; the upper bound applies
	/// only while _limitScrollArea is set.
	/// </summary>
	const float _totalRunLengthMin = -1024 * 64;
	const float _totalRunLengthMax = 1024 * 64;
	
	// meta
	private IStageSequence _stageSequence;
	private GameGround _ground;
	private GamePlayer _player;
	private StageObjectManager _objectManager;

	// resource
	public GameObject _warpEffect;
	public PackedSprite _stageMask;
	public PackedSprite[] _sprWarp;

	// is enabled
	private bool _ready;
	private bool _pause;
	private bool _autoScroll;
	private bool _runTimeIsEnabled;
	private bool _completed;
	private bool _autoTimeAccel;
	private bool _masked;
	public bool _limitScrollArea = true;
	
	// setting
	public float _scrollSpeedNormal = 240f;
	public float _scrollSpeedHigh = 320f;
	public float _scrollSpeedSpecial = 480f;
	public float _scrollSpeedScale = 1f;
	private Color _maskStartColor = new Color(1f, 1f, 1f, 0f);
	private Color _maskEndColor = new Color(1f, 1f, 1f, 1f);
	public float _timeAccelStep = 0.05f;
	public float _timeAccelMax = 2f;
	/// <summary>
	/// Measured in grids: the time scale steps up each time the run passes another multiple of
	/// this.
	/// </summary>
	public float _timeAccelDistance = 500f;
	public float _baseTimeScale = 1f;
	/// <summary>
	/// Start multipliers indexed by the saved stage difficulty, so that value must be 0, 1 or 2.
	/// </summary>
	public float[] _startTimeScale = new float[]{ 1f, 1.3f, 1.6f };
	public float _timeScale = 1f;
	public float _damageGroundHight = 16f;
	public float _startRunLength;
	public int _playerInitialPosition = -48;
	
	// field
	private float _scrollSpeed = 240f;
	private float _totalRunLength;
	private float _totalRunGrid;
	private float _nextRunLength;
	private float _deltaRunLength;
	private float _totalRunTime;
	/// <summary>
	/// Static, so the static deltaTime, timeScale and time accessors work only after some manager
	/// has run Start.
	/// </summary>
	private static ClockTime _clockTime = null;
	private float _nextAccelDistance;
	private float _gridToGoal;
	
	// result
	public enum Result : int {
		None = 0,
		StageClear,
		GameOver,
	}
	private Result _result;
	
	// tracking
	private int _worldIndex;
	
	// message
	[SerializeField]
	float _commonCommentStep = 0f;
	[SerializeField]
	int _commonCommentId;
	float _nextCommonCommentLength;
	int _commentCount;
	[SerializeField]
	float[] _commentRunLength = new float[0]{};
	[SerializeField]
	int[] _runLengthCommentId = new int[0]{};

	//@ static
	static GameStageManager _main;

	//@ MonoBehavior Event
	IEnumerator Start () {
		_clockTime = GetComponent<ClockTime>();
		
		_ground = gameObject.FindChildComponent<GameGround>("theGround");
		_player = gameObject.FindChildComponent<GamePlayer>("thePlayer");
		_objectManager = gameObject.FindChildComponent<StageObjectManager>("theStageObjects");
		
		while(_stageSequence == null) yield return null;
		
		// Reached only after LoadStaticSequence or LoadDynamicSequence has set the sequence, which
		// Initialize reads.
		Initialize();
		_ready = true;
		
		Debug.Log("Start: GameStateManager");
	}
	
	void Update () {
		if (!_ready) return;
		if (_pause) return;
		
		// Reapplied every frame so time-accel changes reach the clock. While paused, the pause
		// setter zeroes the clock and the early return above keeps it at zero.
		_clockTime.timeScale = _timeScale;
		if (_result == Result.None) {
			if (_player.dead) {
				_autoScroll = false;
				_result = Result.GameOver;
				_completed = true;
			}
			
			// Queues the advance rather than applying it; e.g. speed 240 with both scales at 1 and
			// a 1/60 s clock step gives 4 units, a quarter grid.
			if (_autoScroll) {
				_nextRunLength = _totalRunLength + deltaTime * globalScrollSpeed;
			}
			
			if (_runTimeIsEnabled) {
				_totalRunTime += Time.deltaTime;
			}
			
			// At most one step per frame, first at 500 grids, then at 1000, and so on, each adding
			// 0.05. The cap is checked before adding, so 1.98 becomes 2.03 and then stops.
			if (_autoTimeAccel && _timeScale < _timeAccelMax && _nextAccelDistance <= _totalRunGrid) {
				_nextAccelDistance += _timeAccelDistance;
				_timeScale += _timeAccelStep;
				
				Debug.Log("time accel :" + _timeScale);
			}
		}
	}
	
	void LateUpdate() {
		// The delta must be taken before the setter resets _nextRunLength. While paused or not
		// auto-scrolling, the delta comes out 0.
		_deltaRunLength = _nextRunLength - _totalRunLength;
		totalRunLength = _nextRunLength;

		CheckAndInsertRunLengthComment();
		CheckTrialForceGameOver();
	}
	
	//@ local method
	void UpdateBG() {
		// _worldIndex starts at 0, so the first call loads art unless the sequence reports world
		// 0. Later calls reload only on a world change, and otherwise just reset the existing
		// ground.
		int newWorldIndex = _stageSequence.worldIndex;
		if (newWorldIndex != _worldIndex) {
			// load resouece
			GameObject bgRes = Resources.Load(String.Format("StageBG/StageBG{0:D2}", newWorldIndex), typeof(GameObject)) as GameObject;
			GameObject groundRes = Resources.Load(String.Format("StageBG/StageGround{0:D2}", newWorldIndex), typeof(GameObject)) as GameObject;
			if (bgRes == null) {
				bgRes = Resources.Load(String.Format("StageBG/StageBG{0:D2}", 1), typeof(GameObject)) as GameObject;
			}
			if (groundRes == null) {
				groundRes = Resources.Load(String.Format("StageBG/StageGround{0:D2}", 1), typeof(GameObject)) as GameObject;
			}

			// killer old object
			if (bgRes != null) {
				// The old child is found by name and destroyed, and the new copy then takes the
				// same name and parent.
				GameObject sprBg = gameObject.FindChild("theStageBG");
				if (sprBg != null) GameObject.Destroy(sprBg);
				
				// intantiate
				sprBg = Instantiate(bgRes) as GameObject;
				sprBg.name = "theStageBG";
				sprBg.transform.parent = transform;
			}
			if (groundRes != null) {
				GameObject theGround = gameObject.FindChild("theGround");
				if (theGround != null) GameObject.Destroy(theGround);
				
				// intantiate
				theGround = Instantiate(groundRes) as GameObject;
				theGround.name = "theGround";
				theGround.transform.parent = transform;
				// Ground calls go through _ground, so it is repointed at the new copy.
				_ground = theGround.GetComponent<GameGround>();
			}
			
			DebugEx.Log(2, "load stage BG #" + newWorldIndex);
			_worldIndex = newWorldIndex;
		} else {
			if (_ground != null) {
				_ground.Initialize();
			}
		}
	}
	
	//@ Method
	public void Initialize() {
		Initialize(0);
	}
	
	/// <summary>
	/// Hides the rival, wind and belt first, then resets result, flags, run length and player. Time
	/// scale is the sequence scale times the base times the difficulty start value, e.g. 1 * 1 *
	/// 1.3 = 1.3 on difficulty 1.
	/// </summary>
	public void Initialize(float startRunLength) {
		// リバルを消しておく
		GameRival.main.Hide();
		
		// 風のエフェクトを消しておく
		GameWindEffect.main.Initialize();
		
		GameCtrlBelt.main.Initialize();
		
		RequestEnableMask(false);
		_result = Result.None;
		_completed = false;
		autoScroll = false;
		runTimeIsEnabled = false;
		// The setter also sets the run grid and the pending length, so no advance carries over
		// from the previous run.
		totalRunLength = startRunLength;
		_totalRunTime = 0f;
		_player.Initialize(_playerInitialPosition);
		_objectManager.Initialize();

		_objectManager.Update();
		
		_timeScale = _stageSequence.timeScale
					 * _baseTimeScale 
					 * _startTimeScale[(int)SaveData.main.stageDifficulty];
		_scrollSpeedScale = _stageSequence.scrollScale;
		_gridToGoal = _stageSequence.gridToGoal;
		_nextAccelDistance = _timeAccelDistance;
		
		_commentCount = 0;
		// The first common comment comes after one full step of grids.
		_nextCommonCommentLength = _commonCommentStep;
		
		UpdateBG();
		
		Debug.Log("Initialize: GameStageManager");
	}
	
	public void RequestGoal() {
		_result = Result.StageClear;
		_completed = true;
	}
	
	public void RequestNormalSpeed() {
		_scrollSpeed = _scrollSpeedNormal;
	}
	
	public void RequestHighSpeed() {
		_scrollSpeed = _scrollSpeedHigh;
	}
	
	public void RequestSpecialSpeed() {
		_scrollSpeed = _scrollSpeedSpecial;
	}
	
	public void RequestEnableMask(bool enable) {
		// Instant switch: the mask and both warp sprites go straight to the end or start color
		// with no fade.
		if (enable) {
			_warpEffect.SetActiveRecursively(true);
			
			_stageMask.SetColor(_maskEndColor);
			_sprWarp[0].SetColor(_maskEndColor);
			_sprWarp[1].SetColor(_maskEndColor);
		} else {
			_warpEffect.gameObject.SetActiveRecursively(false);
			
			_stageMask.SetColor(_maskStartColor);
			_sprWarp[0].SetColor(_maskStartColor);
			_sprWarp[1].SetColor(_maskStartColor);
		}
		
		_masked = enable;
	}
	
	public void RequestEnableMaskWithFade(bool enable) {
		// Fades the mask and both warp sprites over 0.5 s. _masked is set at once, so when the
		// fades finish, CompletionDelegate turns the warp effect off only if the mask is still
		// meant to be off.
		if (enable) {
			_warpEffect.SetActiveRecursively(true);
			
			FadeSprite.Do(
				_stageMask,
				EZAnimation.ANIM_MODE.By,
				_maskStartColor,
				_maskEndColor,
				EZAnimation.linear,
				0.5f,
				0f,
				null,
				CompletionDelegate
				);
			FadeSprite.Do(
				_sprWarp[0],
				EZAnimation.ANIM_MODE.By,
				_maskStartColor,
				_maskEndColor,
				EZAnimation.linear,
				0.5f,
				0f,
				null,
				CompletionDelegate
				);
			FadeSprite.Do(
				_sprWarp[1],
				EZAnimation.ANIM_MODE.By,
				_maskStartColor,
				_maskEndColor,
				EZAnimation.linear,
				0.5f,
				0f,
				null,
				CompletionDelegate
				);
		} else {
			FadeSprite.Do(
				_stageMask,
				EZAnimation.ANIM_MODE.FromTo,
				_maskEndColor,
				_maskStartColor,
				EZAnimation.linear,
				0.5f,
				0f,
				null,
				CompletionDelegate
				);
			FadeSprite.Do(
				_sprWarp[0],
				EZAnimation.ANIM_MODE.FromTo,
				_maskEndColor,
				_maskStartColor,
				EZAnimation.linear,
				0.5f,
				0f,
				null,
				CompletionDelegate
				);
			FadeSprite.Do(
				_sprWarp[1],
				EZAnimation.ANIM_MODE.FromTo,
				_maskEndColor,
				_maskStartColor,
				EZAnimation.linear,
				0.5f,
				0f,
				null,
				CompletionDelegate
				);
		}
		
		_masked = enable;
	}
	
	public void RequestCreateDragonLandingPart() {
		// Acts only on a dynamic sequence. Parts from the grid at view X 0 onward are dropped and
		// the landing part is pushed. Stage objects are removed, and the ground is rebuilt from
		// the new heights.
		if (_stageSequence is StageSeqDynamic) {
			StageSeqDynamic seq = (StageSeqDynamic)_stageSequence;
			seq.ClearStackToEnd(ViewPositionToGrid(0f));
			seq.PushNextPart("part_landing1");
			StageObjectManager.main.RemoveAllObjects();
			
			// 地面生成
			_ground.FetchGroundHeight();
			_ground.UpdateAllGroundPartMesh();
		}
	}
	
	//@
	void CompletionDelegate(EZAnimation anim) {
		// Called once for each of the three fades.
		if (_masked) {
			// 半透明
		} else {
			// 消滅
			_warpEffect.gameObject.SetActiveRecursively(false);
		}
	}
	
	//@ Load
	public void LoadStaticSequence(string path) {
		StageSeqStatic seq = new StageSeqStatic();
		seq.Load(path);
		stageSequence = seq;
	}
	
	public void LoadDynamicSequence() {
		stageSequence = new StageSeqDynamic();
	}
	
	// others to convert
	public int ViewPositionToGrid(float viewPosition) {
		// Truncates toward zero; e.g. view 100 at run length 1000 gives 1100 / 16 = 68.75, so grid
		// 68, while view -24 at run length 0 gives -1.5, so -1.
		return (int)((viewPosition + totalRunLength) / 16f);
	}
	
	public float GetHeightByViewPosition(float viewPosition) {
		int cellPosition = ViewPositionToGrid(viewPosition);
		return _stageSequence.GetHeight(cellPosition);
	}
	
	void CheckAndInsertRunLengthComment() {
		// Shows at most one comment per frame, and a scheduled comment takes priority over the
		// repeating common one. Each time the common comment is shown, its threshold moves on by
		// _commonCommentStep.
		if (_commentCount < _commentRunLength.Length && _totalRunGrid >= _commentRunLength[_commentCount]) {
			GameCommentView.main.ChangeComment(_runLengthCommentId[_commentCount]);
			_commentCount++;
		} else if (_totalRunGrid >= _nextCommonCommentLength) {
			GameCommentView.main.ChangeComment(_commonCommentId);
			_nextCommonCommentLength += _commonCommentStep;
		}
	}
	
	void CheckTrialForceGameOver() {
		// When SaveData reports a trial version, the run ends in GameOver once 2990 grids are
		// reached, and the grid count is set to 3000. LateUpdate's setter recomputes the grid from
		// run length, and this check then runs again right after it.
		if (SaveData.main.IsTrialVersion() && _totalRunGrid >= 2990) {
			_totalRunGrid = 3000;
			_result = Result.GameOver;
			_completed = true;
		}
	}
	
	public bool autoScroll {
		set {
			_autoScroll = value;
		}
	
		get {
			return _autoScroll;
		}
	}
	
	public float scrollSpeed {
		get {
			return _scrollSpeed;
		}
		set {
			_scrollSpeed = value;
		}
	}
	
	public float globalScrollSpeed {
		get {
			// Product of the selected speed, the sequence scale and the player's own scale; e.g.
			// 320 * 1.5 * 1 = 480.
			return _scrollSpeed * _scrollSpeedScale * _player.scrollSpeedScale;
		}
	}
	
	public float totalRunLength {
		set {
			// スクロールエリアの制限解除
			_totalRunLength = _limitScrollArea ? Mathf.Clamp(value, _totalRunLengthMin, _totalRunLengthMax) : Mathf.Max(value, _totalRunLengthMin);
			_totalRunGrid = _totalRunLength / 16f;
			_nextRunLength = _totalRunLength;
		}
	
		get {
		return _totalRunLength;
		}
	}
	
	public float totalRunGrid {
		get {
			return _totalRunGrid;
		}
	}
	
	public float gridToGoal {
		get {
			return _gridToGoal;
		}
	}
	
	public float deltaRunLength {
		get {
			return _deltaRunLength;
		}
	}
	
	public float totalRunTime {
		get {
			return _totalRunTime;
		}
	}
	
	public IStageSequence stageSequence {
		set {
			_stageSequence = value;
		}
		get {
			return _stageSequence;
		}
	}
	
	public bool ready {
		get {
			return _ready;
		}
	}
	
	public bool completed {
		get {
			return _completed;
		}
	}
	
	public Result result {
		get {
			return _result;
		}
	}
	
	public GamePlayer player {
		get {
			return _player;
		}
	}
	
	public bool pause {
		set {
			_pause = value;
			// Pausing zeroes the clock scale; unpausing restores the current _timeScale.
			_clockTime.timeScale = value ? 0f : _timeScale;
		}
		get {
			return _pause;
		}
	}
	
	public bool runTimeIsEnabled {
		set {
			_runTimeIsEnabled = value;
		}
		get {
			return _runTimeIsEnabled;
		}
	}
	
	public static float deltaTime {
		get {
			return _clockTime.deltaTime;
		}
	}
	
	public static float timeScale {
		get {
			return _clockTime.timeScale;
		}
	}
	
	public static float time {
		get {
			return _clockTime.time;
		}
	}
	
	public float baseTimeScale {
		get {
			return _baseTimeScale;
		}
		set {
			_baseTimeScale = value;
		}
	}
	
	public bool autoTimeAccel {
		get {
			return _autoTimeAccel;
		}
		set {
			_autoTimeAccel = value;
		}
	}
	
	public int playerInitialPosition {
		get {
			return _playerInitialPosition;
		}
		set {
			_playerInitialPosition = value;
		}
	}
	
	public float nextCommentRunLength {
		get {
			return _nextCommonCommentLength;
		}
	}
	
	//@ Singleton Method
	void Awake () {
		// The first instance wins; later ones only log.
		if (_main == null){
			// statically
			_main = this;
		} else {
			Debug.Log("GameStageManager: The Instance Already Exists.");
		}
	}
	
	public static GameStageManager main {get{
		return _main;
	}}

}
