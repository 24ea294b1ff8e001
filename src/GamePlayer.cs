#define MEMBER_PROTECT
using UnityEngine;
using System.Collections;

/// <summary>
/// 遊戯の描画を担当
/// </summary>
public class GamePlayer : MonoBehaviour {
  // constant

  // 高さに対するイプシロン
  private const float _epsilonHeight = 0.1f;
  // 位置最小
  private const float _positionMin = 10f;
  // 位置最大
  private const float _positionMax = 940f;
  // 位置初期
  private const float _positionInit = 80f;
  // スクロールの加速率
  private const float _scrollAccelRate = 0.2f;
  // Tips: ジャンプ回数最大
  // ジャンプ回数の増加量
  private const int _jumpCountMaxHuman = 2;
  private const int _jumpCountMaxFourze = 3;
  // ダメージ無敵状態時間
  private const int _dmgInvincibleTime = 70;

  // enumerator
    
  // 向き
  public enum SpriteAttitude {
    Normal,
    MoveFront,
    MoveBack,
    JumpUp,
    JumpDown,
  }

  public enum Style {
    Flame,
    Water,
    Hurricane,
    Land,
    Count,
    Max = Count,
    Dragon = Count,
    Ring = Count,
    Ecto = Flame,
  };

  // member:
  // [inspector]
  [SerializeField]
  private GameMainActor _actor;
  [SerializeField]
  private GameObject[] _objRider;
  [SerializeField]
  private PackedSprite _efctDamage;
  [SerializeField]
  private PackedSprite _efctGameOver;
  [SerializeField]
  private PackedSprite _efctJump;
  [SerializeField]
  private PackedSprite _efctDash;
  [SerializeField]
  private PackedSprite _efctTransformStyle;
  [SerializeField]
  private GameObject _objDragon;
  [SerializeField]
  private PackedSprite _sprDragonRider;
  [SerializeField]
  private GameObject[] _objTransformStyle;
  [SerializeField]
  private PackedSprite _efctFlash;
  [SerializeField]
  private PackedSprite _efctSquare;
  [SerializeField]
  private EffSquare[] _efctStyleSquare;
  [SerializeField]
  private PackedSprite _efctSquareBlur;
  // [private]
  readonly private Color _colTransparentFill = new Color(1f, 1f, 1f, 0f);
  readonly private Color _colFill = new Color(1f, 1f, 1f, 1f);
  private PackedSprite _sprite;
  private SpriteAttitude _spriteAttitude;
  private Vector3 _rotation = new Vector3();
  private StateManager _state = new StateManager();
  private WorkerManager _worker = new WorkerManager();
  private bool _ready;
  private bool _fourze;
  private bool _invincible = true;
  private bool _dead;
  private bool _dragonMove;
  private Style _style;
  private Style _nextStyle;
  private int _accel;
  private int _jumpCountMax;
  private int _dragonMoveTimer;
  private int _dmgInvincibleTimer = 0;
  private float _deadTime;
  private float _moveRequestValue;
  private float _scrollSpeedScale = 1f;
  private float _scrollDecelRate;
  // [public, protected]
  public bool isTransformAnim { get; set; }
  private Vector3 _stackPos = Vector3.zero;
  // cache
  private GameStageManager _stageManager;
  
  ///////////////////////////////////////////////////////////////////////////////
  //    START
  private IEnumerator Start() {
    _stageManager = GameStageManager.main;
    _efctDamage.SetAnimCompleteDelegate(AnimHideAtComplete);
    _efctGameOver.SetAnimCompleteDelegate(AnimHideAtComplete);
    // ready
    while (!_stageManager.ready) yield return null;
    _actor.SetEventDelegate(ActorEventDelegate);
    Initialize();
    _ready = true;
    DebugEx.LogMethod();
  }
  
  public void Initialize() {
    Initialize(-48);
  }

