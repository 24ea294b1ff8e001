/*
 * Runs a staged belt animation on a panel: one switch lights at a time, then a final belt effect
 * plays, and a completed flag is set at the end. Show chooses between two coroutines and hands it
 * to a WorkerManager, which Update advances every frame. In one coroutine each switch waits for a
 * button press; in the other the switches light on timers. Both coroutines call Initialize first
 * and share SwitchOn for the per-switch visuals and sounds. Hide clears the worker, and a static
 * main refers to the first instance that ran Awake.
 */
using UnityEngine;
using System.Collections;

public class GameFourzeBelt : MonoBehaviour
{
    /// <summary>
    /// sprSwitches and sprMarks are indexed 0 to _switchCount, so each needs _switchCount + 1 = 5
    /// entries; index _switchCount is the belt slot rather than a switch.
    /// </summary>
    private const int _switchCount = 4;

	public GameObject objBeltMain;
	public PackedSprite[] sprMarks;
	public PackedSprite[] sprSwitches;
    public PackedSprite sprEffect;
	public PackedSprite efctSwitch;
	public PackedSprite efctBelt;
	public PackedSprite txtHelp;

	public UIButton btnBelt;

	private bool _completed = false;

	/// <summary>
	/// One pitch per switch index 0 to 3 for "se_switch_on"; SwitchOn(_switchCount) plays a
	/// different sound and does not read this table.
	/// </summary>
	private readonly float[] _pitchTable = { 0.8f, 0.9f, 1.1f, 1.3f };

    private WorkerManager _worker = new WorkerManager ();

	#region MonoBehavior functions

    /// <summary>
    /// Set only by the first Awake and never cleared, so later instances do not replace it.
    /// </summary>
    private static GameFourzeBelt _main = null;
	private void Start()
	{
	}

	private void Update()
	{
		_worker.Update ();
	}

	#endregion

	#region CoroutineWorker
	/// <summary>
	/// Resets everything the coroutines animate: the hierarchy is reactivated, all effects and the
	/// help text are hidden, every switch shows frame 0 and every mark is fully transparent.
	/// </summary>
	private void Initialize()
	{
        gameObject.SetActiveRecursively (true);

        efctBelt.Hide (true);
        efctSwitch.Hide (true);
        txtHelp.Hide (true);
        sprEffect.Hide (true);

        sprEffect.Color = new Color (1f, 1f, 1f, 0f);

		for ( int i = 0; i < _switchCount + 1; ++i ) {
			sprSwitches[i].PlayAnim ( 0, 0 );
			sprMarks[i].Color = new Color ( 1f, 1f, 1f, 0f );
		}
	}

    /// <summary>
    /// Manual path: runs five rounds, and each round waits for a press and then calls SwitchOn(i).
    /// Rounds i = 0 to 3 light switches and round 4 plays the belt effect; after that it waits 0.5
    /// s, hides the panel, counts the transform in save data and sets completed.
    /// </summary>
    private IEnumerator WorkerWaitInput()
	{
        Initialize ();

		// 스타트
		AnimateScale.Do ( objBeltMain, EZAnimation.ANIM_MODE.FromTo, new Vector3(0.5f, 0.5f, 1.0f), new Vector3(1f, 1f, 1f), EZAnimation.expOut, 0.2f );

		AnimatePosition.Do ( objBeltMain, EZAnimation.ANIM_MODE.FromTo, new Vector3 ( -372f, 240f ), new Vector3 ( -260f, 160f), EZAnimation.expOut, 0.2f );

		txtHelp.PlayAnim ( 0, 0 );
		var anim = BlinkSprite ( txtHelp );

		for ( int i = 0; i < _switchCount + 1; ++i ) {

			// Putting the button back to NORMAL before waiting means an ACTIVE state left over
			// from the previous round cannot satisfy the wait at once.
			btnBelt.SetControlState ( UIButton.CONTROL_STATE.NORMAL );

			yield return Worker.WaitForTrue( () => btnBelt.controlState == UIButton.CONTROL_STATE.ACTIVE );

			SwitchOn ( i );

			if ( i == 0 ) {
				// The countdown sound starts after the first press only.
				AudioManager.main.PlaySe ( "se_countdown_long" );
			}
		}

		anim.Stop ();
		txtHelp.Hide ( true );

        if (GamePlayer.main != null) {
        }
		
		yield return Worker.WaitForSeconds ( 0.5f );

		objBeltMain.SetActiveRecursively ( false );

        // Only this manual path writes these save-data counters; WorkerAutoInput does not.
        SaveData.main.AddExtraData (ExtraDataItem.TotalTransformCount, 1);
        SaveData.main.stageTransformCount++;

		_completed = true;
	}

