/*
 * Plays a short cut-in through a StateManager step counter. Show starts StateMain, which reveals
 * the sprite and slides it in, waits briefly, then hides the children, sets completed and unpauses
 * the stage.
 */
using UnityEngine;

/// <summary>
/// non-singleton
/// </summary>
public class GameTransformCutin : MonoBehaviour {
	private PackedSprite _sprFourze;
	private bool _completed;
	
	StateManager _state = new StateManager();
	
	// static
	private static GameTransformCutin _main = null;
	
	//@ MonoBehaviour
	void Start () {
		_sprFourze = gameObject.FindChildComponent<PackedSprite>("theFourze");
		Default();
	}
	
	void Update() {
		_state.Execute();
	}
	
	//@ Method
	void Default() {
		_sprFourze.gameObject.active = false;
	}
	
	void StateMain() {
		// Step 0 starts the slide and moves to step 1. Nothing runs on step 1 until the slide's
		// completion delegate bumps it to 2.
		if (_state.sequence == 0) {
			_sprFourze.gameObject.active = true;
			AnimatePosition.Do(
				_sprFourze.gameObject,
				EZAnimation.ANIM_MODE.By,
				new Vector3(-240f, 0f, 0f),
				new Vector3(480f, 0f, 0f),
				EZAnimation.expOut,
				0.4f,
				0,
				null,
				delegate(EZAnimation anim) {
					_state.sequence++;
				}
			);
			
			_state.sequence += 1;
		} else if (_state.sequence == 2) {
			// ウェイト
			_state.WaitForSeconds(0.2f);
			_state.sequence += 1;
		} else if (_state.sequence == 3) {
			// ClearState stops further StateMain calls once the last step has run.
			_state.ClearState();
			gameObject.SetActiveForChildren(false);
			
			_completed = true;
			
			// ポーズ機能を復帰させる
			GameStageManager.main.pause = false;
		}
	}
	
	public void Show() {
		// Reset here so callers polling completed wait for this run rather than the previous one.
		_completed = false;

		_state.ChangeState(StateMain);
	}
	
	public bool completed {
		get {return _completed;}
	}
	
	//@ Singleton Method
	void Awake() {
		// statically
		if (_main == null) {
			_main = this;
		}
	}
	
	public static GameTransformCutin main {
		get {return _main;}
	}
		
}