  public void Initialize(int initialPosition) {
    // worker
    _worker.Clear();
    if (_efctTransformStyle) {
      _efctTransformStyle.Hide(true);
    }
    _efctSquare.Hide(true);
    _efctSquareBlur.Hide(true);
    // objects
    _objDragon.SetActiveRecursively(false);
    // member
    _actor.Initialize();
    _dead = false;
    _dragonMove = false;
    _moveRequestValue = 0f;
    _dragonMoveTimer = 0;
    _dmgInvincibleTimer = 0;
    _spriteAttitude = SpriteAttitude.Normal;
    _actor.physicalUpdate = true;
    _actor.transform.localRotation = Quaternion.identity;
    // position
    _actor.positionX = initialPosition;
    _actor.positionZ = 0;
    for (int n = 0; n < _objRider.Length; ++n) {
      _objRider[n].transform.localRotation = Quaternion.identity;
    }
    ChangeStyle(Style.Flame);
    _stageManager.RequestNormalSpeed();
    _actor.positionY = _actor.GetCurrentGroundHeight();
#if MEMBER_PROTECT
    // Tips: 状態
    _state.ChangeState(StateMain);
#endif
    // route
    enabled = true;
    // sprite
    _sprite.Hide(false);
    _sprDragonRider.Hide(true);
    DebugEx.LogMethod();
  }

  private void Update() {
    if (!_ready) return;
    if (_stageManager.pause) {
      return;
    }
    // update update.
    _state.Execute();
    _worker.Update();
  }

  private void LateUpdate() {
    if (_state.current == StateMain) {
      _actor.rotation = _rotation;
    }
  }

  private IEnumerator WorkerTransformReady() {
    GameInputRing.main.RequestStockPreviewRing(_style);
    isTransformAnim = true;
    _efctSquare.Hide(false);
    _efctSquareBlur.Hide(false);
    AnimateScale.Do(_efctSquare.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(_scrollAccelRate, _scrollAccelRate, _scrollAccelRate), new Vector3(1f, 1f, 1f), EZAnimation.linear, _scrollAccelRate, 0f);
    while(true) {
      AnimateScale.Do(_efctSquareBlur.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(1f, 1f, 1f), new Vector3(1.5f, 1.5f, 1.5f), EZAnimation.linear, 0.3f, 0f);
      FadeSprite.Do(_efctSquareBlur, EZAnimation.ANIM_MODE.To, new Color(1f, 1f, 1f, 0.5f), _colTransparentFill, EZAnimation.cubicInOut, 0.3f, 0f);
      yield return Worker.WaitForSeconds(0.5f);
    }
  }

  private IEnumerator WorkerTransformEffect() {
    _efctTransformStyle.Color = new Color(1f, 1f, 1f, 1f);
    _efctStyleSquare[(int)_nextStyle].Animate();
    var startTime = GameStageManager.time;
    while (startTime + 0.4f > GameStageManager.time) yield return null;
    _efctTransformStyle.Hide(false);
    _efctTransformStyle.PlayAnim(0);
    AnimateScale.Do(_efctTransformStyle.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(1f, 1f, 1f), new Vector3(2f, 2f, 1f), EZAnimation.linear, 0.3f, 0f);
    FadeSpriteAlpha.Do(_efctTransformStyle, EZAnimation.ANIM_MODE.To, new Color(1f, 1f, 1f, 1f), new Color(1f, 1f, 1f, 0f), EZAnimation.linear, 0.3f, 0f);
    RequestTransform(_nextStyle);
    yield return Worker.WaitForSeconds(0.333f);
    _efctTransformStyle.Hide(true);
    isTransformAnim = false;
  }

  private void TransformEffectStop() {
    _worker.RemoveWorker(1);
    if(_efctTransformStyle){
      _efctTransformStyle.Hide(true);
    }
    _efctSquare.Hide(true);
    _efctSquareBlur.Hide(true);
    GameInputRing.main.RequestStockPreviewRing(_style);
    RequestTransform(_nextStyle);
    isTransformAnim = false;
  }

