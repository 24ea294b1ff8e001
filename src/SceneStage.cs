using UnityEngine;

/// <summary>
/// Stage run: the stage named by SaveData.stageName, played in stage mode to its goal or to game
/// over, then the game over screen's Retry (the same stage again) or Return (to the stage test).
/// </summary>
public class SceneStage : MonoBehaviour
{
	// #====================================
	// GUIControl
	// #------------------------------------
	[SerializeField]
	private GameStageManager	_stageManager;

	private StateManager		_state = new StateManager();

	// #====================================
	// main
	// #------------------------------------
	private void Start()
	{
		SaveData.main.gameMode = GameMode.Stage;
		// The stage manager waits in its Start for a sequence, then initializes the first run.
		_stageManager.LoadStaticSequence(AppConst.stageFilePathBase + SaveData.main.stageName);
		_state.ChangeState(StateReady);
	}

	private void Update()
	{
		_state.Execute();
	}

	// #====================================
	// State
	// #------------------------------------
	private void StateReady()
	{
		if (_stageManager.ready)
		{
			StartRun();
		}
	}

	private void StateMain()
	{
		if (_stageManager.completed)
		{
			SceneGameArcade.EndRun();
			GameOverScreen.main.Show();
			_state.ChangeState(StateGameOver);
		}
	}

	private void StateGameOver()
	{
		switch (GameOverScreen.main.result)
		{
		case GameOverScreen.Result.Retry:
			_stageManager.Initialize();
			StartRun();
			break;
		case GameOverScreen.Result.Return:
			Application.LoadLevel("StageTest");
			_state.ClearState();
			break;
		}
	}

	// #====================================
	// misc
	// #------------------------------------
	private void StartRun()
	{
		SceneGameArcade.BeginRun(_stageManager);
		_state.ChangeState(StateMain);
	}
}
