/*
 * Holds at most one ring style in a stock, draws it on a tappable ring and hands it to the game
 * player when the ring is tapped or Return is pressed. A worker coroutine, advanced once per frame
 * from Update, polls the key, counts down a timer that empties the stock, and spawns glitter while
 * the ring sprite flies in. Using a ring pops the stock, sets _isReceivablePrev and asks the
 * player for a transform effect. A later call to RequestStockPreviewRing, accepted only while that
 * flag is set, pushes a style back and animates the sprite from the player to the ring.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ゲーム用タップリングUI
/// </summary>
public class GameInputRing : MonoBehaviour
{
	/// <summary>
	/// Capacity of the stock; with 1, the shift loops in RequestPushStock and RequestPopStock run
	/// zero times and only slot 0 is used.
	/// </summary>
	const int STOCK_MAX = 1;
	
	public PackedSprite[] sprStocks;
	/// <summary>
	/// Frames a pushed ring stays in stock before WorkerMain clears it; copied into _timer on every
	/// push.
	/// </summary>
	[SerializeField]
	int _animationFrames;

	UIButton _button;

	/// <summary>
	/// Set when a ring is used and cleared when RequestStockPreviewRing accepts the returned style,
	/// so only one style is taken back per use.
	/// </summary>
	bool _isReceivablePrev;
	public bool isReceivablePrev { get { return _isReceivablePrev; } }

	int _stocks;
	int _timer;
	int _glitterWait;
	
	Vector3 _position = new Vector3(0f,0f,0f);

	public int stocks { get { return _stocks; } }

	GamePlayer.Style[] _styles = new GamePlayer.Style[STOCK_MAX];
	public GamePlayer.Style[] styles { get { return _styles; } }

	WorkerManager _worker = new WorkerManager();

	/// <summary>
	/// True from the start of the fly-in tweens until CompletionDelegate runs; taps and the Return
	/// key are ignored meanwhile.
	/// </summary>
	bool _isMoveAnimation;
	
	static GameInputRing _main = null;
	/// <summary>
	/// The first instance to wake becomes main; later instances leave it unchanged.
	/// </summary>
	void Awake()
	{
		if (_main == null) {
			_main = this;
		}
	}
	public static GameInputRing main
	{
		get {
			return _main;
		}
	}

	// Use this for initialization
	void Start ()
	{
		_position = gameObject.transform.localPosition;
		_button = GetComponent<UIButton>();
		_button.SetValueChangedDelegate(BtnPushedDelegate);
		_worker.SetWorker(WorkerMain());
	}
	
	// Update is called once per frame
	void Update ()
	{
		_worker.Update();
	}

	/// <summary>
	/// _styles keep their old values, but every slot is hidden because _stocks is 0.
	/// </summary>
	public void Initialize()
	{
		_timer = 0;
		_stocks = 0;
		_isReceivablePrev = false;
		updateViewState();
	}

	void BtnPushedDelegate(IUIObject uiobj)
	{
		if (_isMoveAnimation) { return; }
		RequestUseRing();
	}

	IEnumerator WorkerMain()
	{
		while (true) {
			if (Input.GetKey(KeyCode.Return) && !_isMoveAnimation) {
				RequestUseRing();
			}
			
			// リング回収ウェイトカウンタ
			if (_timer > 0) {
				// Counts down once per frame; for example with _animationFrames 60 a stocked ring
				// is dropped 60 frames after its push unless used first.
				if ((_timer -= 1) <= 0) {
					// カウンタが0になったらスタックを＆状態を初期に
					_timer = 0;
					_stocks = 0;
					updateViewState();
				}
			}

			// リング移動中
			if (_isMoveAnimation) 
			{
				// リングきらきらー
				if ((_glitterWait += 1) % 4 == 0) {
					// Glitter spawns every fourth frame, and the counter is reset so it stays
					// small.
					_glitterWait = 0;
					EffGlitter ef = EffectManager.GetGlitter();
					float x = sprStocks[0].transform.localPosition.x+_position.x;
					float y = sprStocks[0].transform.localPosition.y+_position.y;
					ef.Animate(x, y, 64f, false);
				}
			}
			yield return null;
		}
	}

	public void RequestUseRing()
	{
		// Ring use is refused during dragon movement or a transform animation, leaving the stock
		// untouched.
		if (GamePlayer.main.dragonMove) { return; }
		if (GamePlayer.main.isTransformAnim) { return; }
		// ストックから先頭のデータを取得
		int style = RequestPopStock();
		if (style == GameInputRing.POP_NULL_RETURN) { return; }
		
		// リングを送る＝状態がStockPreviewになる
		_isReceivablePrev = true;
		if (GamePlayer.main != null) GamePlayer.main.RequestTransformEffect(GamePlayer.StyleIntToEnum(style));

		InsertTutorialComment(style);
		
		_isMoveAnimation = false;
		updateViewState();
	}

	public void RequestStockPreviewRing(GamePlayer.Style style)
	{
		// Styles arriving without a preceding ring use are ignored.
		if (!_isReceivablePrev) { return; }
		// 受け取った情報をストックに貯める
		RequestPushStock(style);
		_isReceivablePrev = false;
		Vector3 start = new Vector3(GamePlayer.main.positionX - _position.x, GamePlayer.main.positionY  - _position.y, -10f);
		// The 0.5 s move ends in CompletionDelegate, which lifts the _isMoveAnimation lock; the
		// scale tween also takes 0.5 s and the alpha fade 0.2 s.
		AnimatePosition.Do(sprStocks[0].gameObject, EZAnimation.ANIM_MODE.By, start, new Vector3(10,-8,-0.1f),
			EZAnimation.linear, 0.5f, 0f,
			null, CompletionDelegate);
		                   
		AnimateScale.Do(sprStocks[0].gameObject, EZAnimation.ANIM_MODE.By, new Vector3(0.3f,0.3f,0.3f), new Vector3(1,1,1), EZAnimation.linear, 0.5f, 0f, null, null);
		FadeSpriteAlpha.Do(sprStocks[0], EZAnimation.ANIM_MODE.By, new Color(1,1,1,0), new Color(1,1,1,1), EZAnimation.linear, 0.20f, 0f, null, null);
		_isMoveAnimation = true;
	}
	
	public void RequestPushStock(GamePlayer.Style style)
	{
		// The count saturates at STOCK_MAX, so a push into a full stock overwrites slot 0 instead
		// of growing.
		_stocks = Mathf.Min(_stocks + 1, STOCK_MAX);
		
		for (int i=0; (i+1)<STOCK_MAX; ++i) {
			_styles[i+1] = _styles[i];
		}
	
		//スタイルをセット
		_styles[0] = style;
		_timer = _animationFrames;
		updateViewState();
	}

	//ランダムにリングを出す
	public void RequestPushRandomStock(bool different)
	{
		GamePlayer.Style style = GamePlayer.Style.Flame;
		// The pool holds every style index, one fewer when the current style is excluded; for
		// example with four styles, different set and current style 2, candidates are 0, 1 and 3.
		int[] candidates = new int[(int)GamePlayer.Style.Max - (different ? 1 : 0)];
		int count = 0;
		for (int i=0; i<(int)GamePlayer.Style.Max; ++i) {
			// differentフラグ指定があり、差し替え後のスタイルが同じなら抜かす
			if (different && (int)GamePlayer.main.style == i) { continue; }
			candidates[count++] = i;
		}
		style = GamePlayer.StyleIntToEnum(candidates[Random.Range(0, candidates.Length)]);

		RequestPushStock(style);
	}
	
	public int RequestPopStock()
	{
		if (_stocks <= 0) { return GameInputRing.POP_NULL_RETURN; }
		
		// Reads the newest slot, _stocks-1, which is slot 0 while STOCK_MAX is 1.
		int style = (int)_styles[_stocks-1];
		
		// 取得と同時にスタック内を詰める。
		for (int i=STOCK_MAX-1; i>0; --i) {
			_styles[i-1] = _styles[i];
		}
		_stocks = Mathf.Max(_stocks - 1, 0);
		
		updateViewState();

		return style;
	}

	void CompletionDelegate(EZAnimation anim)
	{
		_isMoveAnimation = false;
	}

	/// <summary>
	/// Hides each slot at or beyond _stocks but still sets its animation from the stored style, so
	/// the cell already matches when the slot is shown.
	/// </summary>
	void updateViewState()
	{
		for (int i=0; i<STOCK_MAX; ++i) {
			//非表示
			sprStocks[i].Hide(i >= _stocks);
			//普通のアニメーション
			sprStocks[i].PlayAnim((int)_styles[i]);
		}
	}

	void Hide()
	{
		gameObject.SetActiveRecursively( false );
	}
	void Show()
	{
		gameObject.SetActiveRecursively( true );
	}
	/// <summary>
	/// Sentinel returned by RequestPopStock when the stock is empty.
	/// </summary>
	public const int POP_NULL_RETURN = -1;
	
	/// <summary>
	/// Shows at most one comment per use: the stock tutorial first, then the per-style tutorial,
	/// otherwise a 70% chance of a style explanation on Normal difficulty. Flags and categories are
	/// found by adding the style index to the Flame entries, so those enums must list styles in
	/// GamePlayer.Style order.
	/// </summary>
	void InsertTutorialComment(int style)
	{
		SaveData save = SaveData.main;
		
		// スタート地点での最初のリングを取った場合
		if (!save.CheckAndFlagTutorialPassed((int)TutorialPassedFlag.Stock)) {
			GameCommentView.main.SetCategorizedComment(CommentMaster.Category.TutoStock);
			return;
		}
		
		// スイッチが未押下の場合
		if (!save.CheckAndFlagTutorialPassed((int)TutorialPassedFlag.Flame + style)) {
			GameCommentView.main.SetCategorizedComment(CommentMaster.Category.TutoFlame + style);
			return ;
		}
		
		//それ以外はランダム誘導
		if (save.stageDifficulty == StageDifficulty.Normal && Random.Range(0,100) < 70) {
			GameCommentView.main.SetCategorizedComment(CommentMaster.Category.ExplainFlame + style);
			return ;
		}
		
	}
}
