/*
 * Shows the stage's total run distance as whole grid units followed by m, refreshed from
 * GameStageManager every frame; run time becomes a TimeSpan but is not written to the text.
 * Visibility follows SaveData.main.visibleMileage.
 */
using System;
using UnityEngine;

//ゲームプレイヤーがどれだけ走ったかストップウォッチで教えてくれます。
public class GameMileageView : MonoBehaviour 
{
	static GameMileageView _main = null;

	[SerializeField]
	SpriteText _txtMileage;

	GameStageManager _stageManager;
	int _currentRunGrid = 0;

	float _currentRunTime = 0f;
	TimeSpan _timeSpan = TimeSpan.Zero;

	void Start()
	{
		_stageManager = GameStageManager.main;
		_currentRunGrid = 0;
		UpdateText();

		if (!SaveData.main.visibleMileage){
			Hide();
		}
	}

	void Update()
	{
		// Negative totals display as 0: for example -3.5 truncates to -3, which differs from the
		// stored 0, so the clamped value 0 is stored.
		float allRunGrid = Mathf.Max(_stageManager.totalRunGrid, 0f);
		if (_currentRunGrid != (int)_stageManager.totalRunGrid) {
			_currentRunGrid = (int)allRunGrid;
		}
		
		_currentRunTime = _stageManager.totalRunTime;
		_timeSpan = TimeSpan.FromSeconds(_currentRunTime);
		UpdateText();
	}
	
	void UpdateText()
	{
		_txtMileage.Text = _currentRunGrid.ToString() + "m";
	}

	public void Show(){
		// Does nothing when the save disables mileage.
		if ( SaveData.main.visibleMileage )
			gameObject.SetActiveRecursively( true );
	}

	public void Hide(){
		gameObject.SetActiveRecursively( false );
	}


	void Awake()
	{
		if (_main == null) {
			_main = this;
		}
	}
	public static GameMileageView main
	{
		get {
			return _main;
		}
	}
}