  private IEnumerator WorkerDragonMove() {
    _efctFlash.Hide(false);
    _efctFlash.PlayAnim(0);
    AnimateScale.Do(_efctFlash.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(1f, 1f, 1f), new Vector3(3f, 3f, 3f), EZAnimation.linear, 0.5f, 0f);
    // 直上ジャンプ
    _actor.jumpCount = 0;
    RequestJump(1200f);
    yield return Worker.WaitForTrue(() => {
      return _actor.speedY <= 0;
    });
    _actor.positionY = 710;
    _sprite.Hide(true);
    _objDragon.SetActiveRecursively(true);
    var spr = _objDragon.GetComponent<PackedSprite>();
    spr.SetColor(_colFill);
    // 騎乗者描画
    _sprDragonRider.Hide(false);
    _sprDragonRider.PlayAnim((int)_style);
    _sprDragonRider.SetColor(_colFill);
    // フェードのマスクをかける
    _stageManager.RequestEnableMaskWithFade(true);
    yield return Worker.WaitForTrue(() => {
      return _actor.positionY <= 400;
    });
    _rotation.z = 0;
    _actor.rotation = _rotation;
    _sprite.DoAnim("Normal");
    _spriteAttitude = SpriteAttitude.Normal;
    _stageManager.RequestSpecialSpeed();
    _actor.jumpCount = 0;
    _actor.physicalUpdate = false;
    AudioManager.main.PlaySe("se_dragon");
    yield return Worker.WaitForSeconds(2.25f);
    FadeSprite.Do(spr, EZAnimation.ANIM_MODE.To, _colFill, _colTransparentFill, EZAnimation.linear, 0.25f, 0f);
    FadeSprite.Do(_sprDragonRider, EZAnimation.ANIM_MODE.To, _colFill, _colTransparentFill, EZAnimation.linear, 0.25f, 0f);
    yield return Worker.WaitForSeconds(0.25f);
    RequestJump();
    _sprite.Hide(false);
    _sprDragonRider.Hide(true);
    _actor.physicalUpdate = true;
    _stageManager.RequestCreateDragonLandingPart();
    _stageManager.RequestEnableMaskWithFade(false);
    // リバルだけ消す
    GameRival.main.RequestDead();
    yield return Worker.WaitForSeconds(0.5f);
    _stageManager.RequestHighSpeed();
    _objDragon.SetActiveRecursively(false);
    RequestInvincible(false);
    _dragonMove = false;
  }

  private void StateMain() {
    // dead
    if (_actor.dead) {
      _state.ChangeState(StateDead);
    } else if (_dragonMove) {
      _state.ChangeState(StateDragonMove);
    } else {
      // Jump
      if (Input.GetKeyDown(KeyCode.Space)) {
        RequestJumpByUser();
      }
      // Move
      if (Input.GetKey(KeyCode.RightArrow)) {
        RequestMoveByUser(60f);
      } else if (Input.GetKey(KeyCode.LeftArrow)) {
        RequestMoveByUser(-60f);
      }
      // スクロール速度変更
      _scrollSpeedScale = 1f;
      if (_scrollDecelRate < 0) {
        _scrollDecelRate = Mathf.Min(_scrollDecelRate + _scrollAccelRate * GameStageManager.deltaTime, 0);
      }
      if (positionX > 480) {
        _scrollSpeedScale = 1f + (positionX - 480f)/480f * _scrollAccelRate + _scrollDecelRate;
      } else {
        _scrollSpeedScale = 1f + _scrollDecelRate;
      }
      // 向きの切り替え
      var spriteAttitude = SpriteAttitude.Normal;
      if (_actor.jumpCount > 0) {
        if (_actor.speedY > 0) {
          spriteAttitude = SpriteAttitude.JumpUp;
        } else if (_actor.speedY < 0) {
          spriteAttitude = SpriteAttitude.JumpDown;
        }
      } else {
        // 地形に合わせてスプライトを挙動を変える
        var posGround = _actor.GetCurrentGroundHeight();
        var posStage = _stageManager.GetHeightByViewPosition(_actor.positionX - 16f);
        const float topLimit = 1f;
        if (posGround > posStage + topLimit) {
          spriteAttitude = SpriteAttitude.JumpUp;
        } else if (posGround < posStage - topLimit) {
          spriteAttitude = SpriteAttitude.JumpDown;
        } else if (_moveRequestValue > 0) {
          spriteAttitude = SpriteAttitude.MoveFront;
        } else if (_moveRequestValue < 0) {
          spriteAttitude = SpriteAttitude.MoveBack;
        }
      }
      if (spriteAttitude != _spriteAttitude) {
        if (spriteAttitude == SpriteAttitude.Normal) {
          _rotation.z = 0;
          _sprite.DoAnim("Normal");
        } else if (spriteAttitude == SpriteAttitude.JumpUp) {
          _rotation.z = 15;
          _sprite.DoAnim("UpFront");
        } else if (spriteAttitude == SpriteAttitude.JumpDown) {
          _rotation.z = -15;
          _sprite.DoAnim("DownBack");
        } else if (spriteAttitude == SpriteAttitude.MoveFront) {
          _rotation.z = 0;
          _sprite.DoAnim("UpFront");
        } else if (spriteAttitude == SpriteAttitude.MoveBack) {
          _rotation.z = 0;
          _sprite.DoAnim("DownBack");
        }
        _spriteAttitude = spriteAttitude;
      }
      _moveRequestValue = 0f;
      // ダメージ無敵タイマー
      if (_dmgInvincibleTimer > 0) {
        _sprite.Hide((_dmgInvincibleTimer % 4) / 2 == 0);
        if(--_dmgInvincibleTimer <= 0) {
          _sprite.Hide(false);
          RequestInvincible(false);
        }
      }
    }
  }