    /// <summary>
    /// Automatic path: after 0.5 s it lights switches 0 to 3 at 0.3 s intervals, then pulses mark 0
    /// and the burst effect three times one second apart, then plays the belt effect. Counting only
    /// the waits, this is 0.5 + 4×0.3 + 3×1 + 0.3 + 0.5 = 5.5 s before completed is set.
    /// </summary>
    private IEnumerator WorkerAutoInput ()
	{
		Initialize ();

        AnimateScale.Do (objBeltMain, EZAnimation.ANIM_MODE.FromTo, new Vector3 (0.5f, 0.5f, 1.0f), new Vector3 (1f, 1f, 1f), EZAnimation.expOut, 0.3f);
		
        AnimatePosition.Do (objBeltMain, EZAnimation.ANIM_MODE.FromTo, new Vector3 (-372f, 240f), new Vector3 (-260f, 160f), EZAnimation.expOut, 0.3f);

        yield return Worker.WaitForSeconds (0.5f);

        // Uses frame 1 of the help sprite's animation, where the manual path uses frame 0.
        txtHelp.PlayAnim (0, 1);
        var anim = BlinkSprite (txtHelp);

        for (int i = 0; i < _switchCount; ++i) {

            SwitchOn (i);

            yield return Worker.WaitForSeconds (0.3f);
        }

        // 모든 스위치 온 직전
        efctSwitch.Hide (true);

        AudioManager.main.PlaySe ( "se_countdown_long" );

        for (int i = 0; i < 3; ++i) {

            FadeSprite.Do (sprMarks [0], EZAnimation.ANIM_MODE.FromTo, new Color (1f, 1f, 1f, 0f), new Color (1f, 1f, 1f, 1f), EZAnimation.linear, 0.3f);
            
            EffectOn ();

            yield return Worker.WaitForSeconds (1f);
        }

        SwitchOn (_switchCount);

        anim.Stop ();
        sprEffect.Hide (true);
        txtHelp.Hide (true);

		yield return Worker.WaitForSeconds ( 0.3f );

		objBeltMain.SetActiveRecursively ( false );

		if ( GamePlayer.main != null ) {
		}

        yield return Worker.WaitForSeconds (0.5f);

        _completed = true;
	}

	/// <summary>
	/// For index 0 to 3: shows frame 1 of that switch, fades in mark 0 and mark index+1, and moves
	/// the switch effect onto the switch (keeping its own z). The effect fades in over 0.1 s, fades
	/// out over 0.2 s after a 0.1 s delay, and grows from 0 to 1.5 scale while a pitched sound
	/// plays. Index _switchCount instead hides the switch effect and runs the belt effect with the
	/// lever sound.
	/// </summary>
	private void SwitchOn ( int index )
	{
		sprSwitches[index].PlayAnim ( 0, 1 );

        if (index < _switchCount) {
            FadeSprite.Do (sprMarks [0], EZAnimation.ANIM_MODE.FromTo, new Color (1f, 1f, 1f, 0f), new Color (1f, 1f, 1f, 1f), EZAnimation.linear, 0.3f);
            // InOut makes this mark appear, dip and return within 0.2 s instead of fading in once.
            FadeSprite.Do (sprMarks [index + 1], EZAnimation.ANIM_MODE.FromTo, new Color (1f, 1f, 1f, 0f), new Color (1f, 1f, 1f, 1f), InOut, 0.2f);

            efctBelt.Hide (true);

			efctSwitch.Hide ( false );

            Vector3 pos;
            pos = new Vector3 ();
            pos.x = sprSwitches [index].transform.localPosition.x;
            pos.y = sprSwitches [index].transform.localPosition.y;
			pos.z = efctSwitch.transform.localPosition.z;
            efctSwitch.transform.localPosition = pos;
            efctSwitch.transform.localScale = Vector3.one;

            FadeSprite.Do ( efctSwitch, EZAnimation.ANIM_MODE.FromTo, new Color ( 1f, 1f, 1f, 0f ), new Color ( 1f, 1f, 1f, 1f ), EZAnimation.quadraticOut, 0.1f );
			// The 0.1 s delay starts this fade-out just as the 0.1 s fade-in above ends.
			FadeSprite.Do ( efctSwitch, EZAnimation.ANIM_MODE.FromTo, new Color ( 1f, 1f, 1f, 1f ), new Color ( 1f, 1f, 1f, 0f ), EZAnimation.linear, 0.2f, 0.1f );
			AnimateScale.Do ( efctSwitch.gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3 ( 0f, 0f, 1f ), new Vector3 ( 1.5f, 1.5f, 1.5f ), EZAnimation.quadraticOut, 0.3f );

			AudioManager.main.PlaySe ( "se_switch_on", 1, _pitchTable [index] );
		}
		else if ( index == _switchCount ) {

            efctSwitch.Hide (true);
			efctBelt.Hide ( false );

            FadeSprite.Do (efctBelt, EZAnimation.ANIM_MODE.FromTo, new Color (1f, 1f, 1f, 0f), new Color (1f, 1f, 1f, 1f), EZAnimation.quadraticOut, 0.2f);
            // Same in-then-out pairing as the switch effect: a 0.2 s fade-in, then a 0.2 s
            // fade-out delayed by 0.2 s.
            FadeSprite.Do (efctBelt, EZAnimation.ANIM_MODE.FromTo, new Color (1f, 1f, 1f, 1f), new Color (1f, 1f, 1f, 0f), EZAnimation.linear, 0.2f, 0.2f);
            AnimateScale.Do (efctBelt.gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3(0.5f, 0.5f, 1.0f), new Vector3(1.2f, 1.2f, 1.0f), EZAnimation.quadraticOut, 0.4f);

			AudioManager.main.PlaySe ( "se_lever" );
		}
	}

