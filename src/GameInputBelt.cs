/*
 * Drives the button that starts the belt sequence. Start registers the press handler, disables the
 * button and starts a looping coroutine. While the button is enabled, the loop repeats an
 * expanding, fading effect with a 3-second help-text fade; while it is disabled, it hides both. A
 * press asks GameFourzeBelt.main to Show the press-driven run and puts this button in Input mode,
 * so some other caller must set Normal to enable it again.
 */
using UnityEngine;
using System.Collections;

public class GameInputBelt : MonoBehaviour
{
	public enum Mode
	{
		Normal,
		Input,
		Disabled
	}

	public PackedSprite sprEffect;
	public PackedSprite txtHelp;

	private UIButton _button;
	private Mode _mode;

    private WorkerManager _worker = new WorkerManager ();

	#region MonoBehavior functions
    private static GameInputBelt _main = null;
	private void Start ()
	{
		_button = GetComponent<UIButton>();
		_button.SetValueChangedDelegate ( BtnPushedDelegate );

		Initialize ();
        _worker.SetWorker ( WorkerMain() );
	}

	private void Update()
	{
		_worker.Update ();
	}

	private IEnumerator WorkerMain ()
	{
        // Captured once; the fades keep this RGB and animate only alpha.
        Color color = sprEffect.Color;

		while ( true ) {
            if ( _button.controlIsEnabled ) {
				AnimateScale.Do ( sprEffect.gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3 ( 0f, 0f, 1f ), new Vector3 ( 4f, 4f, 1f ), EZAnimation.linear, 1f );
				FadeSprite.Do ( sprEffect, EZAnimation.ANIM_MODE.FromTo, new Color ( color.r, color.g, color.b, 1f ), new Color ( color.r, color.g, color.b, 0f ), EZAnimation.linear, 1f );

				var anim = FadeSprite.Do ( txtHelp, EZAnimation.ANIM_MODE.FromTo, new Color ( 1f, 1f, 1f, 1f), new Color ( 1f, 1f, 1f, 0f), EZAnimation.quadraticIn, 3f );

				sprEffect.Hide ( false );
				txtHelp.Hide ( false );

				// A new round starts when the help fade finishes or as soon as the button is
				// disabled.
				yield return Worker.WaitForTrue ( () => {
					return !_button.controlIsEnabled || !anim.running;
				} );
			}
			else {
				sprEffect.Hide ( true );
				txtHelp.Hide ( true );
				// While disabled, the state is checked again each frame.
				yield return null;
			}
		}
	}
	#endregion

	private void Initialize ()
	{
		SetMode ( Mode.Disabled );
	}

	private void BtnPushedDelegate ( IUIObject uiobj )
	{
		// With no GameFourzeBelt instance a press does nothing: no sound and no mode change.
		if ( GameFourzeBelt.main != null ) {
			AudioManager.main.PlaySe ( "se_decision" );
			GameFourzeBelt.main.Show ( true );
			SetMode ( Mode.Input );
		}
	}

	/// <summary>
	/// Normal shows the button in its normal state and enabled. Input keeps that normal look but
	/// blocks input. Disabled shows the disabled state and blocks input.
	/// </summary>
	public void SetMode ( Mode mode )
	{
		_mode = mode;
		if ( mode == Mode.Normal ) {
			_button.SetControlState ( UIButton.CONTROL_STATE.NORMAL );
			_button.controlIsEnabled = true;
		}
		else if ( mode == Mode.Input ) {
			_button.SetControlState ( UIButton.CONTROL_STATE.NORMAL );
			_button.controlIsEnabled = false;
		}
		else if ( mode == Mode.Disabled ) {
			_button.SetControlState ( UIButton.CONTROL_STATE.DISABLED );
			_button.controlIsEnabled = false;
		}
	}

	public Mode mode {
		get { return _mode; }
		set { SetMode ( value ); }
	}
    private void Awake()
    {
        if (_main == null) {
            _main = this;
        }
    }
	public static GameInputBelt main { get { return _main; } }
}