  // member function method:

  private void StateDead() {
    if (_state.sequence == 0) {
      AudioManager.main.PlaySe("se_miss");
      Vector3 v = _actor.transform.localPosition;
      v.z = _efctGameOver.transform.localPosition.z;
      _efctGameOver.transform.localPosition = v;
      _efctGameOver.Hide(false);
      _efctGameOver.PlayAnim(0);
      GameStageInput.main.DisableAll();
      _worker.RemoveWorker(1);
      _deadTime = 0f;
      ++_state.sequence;
      _actor.dead = true;
      _stageManager.autoScroll = false;
      _actor.speedY = 500;
      _actor.positionZ = -10;
    } else if (_state.sequence == 1) {
      _deadTime += Time.deltaTime;
      _sprite.transform.localRotation = Quaternion.Euler(0, 0, _deadTime * 1000);
      _actor.positionX -= Time.deltaTime * 100;
      _actor.positionY += _actor.speedY * Time.deltaTime;
      _actor.speedY += -2000 * Time.deltaTime;
      if (_deadTime >= 1f) {
        _actor.positionZ = 0;
        _sprite.transform.localRotation = Quaternion.Euler(0, 0, 0);
        _dead = true;
        _state.ClearState();
        if (_invincible) {
          this.Initialize();
        }
      }
    }
  }

  // dragon move state.
  private void StateDragonMove() {
    if (!_dragonMove) {
      // end of dragon move.
      _state.ChangeState(StateMain);
    }
  }

  private void ActorEventDelegate(GameMainActor sender, GameMainActor.ActorEventType eventType) {
    if (eventType == GameMainActor.ActorEventType.Damaged) {
      RequestDamage();
    } else if (eventType == GameMainActor.ActorEventType.Dead) {
      RequestDead();
    } else if (eventType == GameMainActor.ActorEventType.Landing) {
      // scrollDecelRate.
      if (_actor.speedY < -300f) {
        AudioManager.main.PlaySe("se_land");
        DebugEx.Log(DebugEx.MsgType.Nothing, "landing speed:{0}", _actor.speedY);
        _scrollDecelRate = Mathf.Max(((_actor.speedY + 300f) / 300f * _scrollAccelRate), -0.3f);
      }
    } else if (eventType == GameMainActor.ActorEventType.Fall) {
      RequestRevertWithDamage();
    }
  }

  /////////////////////////////////////////////////////////////////////////////
  //    シューティングパート関連
  public Style[] GetAvailableStyles() {
    int stockCount = GameInputRing.main.stocks;
    var styles = new Style[stockCount + 1];
    Style[] available = GameInputRing.main.styles;
    styles[0] = _style;
    for (int i = 0; i < stockCount; ++i) {
      styles[i + 1] = available[i];
    }
    return styles;
  }

  public void RequestJumpByUser() {
    if (_dragonMove) return;
    RequestJump(_actor.jumpSpeed);
  }

  public void RequestJump() {
    RequestJump(_actor.jumpSpeed);
  }

  public void RequestJump(float jumpSpeed) {
    RequestJump(jumpSpeed, true);
  }

  public void RequestJump(float jumpSpeed, bool sound) {
    if (enabled) {
      if (this._actor.speedY > jumpSpeed) return;
      if (_actor.jumpCount < _jumpCountMax) {
        SaveData.main.AddExtraData(ExtraDataItem.TotalJumpCount, 1);
        SaveData.main.stageJumpCount++;
        var isHip = _actor.RequestJump(jumpSpeed);
        if (this.jumpCount >= 3) {
          _efctJump.PlayAnim(1);
        } else {
          _efctJump.PlayAnim(0);
        }
        if (isHip) {
          SaveData.main.AddExtraData(ExtraDataItem.TotalHipJumpCount, 1);
        }
        if (sound) {
          if (_actor.jumpCount == 1) {
            GameCommentView.main.SetCategorizedComment(CommentMaster.Category.GameFreeTalk);
            AudioManager.main.PlaySe("se_jump1");
          } else if (_actor.jumpCount == 2) {
            AudioManager.main.PlaySe("se_jump2");
          } else if (_actor.jumpCount == 3) {
            AudioManager.main.PlaySe("se_jump3");
            GameCommentView.main.SetCategorizedComment(CommentMaster.Category.GameJump);
          } else {
            AudioManager.main.PlaySe("se_jump4");
          }
        }
      }
    }
  }

