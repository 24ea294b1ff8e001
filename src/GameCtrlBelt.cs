/*
 * Plays the on-screen transformation belt: sprite animations, sound effects and floating shout
 * text, run as timed coroutine sequences on two WorkerManager queues. The public Request methods
 * reset the belt through Initialize, store a target style and callback, and queue a sequence on
 * _worker. Update advances both queues every frame unless the stage manager reports a pause, then
 * pulses the style effect's alpha. The human path runs WorkerDriverOn, which queues
 * WorkerTransformReady; the rider path starts at WorkerTransformReady; the dragon path runs
 * WorkerDragonReady. Each of these ends by invoking its stored callback, while shout sequences run
 * on _shoutWorker alongside them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameCtrlBelt : MonoBehaviour {

  /// <summary>
  /// Values double as _sprBelt animation indices (Left = 0, Right = 1), which ChangeBeltDirection
  /// compares with CurAnimIndex.
  /// </summary>
  enum BeltDirection {
    Left,
    Right,
  }

  /// <summary>
  /// Invoked with no arguments at the end of WorkerDragonReady.
  /// </summary>
  public delegate void DragonSummonDelegate();
  /// <summary>
  /// Invoked with _nextStyle at the end of WorkerTransformReady, after the belt has shrunk back.
  /// </summary>
  public delegate void SquareCallDelegate(GamePlayer.Style next);

  [SerializeField] bool _isFromHuman;
  [SerializeField] PackedSprite _sprBelt;
  [SerializeField] PackedSprite _sprDriverOn;
  [SerializeField] PackedSprite _sprRing1;
  [SerializeField] PackedSprite _sprRing2;
  [SerializeField] PackedSprite _sprBrightEff1;
  [SerializeField] PackedSprite _sprBrightEff2;
  [SerializeField] PackedSprite _sprBrightEff3;
  /// <summary>
  /// Its alpha is pulsed every frame by StyleEffectUpdate, and it moves with the belt in ToLarge
  /// and ToSmall.
  /// </summary>
  [SerializeField] PackedSprite _sprStyleEff;
  [SerializeField] PackedSprite _sprStyleName;
  /// <summary>
  /// Anchor for every shout text; the shout sequences offset from it in steps of 24 units.
  /// </summary>
  [SerializeField] float _baseX = 512f;
  [SerializeField] float _baseY = 80f;
  /// <summary>
  /// Every entry is activated or deactivated by Hide.
  /// </summary>
  [SerializeField] PackedSprite[] _spriteList;
  /// <summary>
  /// Indexed by (int)_nextStyle in WorkerTransformReady, so it needs an entry for every style
  /// passed to a transform request.
  /// </summary>
  [SerializeField] string[] _styleSeList;

  /// <summary>
  /// Runs the belt sequences; WorkerDriverOn appends WorkerTransformReady to this same queue when
  /// it ends.
  /// </summary>
  WorkerManager _worker = new WorkerManager();
  /// <summary>
  /// A separate queue, so shout text advances in parallel with whatever belt sequence is running.
  /// </summary>
  WorkerManager _shoutWorker = new WorkerManager();

  /// <summary>
  /// Each small/default pair gives the endpoints ToLarge and ToSmall animate between; Initialize
  /// snaps the belt straight to the small pair.
  /// </summary>
  readonly Vector3 _smallPosition = new Vector3(0, -20, 0);
  readonly Vector3 _defaultPosition = new Vector3(0, 0, 0);
  readonly Vector3 _smallScale = new Vector3(0.25f, 0.25f, 1f);
  readonly Vector3 _defaultScale = new Vector3(1f, 1f, 1f);

  /// <summary>
  /// Opaque and fully transparent white, used as the endpoints of the fades.
  /// </summary>
  readonly Color _colFill = new Color(1f, 1f, 1f, 1f);
  readonly Color _colTransparent = new Color(1f, 1f, 1f, 0f);

  // 演出用
  float _colorDirection = 1f;
  /// <summary>
  /// Set by the two transform requests; WorkerTransformReady reads it for animation indices, the
  /// sound entry and the callback argument.
  /// </summary>
  GamePlayer.Style _nextStyle;
  SquareCallDelegate _delegate;
  DragonSummonDelegate _dragonDel;

  /// <summary>
  /// Filled by Awake and read through the static main property.
  /// </summary>
  static GameCtrlBelt _main = null;

  // =========================================================================
  // function
  // =========================================================================

  void Start() {
    // Makes the belt start small, with the driver, ring and flash sprites hidden.
    Initialize();
  }

  /// <summary>
  /// Every request for a transform or summon calls this first. The style name and style effect
  /// sprites keep their visibility.
  /// </summary>
  public void Initialize() {
		_sprBelt.transform.localScale = _smallScale;
		_sprBelt.transform.localPosition = _smallPosition;
		_sprStyleEff.transform.localPosition = _smallPosition;
    _sprBelt.Hide(false);
    _sprDriverOn.Hide(true);
    _sprRing1.Hide(true);
    _sprRing2.Hide(true);
    _sprBrightEff1.Hide(true);
    _sprBrightEff2.Hide(true);
    _sprBrightEff3.Hide(true);

    // Emptying both queues here means each such request starts from empty queues, with no earlier
    // sequence left queued.
    _worker.Clear();
    _shoutWorker.Clear();
  }

  void Update() {

    // While the stage manager exists and is paused, both sequences and the alpha pulse freeze
    // where they are; with no stage manager, everything keeps running.
    if (GameStageManager.main != null) {
      if (GameStageManager.main.pause == true) {
        return;
      }
    }

    _worker.Update();
    _shoutWorker.Update();

    StyleEffectUpdate();
  }

  /// <summary>
  /// Steps alpha by 0.5 per second in _colorDirection. When a step would leave the 0.4 to 0.8 band,
  /// the direction flips and that frame keeps the old alpha. For example, 0.795 + 0.0083 at 60 fps
  /// would reach 0.803, so alpha stays 0.795 and starts falling. One full swing takes about 1.6 s.
  /// </summary>
  void StyleEffectUpdate() {
    Color col = _sprStyleEff.Color;
    float alpha = col.a;
    alpha += 0.5f * Time.deltaTime * _colorDirection;
    if (alpha < 0.4f || 0.8f < alpha) {
      _colorDirection *= -1f;
    }
    else {
      col.a = alpha;
    }
    _sprStyleEff.SetColor(col);
  }

  // =========================================================================
  // worker
  // =========================================================================

  // モードチェンジド通知
  IEnumerator WorkerDriverOn() {

    // 0.4f * 0.25f is 0.1 s. The driver sprite slides from (-32, 32) to the origin, shrinks from 1
    // to 0.5 and fades in, all in that time.
    _sprDriverOn.Hide(false);
    AnimatePosition.Do(_sprDriverOn.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(-32, 32, -1), new Vector3(0, 0, -1),
		  new EZAnimation.Interpolator(EZAnimation.linear), 0.4f * 0.25f, 0f, null, null);
    AnimateScale.Do(_sprDriverOn.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(1, 1, 1), new Vector3(0.5f, 0.5f, 0.5f),
      new EZAnimation.Interpolator(EZAnimation.linear), 0.4f * 0.25f, 0f, null, null);
    FadeSprite.Do(_sprDriverOn, EZAnimation.ANIM_MODE.To, _colTransparent, _colFill,
      new EZAnimation.Interpolator(EZAnimation.linear), 0.4f * 0.25f, 0f, null, null);
    yield return Worker.WaitForSeconds(0.4f * 0.25f);
    // Two flashes: the first grows to full size in 0.1 s, then fades over 0.3 s after a 0.1 s
    // delay. The second grows to 1.5 in 0.35 s and fades over 0.55 s. Only 0.3 s passes before the
    // driver leaves, so the second flash is still running then.
    _sprBrightEff1.Hide(false);
    AnimateScale.Do(_sprBrightEff1.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0f, 0f, 0f), new Vector3(1, 1, 1),
      new EZAnimation.Interpolator(EZAnimation.linear), 0.1f, 0f, null, null);
    FadeSprite.Do(_sprBrightEff1, EZAnimation.ANIM_MODE.To, _colFill, _colTransparent,
      new EZAnimation.Interpolator(EZAnimation.linear), 0.3f, 0.1f, null, null);
    _sprBrightEff2.Hide(false);
    AnimateScale.Do(_sprBrightEff2.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0f, 0f, 0f), new Vector3(1.5f, 1.5f, 1.5f),
      new EZAnimation.Interpolator(EZAnimation.linear), 0.35f, 0f, null, null);
    FadeSprite.Do(_sprBrightEff2, EZAnimation.ANIM_MODE.To, _colFill, _colTransparent,
      new EZAnimation.Interpolator(EZAnimation.linear), 0.55f, 0.1f, null, null);
    yield return Worker.WaitForSeconds(0.3f);

    // The exit mirrors the entry in 0.1 s: a slide to (-32, -32), a scale back to 1 and a fade
    // out.
    AnimatePosition.Do(_sprDriverOn.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0, 0, -1), new Vector3(-32, -32, -1),
		  new EZAnimation.Interpolator(EZAnimation.linear), 0.1f, 0f, null, null);
    AnimateScale.Do(_sprDriverOn.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0.5f, 0.5f, 0.5f), new Vector3(1, 1, 1),
      new EZAnimation.Interpolator(EZAnimation.linear), 0.1f, 0f, null, null);
    FadeSprite.Do(_sprDriverOn, EZAnimation.ANIM_MODE.To, _colFill, _colTransparent,
      new EZAnimation.Interpolator(EZAnimation.linear), 0.1f, 0f, null, null);

    yield return Worker.WaitForSeconds(0.1f);
    // Chains the human path into the shared transform sequence once the driver animation has
    // finished.
    _worker.AddWorker(WorkerTransformReady());
  }

  // 変身ベルト展開
  IEnumerator WorkerTransformReady() {
    // The label stays hidden until RequestStyleLabelChange shows it again.
    _sprStyleName.Hide(true);
    _sprBelt.Hide(false);
    ToLarge();

    // These two waits give 0.15 s in all, longer than the 0.1 s grow started by ToLarge.
    yield return Worker.WaitForSeconds(0.1f);
    yield return Worker.WaitForSeconds(0.05f);

    // 方向チェンジ
    if (ChangeBeltDirection(BeltDirection.Left)) {
      yield return Worker.WaitForSeconds(0.15f);
    }
    ChangeBeltDirection(BeltDirection.Right);

    _sprStyleEff.PlayAnim(0, (int)_nextStyle);

    // 派手エフェクト
    _sprBrightEff3.Hide(false);
    // Six burst animations are queued on the same sprite, with delays of 0, 0.25, ..., 1.25 s.
    for(int i = 0; i < 6; ++i) {
      Vector3 rot = new Vector3(0f, 0f, Random.Range(0f, 360f) * i);
      _sprBrightEff3.transform.localRotation = Quaternion.Euler(rot);
      AnimateScale.Do(_sprBrightEff3.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0f, 0f, 0f), new Vector3(1, 1, 1),
        new EZAnimation.Interpolator(EZAnimation.linear), 0.2f, 0.25f * i, null, null);
      FadeSprite.Do(_sprBrightEff3, EZAnimation.ANIM_MODE.To, _colFill, _colTransparent,
        new EZAnimation.Interpolator(EZAnimation.linear), 0.2f, 0.25f * i, null, null);
    }
    yield return Worker.WaitForSeconds(0.1f);

    _sprRing1.Hide(false);
    // The ring plays the animation indexed by the style and slides in from (32, 32), shrinking to
    // 0.5 as it fades in over 0.2 s.
    _sprRing1.PlayAnim((int)_nextStyle);
    AnimatePosition.Do(_sprRing1.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(32, 32, -1), new Vector3(0, 0, -1),
		  new EZAnimation.Interpolator(EZAnimation.linear), 0.2f, 0f, null, null);
    AnimateScale.Do(_sprRing1.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(1, 1, 1), new Vector3(0.5f, 0.5f, 0.5f),
      new EZAnimation.Interpolator(EZAnimation.linear), 0.2f, 0f, null, null);
    FadeSprite.Do(_sprRing1, EZAnimation.ANIM_MODE.To, _colTransparent, _colFill,
      new EZAnimation.Interpolator(EZAnimation.linear), 0.2f, 0f, null, null);
    yield return Worker.WaitForSeconds(0.2f);
    yield return Worker.WaitForSeconds(0.1f);
    _sprRing2.Hide(false);
    _sprRing2.PlayAnim((int)_nextStyle);
    // The loop makes a single pass with i = 0, so the ring2 pulse from 0.5 to 0.65 scale, fading
    // from alpha 0.8 to 0, starts with no delay.
    for(int i = 0; i < 1; ++i) {
      AnimateScale.Do(_sprRing2.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0.5f, 0.5f, 0.5f), new Vector3(0.65f, 0.65f, 0.65f),
        new EZAnimation.Interpolator(EZAnimation.linear), 0.1f, 0.15f * i, null, null);
      FadeSprite.Do(_sprRing2, EZAnimation.ANIM_MODE.To, new Color(1f, 1f, 1f, 0.8f), new Color(1f, 1f, 1f, 0f),
        new EZAnimation.Interpolator(EZAnimation.linear), 0.1f, 0.15f * i, null, null);
    }
    yield return Worker.WaitForSeconds(0.2f);

    // Wind-down: the burst is hidden, ring1 grows back to 1 while fading out, and the belt shrinks
    // over 0.1 s.
    _sprBrightEff3.Hide(true);
    AnimateScale.Do(_sprRing1.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0.5f, 0.5f, 0.5f), new Vector3(1, 1, 1),
      new EZAnimation.Interpolator(EZAnimation.linear), 0.2f, 0f, null, null);
    FadeSprite.Do(_sprRing1, EZAnimation.ANIM_MODE.To, _colFill, _colTransparent,
      new EZAnimation.Interpolator(EZAnimation.linear), 0.2f, 0f, null, null);
    ToSmall();

    AudioManager.main.PlaySe(_styleSeList[(int)_nextStyle]);

    yield return Worker.WaitForSeconds(0.2f);

    // The callback fires only after the final 0.2 s wait, when the shrink animation has finished.
    if (_delegate != null) {
      _delegate(_nextStyle);
    }
  }

  // ドラゴンガジェット用の演出
  IEnumerator WorkerDragonReady() {

    // Mirrors WorkerTransformReady with the directions swapped, so the belt ends facing Left. It
    // uses the Dragon animation index instead of _nextStyle and plays no style effect or style
    // sound.
    _sprBelt.Hide(false);
    ToLarge();

    yield return Worker.WaitForSeconds(0.1f);
    yield return Worker.WaitForSeconds(0.05f);

    // 方向チェンジ
    if (ChangeBeltDirection(BeltDirection.Right)) {
      yield return Worker.WaitForSeconds(0.15f);
    }
    ChangeBeltDirection(BeltDirection.Left);

    // 派手エフェクト
    _sprBrightEff3.Hide(false);
    for(int i = 0; i < 6; ++i) {
      Vector3 rot = new Vector3(0f, 0f, Random.Range(0f, 360f) * i);
      _sprBrightEff3.transform.localRotation = Quaternion.Euler(rot);
      AnimateScale.Do(_sprBrightEff3.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0f, 0f, 0f), new Vector3(1, 1, 1),
        new EZAnimation.Interpolator(EZAnimation.linear), 0.2f, 0.25f * i, null, null);
      FadeSprite.Do(_sprBrightEff3, EZAnimation.ANIM_MODE.To, _colFill, _colTransparent,
        new EZAnimation.Interpolator(EZAnimation.linear), 0.2f, 0.25f * i, null, null);
    }
    yield return Worker.WaitForSeconds(0.1f);

    _sprRing1.Hide(false);
    _sprRing1.PlayAnim((int)GamePlayer.Style.Dragon);
    // Ring1 slides in from (-32, 32), the opposite corner from the transform sequence.
    AnimatePosition.Do(_sprRing1.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(-32, 32, -1), new Vector3(0, 0, -1),
		  new EZAnimation.Interpolator(EZAnimation.linear), 0.2f, 0f, null, null);
    AnimateScale.Do(_sprRing1.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(1, 1, 1), new Vector3(0.5f, 0.5f, 0.5f),
      new EZAnimation.Interpolator(EZAnimation.linear), 0.2f, 0f, null, null);
    FadeSprite.Do(_sprRing1, EZAnimation.ANIM_MODE.To, _colTransparent, _colFill,
      new EZAnimation.Interpolator(EZAnimation.linear), 0.2f, 0f, null, null);
    yield return Worker.WaitForSeconds(0.2f);

    yield return Worker.WaitForSeconds(0.1f);
    _sprRing2.Hide(false);
    _sprRing2.PlayAnim((int)GamePlayer.Style.Dragon);
    for(int i = 0; i < 1; ++i) {
      AnimateScale.Do(_sprRing2.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0.5f, 0.5f, 0.5f), new Vector3(0.65f, 0.65f, 0.65f),
        new EZAnimation.Interpolator(EZAnimation.linear), 0.1f, 0.15f * i, null, null);
      FadeSprite.Do(_sprRing2, EZAnimation.ANIM_MODE.To, new Color(1f, 1f, 1f, 0.8f), new Color(1f, 1f, 1f, 0f),
        new EZAnimation.Interpolator(EZAnimation.linear), 0.1f, 0.15f * i, null, null);
    }
    yield return Worker.WaitForSeconds(0.2f);

    _sprBrightEff3.Hide(true);
    AnimateScale.Do(_sprRing1.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0.5f, 0.5f, 0.5f), new Vector3(1, 1, 1),
      new EZAnimation.Interpolator(EZAnimation.linear), 0.2f, 0f, null, null);
    FadeSprite.Do(_sprRing1, EZAnimation.ANIM_MODE.To, _colFill, _colTransparent,
      new EZAnimation.Interpolator(EZAnimation.linear), 0.2f, 0f, null, null);
    ToSmall();

    yield return Worker.WaitForSeconds(0.2f);

    if (_dragonDel != null) {
      _dragonDel();
    }
  }

  /// <summary>
  /// Returns true only when the belt actually changed direction, so callers know whether a switch
  /// sound played and whether to wait.
  /// </summary>
  bool ChangeBeltDirection(BeltDirection dir) {
    if (_sprBelt.CurAnimIndex == (int)dir) {
      return false;
    }
    _sprBelt.PlayAnim((int)dir);
    AudioManager.main.PlaySe("se_switch");
    return true;
  }

  /// <summary>
  /// Three texts stacked 24 units apart going up, 0.2 s apart, growing from scale 1 to 2. Each
  /// later one has z lowered by 0.1. The first Initialize argument (0 to 3) follows the order of
  /// the cases in RequestShout.
  /// </summary>
  IEnumerator WorkerShoutFlame() {

    Debug.Log("ヒー！ヒー！ヒーヒーヒー！！");

    Vector3 pos = new Vector3(_baseX, _baseY, -10f);
    EffText eff = EffectManager.GetText();
    eff.Initialize(0, pos, 1f); 

    yield return Worker.WaitForSeconds(0.2f);
    pos = new Vector3(_baseX, _baseY + 24, -10.1f);
    eff = EffectManager.GetText();
    eff.Initialize(0, pos, 1.5f);

    yield return Worker.WaitForSeconds(0.2f);
    pos = new Vector3(_baseX, _baseY + 48, -10.2f);
    eff = EffectManager.GetText();
    eff.Initialize(0, pos, 2f);
  }

  /// <summary>
  /// Two texts at -24 and +24 around the anchor, 0.2 s apart, using the six-argument Initialize.
  /// </summary>
  IEnumerator WorkerShoutWater() {

    Debug.Log("スィー…スィー…スィースィー…！！");

    Vector3 pos = new Vector3(_baseX, _baseY + -24, -10f);
    EffText eff = EffectManager.GetText();
    eff.Initialize(1, pos, 1f, 50f, 0.2f, 0.4f);

    yield return Worker.WaitForSeconds(0.2f);
    pos = new Vector3(_baseX, _baseY + 24, -10.1f);
    eff = EffectManager.GetText();
    eff.Initialize(1, pos, 2f, 50f, 0.3f, 0.8f);
  }

  /// <summary>
  /// Four texts 0.15 s apart. The last returns to the anchor at double scale.
  /// </summary>
  IEnumerator WorkerShoutHurricane() {

    Debug.Log("フー！フー！フーフーフーフー！！");

    Vector3 pos = new Vector3(_baseX, _baseY + -24, -10f);
    EffText eff = EffectManager.GetText();
    eff.Initialize(2, pos, 1f, 150f, 0.2f, 0.1f);

    yield return Worker.WaitForSeconds(0.15f);
    pos = new Vector3(_baseX, _baseY + 24, -10.1f);
    eff = EffectManager.GetText();
    eff.Initialize(2, pos, 1f, 150f, 0.2f, 0.1f);

    yield return Worker.WaitForSeconds(0.15f);
    pos = new Vector3(_baseX + -24, _baseY + 24, -10.2f);
    eff = EffectManager.GetText();
    eff.Initialize(2, pos, 1f, 150f, 0.2f, 0.1f);

    yield return Worker.WaitForSeconds(0.15f);
    pos = new Vector3(_baseX, _baseY, -10.3f);
    eff = EffectManager.GetText();
    eff.Initialize(2, pos, 2f, 150f, 0.2f, 0.2f);
  }

  /// <summary>
  /// Uneven timing: the second text comes 0.1 s after the first and the third 0.3 s later, higher
  /// up and at double scale.
  /// </summary>
  IEnumerator WorkerShoutLand() {

    Debug.Log("ドッドッドッドッドッ！ドンッドンッ！ドッドッドン！！");

    Vector3 pos = new Vector3(_baseX + -24, _baseY + 12, -10f);
    EffText eff = EffectManager.GetText();
    eff.Initialize(3, pos, 1f, 0f);

    yield return Worker.WaitForSeconds(0.1f);
    pos = new Vector3(_baseX + 24, _baseY, -10.1f);
    eff = EffectManager.GetText();
    eff.Initialize(3, pos, 0.8f, 0f);

    yield return Worker.WaitForSeconds(0.3f);
    pos = new Vector3(_baseX, _baseY + 48, -10.2f);
    eff = EffectManager.GetText();
    eff.Initialize(3, pos, 2f, 0f);
  }

  // =========================================================================
  // request
  // =========================================================================

  // 大に
  void ToLarge() {
		// The belt scale and position and the style effect position all animate from the small
		// endpoints to the default ones in 0.1 s.
		AnimateScale.Do(_sprBelt.gameObject, EZAnimation.ANIM_MODE.To, _smallScale, _defaultScale,
      new EZAnimation.Interpolator(EZAnimation.linear), 0.1f, 0f, null, null);
		AnimatePosition.Do(_sprBelt.gameObject, EZAnimation.ANIM_MODE.To, _smallPosition, _defaultPosition,
		  new EZAnimation.Interpolator(EZAnimation.linear), 0.1f, 0f, null, null);
		AnimatePosition.Do(_sprStyleEff.gameObject, EZAnimation.ANIM_MODE.To, _smallPosition, _defaultPosition,
		  new EZAnimation.Interpolator(EZAnimation.linear), 0.1f, 0f, null, null);
  }

  // 小に
  void ToSmall() {
		// Reverse of ToLarge, also 0.1 s.
		AnimateScale.Do(_sprBelt.gameObject, EZAnimation.ANIM_MODE.To, _defaultScale, _smallScale,
      new EZAnimation.Interpolator(EZAnimation.linear), 0.1f, 0f, null, null);
    AnimatePosition.Do(_sprBelt.gameObject, EZAnimation.ANIM_MODE.To, _defaultPosition, _smallPosition,
      new EZAnimation.Interpolator(EZAnimation.linear), 0.1f, 0f, null, null);
		AnimatePosition.Do(_sprStyleEff.gameObject, EZAnimation.ANIM_MODE.To, _defaultPosition, _smallPosition,
		  new EZAnimation.Interpolator(EZAnimation.linear), 0.1f, 0f, null, null);
  }

  /// <summary>
  /// Rotates both rings by 130 degrees before the driver animation is queued. The dragon request
  /// uses -130 degrees instead.
  /// </summary>
  public void RequestTransformFromHuman(GamePlayer.Style style, SquareCallDelegate del) {

    Initialize();
    Vector3 rot = new Vector3(0f, 0f, 130f);
    _sprRing1.transform.localRotation = Quaternion.Euler(rot);
    _sprRing2.transform.localRotation = Quaternion.Euler(rot);
    _nextStyle = style;
    _delegate = del;
    _worker.AddWorker(WorkerDriverOn());
  }

  /// <summary>
  /// Same setup as the human request, but the driver animation is skipped and the belt deploys
  /// straight away.
  /// </summary>
  public void RequestTransformFromRider(GamePlayer.Style style, SquareCallDelegate del) {
    Initialize();
    Vector3 rot = new Vector3(0f, 0f, 130f);
    _sprRing1.transform.localRotation = Quaternion.Euler(rot);
    _sprRing2.transform.localRotation = Quaternion.Euler(rot);
    _nextStyle = style;
    _delegate = del;
    _worker.AddWorker(WorkerTransformReady());
  }

  public void RequestSummonDragon(DragonSummonDelegate del) {
    Initialize();
    Vector3 rot = new Vector3(0f, 0f, -130f);
    _sprRing1.transform.localRotation = Quaternion.Euler(rot);
    _sprRing2.transform.localRotation = Quaternion.Euler(rot);
    _dragonDel = del;
    _worker.AddWorker(WorkerDragonReady());
  }

  /// <summary>
  /// Doesn't call Initialize, so the shout runs alongside any belt sequence in progress. Styles not
  /// listed, such as Dragon, queue nothing.
  /// </summary>
  public void RequestShout(GamePlayer.Style nextStyle) {

    switch (nextStyle) {
      case GamePlayer.Style.Flame: _shoutWorker.AddWorker(WorkerShoutFlame()); break;
      case GamePlayer.Style.Water: _shoutWorker.AddWorker(WorkerShoutWater()); break;
      case GamePlayer.Style.Hurricane: _shoutWorker.AddWorker(WorkerShoutHurricane()); break;
      case GamePlayer.Style.Land: _shoutWorker.AddWorker(WorkerShoutLand()); break;
    }
  }

  public void RequestStyleLabelChange(GamePlayer.Style style) {
    // Shows the label with the style's index as its second argument, after WorkerTransformReady
    // hid it.
    _sprStyleName.PlayAnim(0, (int)style);
    _sprStyleName.Hide(false);
  }

  /// <summary>
  /// Passing true deactivates each listed sprite's GameObject and its children; passing false
  /// reactivates them.
  /// </summary>
  public void Hide(bool tf) {
    for (int i = 0; i < _spriteList.Length; ++i) {
      _spriteList[i].gameObject.SetActiveRecursively(!tf);
    }
  }

  // =========================================================================
  // accessor
  // =========================================================================

  void Awake() {
    // The first instance to wake takes the slot; later instances leave main unchanged.
    if (_main == null) {
      _main = this;
    }
  }

  public static GameCtrlBelt main {
    get {
      return _main;
    }
  }
}
