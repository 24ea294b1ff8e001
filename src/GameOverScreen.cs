/*
 * Game over menu whose choice is polled through result: Show resets it to None and reveals the
 * children, and either button records Retry or Return and hides them again.
 */
using UnityEngine;

public class GameOverScreen : MonoBehaviour
{
	static GameOverScreen _main = null;

	public enum Result
	{
		None,		// 選択未了
		Retry,		// もう一回
		Return,		// TOPに戻る
	}
	Result _result;
	
	UIButton _btnRetry;	// もう一回ボタン
	UIButton _btnReturn;	// 戻るボタン
	
	void Awake()
	{
		if (_main == null) {
			_main = this;
		}
	}

	void Start()
	{
		// Buttons are looked up by child name, so the children must be named btnReturn and
		// btnRetry.
		_btnReturn = gameObject.FindChildComponent<UIButton>("btnReturn");
		_btnRetry = gameObject.FindChildComponent<UIButton>("btnRetry");

		_btnReturn.SetValueChangedDelegate(BtnReturnPushedDelegate);
		_btnRetry.SetValueChangedDelegate(BtnRetryPushedDelegate);
	}

	void BtnRetryPushedDelegate(IUIObject uiobj)
	{
		_result = Result.Retry;
		Hide();
	}

	void BtnReturnPushedDelegate(IUIObject uiobj)
	{
		_result = Result.Return;
		Hide();
	}

	public void Show()
	{
		gameObject.SetActiveForChildren(true);
		_result = Result.None;
	}
	
	public void Hide()
	{
		gameObject.SetActiveForChildren(false);
	}
	
	public Result result { 
		get { return _result; }
	}

	public static GameOverScreen main
	{
		get {
			return _main;
		}
	}
}
