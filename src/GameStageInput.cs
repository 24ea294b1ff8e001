/*
 * Holds the stage's four control buttons, looks them up by child name at Start and switches them
 * on or off as a group, starting disabled. Initialize resets the move and ring input components
 * attached to two of the buttons.
 */
using UnityEngine;

/// <summary>
/// non-singleton
/// </summary>
public class GameStageInput : MonoBehaviour {
	private UIButton _btnJump;
	private UIButton _btnMove;
	private UIButton _btnPause;
	private UIButton _btnRing;

	//@ static
	static GameStageInput _main = null;
	
	//@ MonoBehavior Event
	void Start () {
		_btnJump = gameObject.FindChildComponent<UIButton>("btnJump");
		_btnMove = gameObject.FindChildComponent<UIButton>("btnMove");
		_btnPause = gameObject.FindChildComponent<UIButton>("btnPause");
		_btnRing = gameObject.FindChildComponent<UIButton>("btnRing");
		
		// ボタンを押せなくしておかないと
		DisableAll();
	}
	
	/// <summary>
	/// Needs Start to have run first, because the buttons are looked up there.
	/// </summary>
	public void Initialize() {
		_btnMove.GetComponent<GameInputMove>().Initialize();
		_btnRing.GetComponent<GameInputRing>().Initialize();
		
		DebugEx.Log(2, this.GetType().Name + ": Initialize");
	}
	
	public void EnableAll() {
		_btnJump.controlIsEnabled = true;
		_btnMove.controlIsEnabled = true;
		_btnPause.controlIsEnabled = true;
		_btnRing.controlIsEnabled = true;

		DebugEx.Log(2, this.GetType().Name + ": EnableAll");
	}
	
	/// <summary>
	/// Besides blocking input, it also hides the tutorial arrows on the jump and move buttons.
	/// </summary>
	public void DisableAll() {
		_btnJump.controlIsEnabled = false;
		_btnMove.controlIsEnabled = false;
		_btnPause.controlIsEnabled = false;
		_btnRing.controlIsEnabled = false;
		
		_btnJump.GetComponent<CtrlTutorialArrow>().Hide();
		_btnMove.GetComponent<CtrlTutorialArrow>().Hide();
		
		DebugEx.Log(2, this.GetType().Name + ": DisableAll");
	}
	
	//@ Singleton Method
	void Awake() {
		// statically
		if (_main == null){
			// The first instance to wake becomes main; later ones are ignored.
			_main = this;
		}
	}
	
	public static GameStageInput main {get{
			return _main;
	}}

}