    /// <summary>
    /// Unhides the burst sprite and fades it from opaque to clear while it grows from 1 to 3 scale,
    /// both over 0.3 s; WorkerAutoInput calls it once per pulse.
    /// </summary>
    private void EffectOn ()
    {
        sprEffect.Hide (false);

        FadeSprite.Do (sprEffect, EZAnimation.ANIM_MODE.FromTo, new Color (1f, 1f, 1f, 1f), new Color (1f, 1f, 1f, 0f), EZAnimation.linear, 0.3f);
        AnimateScale.Do (sprEffect.gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3 (1f, 1f, 1f), new Vector3 (3f, 3f, 1f), EZAnimation.linear, 0.3f);
    }

	/// <summary>
	/// Easing that runs the range backwards over the first half of the duration and forwards over
	/// the second. With start 0, delta 1 and duration 0.2: t = 0 gives 1, t = 0.05 gives
	/// linear(0.05, 1, -1, 0.1) = 0.5, t = 0.1 gives 0, and t = 0.15 gives linear(0.05, 0, 1, 0.1)
	/// = 0.5.
	/// </summary>
	private static float InOut ( float time, float start, float delta, float duration)
	{
		if ( time <= duration * 0.5f ) {
			return EZAnimation.linear ( time, start + delta, -delta, duration * 0.5f );
		}
		else {
			return EZAnimation.linear ( time - ( duration * 0.5f ), start, delta, duration * 0.5f );
		}
	}

	/// <summary>
	/// Unhides the sprite and starts a ping-pong alpha fade between 0 and 1. The animation is
	/// returned so the caller can Stop it and then hide the sprite, as both coroutines do.
	/// </summary>
	private static FadeSprite BlinkSprite ( SpriteBase sprite )
	{
		sprite.Hide (false);
		var anim = FadeSprite.Do ( sprite, EZAnimation.ANIM_MODE.FromTo, new Color ( 1f, 1f, 1f, 0f ), new Color ( 1f, 1f, 1f, 1f ), EZAnimation.linear, -0.5f );
		anim.pingPong = true;
		return anim;
	}
	#endregion

	/// <summary>
	/// Clears completed before starting, so a caller polling completed waits for the new run.
	/// Passing true selects the press-driven path and false the timed path.
	/// </summary>
	public void Show ( bool mini )
	{
		_completed = false;
		
		if ( mini ) {
			_worker.SetWorker ( WorkerWaitInput () );
		}
		else {
			_worker.SetWorker ( WorkerAutoInput () );
		}
	}

	/// <summary>
	/// Stops whatever coroutine is running and deactivates the panel; completed keeps its current
	/// value.
	/// </summary>
	public void Hide()
	{
		_worker.Clear ();
		objBeltMain.SetActiveRecursively ( false );
	}

	public bool completed { get { return _completed; } }

    private void Awake()
    {
        if (_main == null) {
            _main = this;
        }
    }

	public static GameFourzeBelt main { get { return _main; } }
}
