using UnityEngine;

/// <summary>
/// Arcade run: an endless generated course on SaveData.stageDifficulty, a pause menu, and, when the
/// stage manager completes, the run recorded and shown on the result overlay, then on the result
/// screen.
/// </summary>
public class SceneGameArcade : MonoBehaviour
{
	// #====================================
	// GUIControl
	// #------------------------------------
	[SerializeField]
	private GameStageManager	_stageManager;
	[SerializeField]
	private UIButton			_btnPause;
	[SerializeField]
	private SceneGamePause		_scenePause;
	[SerializeField]
	private SceneResultArcade	_sceneResultArcade;
	[SerializeField]
	private SceneResult			_sceneResult;

	private StateManager		_state = new StateManager();

	// #====================================
	// main
	// #------------------------------------
	private void Start()
	{
		_btnPause.SetValueChangedDelegate(BtnPausePushedDelegate);

		// The stage manager waits in its Start for a sequence, then initializes the first run.
		LoadSequence();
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
			EndRun();
			RecordRun();
			_sceneResultArcade.Show();
			_state.ChangeState(StateResult);
		}
	}

	private void StatePause()
	{
		if (!_scenePause.completed)
		{
			return;
		}
		_scenePause.Hide();
		switch (_scenePause.result)
		{
		case SceneGamePause.Result.Back:
			_stageManager.pause = false;
			GameStageInput.main.EnableAll();
			_state.ChangeState(StateMain);
			break;
		case SceneGamePause.Result.Retry:
			_stageManager.pause = false;
			RetryRun();
			break;
		case SceneGamePause.Result.Stage:
			Application.LoadLevel("StyleSelect");
			_state.ClearState();
			break;
		}
	}

	private void StateResult()
	{
		if (!_sceneResultArcade.completed)
		{
			return;
		}
		_sceneResultArcade.Hide();
		if (_sceneResultArcade.result == SceneResultArcade.Result.Retry)
		{
			RetryRun();
		}
		else
		{
			// The result screen's own buttons lead on from here.
			_sceneResult.scoreRank = _sceneResultArcade.scoreRank;
			_sceneResult.gameObject.SetActiveRecursively(true);
			_state.ClearState();
		}
	}

	// #====================================
	// misc
	// #------------------------------------
	private void LoadSequence()
	{
		_stageManager.LoadDynamicSequence();
		((StageSeqDynamic)_stageManager.stageSequence).LoadAllParts();
	}

	private void StartRun()
	{
		BeginRun(_stageManager);
		_stageManager.autoTimeAccel = true;
		GameCommentView.main.SetCategorizedComment(CommentMaster.Category.ArcadeStart);
		_state.ChangeState(StateMain);
	}

	/// <summary>
	/// Starts a run on a ready stage manager: stage data cleared, comment and input reset and on,
	/// scrolling, run time and the game BGM on. Shared with SceneStage.
	/// </summary>
	public static void BeginRun(GameStageManager stageManager)
	{
		SaveData.main.ClearStageData();
		GameCommentView.main.Initialize();
		GameStageInput.main.Initialize();
		GameStageInput.main.EnableAll();
		stageManager.player.invincible = false;
		stageManager.autoScroll = true;
		stageManager.runTimeIsEnabled = true;
		AudioManager.main.PlayBgm("bgm_game1");
	}

	/// <summary>
	/// Ends a completed run: input off, and the rival hidden so that it no longer respawns over what
	/// follows. Shared with SceneStage.
	/// </summary>
	public static void EndRun()
	{
		GameStageInput.main.DisableAll();
		GameRival.main.Hide();
	}

	/// <summary>
	/// The ranked, dated arcade record, the stage fields the result screen reads, the statistics of
	/// the difficulty played and the play time; saving is left to the result screens.
	/// </summary>
	private void RecordRun()
	{
		SaveData	save = SaveData.main;
		int			mileage = (int)_stageManager.totalRunGrid;
		int			best = (int)ExtraDataItem.BestRecordInArcadeNormal + (int)save.stageDifficulty;

		save.stageRunLength = mileage;
		save.stageFinishStyle = _stageManager.player.style;
		_sceneResultArcade.recordMileage = mileage;
		_sceneResultArcade.scoreRank = save.TrySetArcadeRecord(mileage);
		save.AddExtraData(ExtraDataItem.TotalMileage, mileage);
		save.AddExtraData(ExtraDataItem.PlayCountInArcadeMode, 1);
		save.extraIntData[best] = Mathf.Max(save.extraIntData[best], mileage);
		save.UpdateMostRecentryPlayTime();
	}

	/// <summary>
	/// A new course from the start: a fresh sequence, and the stage manager initialized on it.
	/// </summary>
	private void RetryRun()
	{
		LoadSequence();
		_stageManager.Initialize();
		StartRun();
	}

	// #====================================
	// Event control
	// #------------------------------------
	private void BtnPausePushedDelegate(IUIObject uiobj)
	{
		_stageManager.pause = true;
		GameStageInput.main.DisableAll();
		_scenePause.Show();
		_state.ChangeState(StatePause);
	}
}