  public void RequestDamage() {
    if (_invincible) {
      // 地面に張り付いて
      float posGround = _actor.GetCurrentGroundHeight();
      if (posGround > _actor.positionY) {
        // 押し出し
        _actor.positionY = posGround;
      }
    } else {
      int style = GameInputRing.main.RequestPopStock();
      if (style != GameInputRing.POP_NULL_RETURN) {
        SaveData.main.stageDamageCount++;
        if (SaveData.main.stagePerfectLength == 0) {
          SaveData.main.stagePerfectLength = (int)_stageManager.totalRunGrid;
        }
        // エフェクト
        Vector3 pos = _actor.transform.localPosition;
        pos.z = _efctDamage.transform.localPosition.z;
        _efctDamage.transform.localPosition = pos;
        _efctDamage.Hide(false);
        _efctDamage.PlayAnim(0);
        // 判定枠再位置
        float posGround = _actor.GetCurrentGroundHeight();
        if (posGround > _actor.positionY) {
          _actor.positionY = posGround;
        }
        RequestInvincibleWithTimer(_dmgInvincibleTime);
        RequestTransformEffect(StyleIntToEnum(style));
        GameCommentView.main.SetCategorizedComment(CommentMaster.Category.GameDamaged);
      } else {
        RequestDead();
      }
    }
  }

  // ダメージがあり、なおかつアクターが死なない時の挙動.
  public void RequestRevertWithDamage() {
    if (_invincible) {
      // インバレ中は便宜上の復活.
      _actor.positionX = 480f;
      _actor.positionY = 400f;
      float posGround = _actor.GetCurrentGroundHeight();
      if (posGround > _actor.positionY) {
        _actor.positionY = posGround;
      }
      _actor.speedY = 0;
      _actor.jumpCount = 0;
    } else {
      int style = GameInputRing.main.RequestPopStock();
      if (style != GameInputRing.POP_NULL_RETURN) {
        _invincible = true;
        _actor.positionX = 480f;
        _actor.positionY = 400f;
        float posGround = _actor.GetCurrentGroundHeight();
        if (posGround > _actor.positionY) {
          _actor.positionY = posGround;
        }
        RequestInvincibleWithTimer(_dmgInvincibleTime);
        RequestTransformEffect(StyleIntToEnum(style));
        _actor.speedY = 0;
        _actor.jumpCount = 0;
      } else {
        RequestDead();
      }
    }
  }

  public void RequestDead() {
    if (!_invincible) {
      SaveData.main.stageGameOverCount++;
      _actor.dead = true;
    }
  }

  public void RequestMove(float moveValue) {
    _moveRequestValue += moveValue;
    if (moveValue > 0) {
      _efctDash.DoAnim(0);
    }
    _actor.RequestMove(moveValue);
  }

  public void RequestMoveByUser(float moveValue) {
    if (_dragonMove) return;
    int accel = moveValue > 0 ? 1 : moveValue < 0 ? -1 : 0;
    if (accel != _accel && moveValue > 0 && _actor.jumpCount == 0) {
      _efctDash.DoAnim(0);
      AudioManager.main.PlaySe("se_accel");
    }
    _accel = accel;
    if (moveValue != 0f) {
      _moveRequestValue += moveValue;
      _actor.RequestMove(moveValue);
    }
  }

  public void RequestTransform(Style style) {
    RequestChangeStyle(style);
  }

  public void RequestChangeStyle(Style style) {
    ChangeStyle(style);
  }

  public void RequestTransformEffect(Style style) {
    GameCommentView.main.SetCategorizedComment(CommentMaster.Category.GameTransform);
    _nextStyle = style;
    for (int i =0; i < (int)Style.Count; ++i) {
      _objTransformStyle[i].active = (int)_nextStyle == i;
    }
    _efctTransformStyle = _objTransformStyle[(int)_nextStyle].GetComponent<PackedSprite>();
    // ready effect.
    _worker.AddWorker(WorkerTransformReady(), 1);
    // call.
    GameCtrlBelt.main.RequestTransformFromRider(_nextStyle, CallSquareDelegate);
  }

  private void CallSquareDelegate(Style next) {
    _efctSquare.Hide(true);
    _efctSquareBlur.Hide(true);
    _worker.RemoveWorker(1);
    _worker.AddWorker(WorkerTransformEffect(), 1);
    GameCtrlBelt.main.RequestShout(next);
    GameCtrlBelt.main.RequestStyleLabelChange(next);
  }

  public void RequestDragonMove(int distance) {
    RequestInvincible(true);
    _dragonMove = true;
    _worker.AddWorker(WorkerDragonMove(), 2);
    TransformEffectStop();
    GameCtrlBelt.main.RequestSummonDragon(null);
    AudioManager.main.PlaySe("se_ring");
  }

  public void RequestInvincible(bool invincible) {
    if (invincible && _dmgInvincibleTimer > 0) {
      _dmgInvincibleTimer = 0;
      _sprite.Hide(false);
    }
    _invincible = invincible;
  }

  public void RequestInvincibleWithTimer(int timer) {
    RequestInvincible(true);
    _dmgInvincibleTimer = timer;
  }

  /////////////////////////////////////////////////////////////////////////////
  //    Common Method

  private void ChangeStyle(Style style) {
    // template.
    _style = style;
    DebugEx.Log(DebugEx.MsgType.IndentSpaceOne, "{0}", "Style change to " + style);
    for (int i = 0; i < (int)Style.Count; ++i) {
      _objRider[i].active = (int)_style == i;
    }
    _sprite = _objRider[(int)_style].GetComponent<PackedSprite>();
    _sprite.Hide(false);
    _jumpCountMax = 3;
  }

  private void AnimHideAtComplete(SpriteBase sprite) {
    sprite.Hide(true);
  }

  /////////////////////////////////////////////////////////////////////////////
  //    common function & property
  public static Style StyleIntToEnum(int style) {
    switch (style) {
    case 0:
      return Style.Flame;
    case 1:
      return Style.Water;
    case 2:
      return Style.Hurricane;
    case 3:
      return Style.Land;
      }
    // 赤色を通常装備とするため、無しは赤色を表示する
    return Style.Flame;
  }

  public int jumpCountMax {
    get {
      return this._jumpCountMax;
    }
    set {
      _jumpCountMax = value;
    }
  }


  public float positionX {
    get
    {
      return this._actor.positionX;
    }
    set
    {
      _actor.positionX = value;
    }
  }

  public float positionY {
    get
    {
      return this._actor.positionY;
    }
    set
    {
      _actor.positionY = value;
    }
  }
  
  public float positionMin {
    get
    {
      return this._actor.positionMin;
    }
    set
    {
      _actor.positionMin = value;
    }
  }
  
  public float positionMax {
    get
    {
      return this._actor.positionMax;
    }
    set
    {
      _actor.positionMax = value;
    }
  }
  
  public float jumpCount {
    get
    {
      return this._actor.jumpCount;
    }
  }
  
  public float speedY {
    get {
      return this._actor.speedY;
    }
    set {
      _actor.speedY = value;
    }
  }

  public float scrollSpeedScale {
    get {
      return _scrollSpeedScale;
    }
    set {
      _scrollSpeedScale = value;
    }
  }
  
  public bool invincible {
    get {
      return this._invincible;
    }
    set {
      _invincible = value;
      _actor.invincible = value;
    }
  }

  // シューティング中か？
  public bool dragonMove {
    get
    {
      return this._dragonMove;
    }
  }
  
  // 変身スタイル
  public Style style {
    get
    {
      return this._style;
    }
  }

  public Style nextStyle {
    get {
      return _nextStyle;
    }
  }
  
  // 死んだか
  public bool dead {
    get
    {
      return this._dead;
    }
  }

  /////////////////////////////////////////////////////////////////////////////
  //    singleton
  private static GamePlayer _main = null;
  private void Awake() {
    if (_main == null) {
      _main = this;
    }
  }

  public static GamePlayer main {
    get {
      return _main;
    }
  }
}
