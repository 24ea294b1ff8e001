/*
 * Drives the style and difficulty selection screen. Start reads saved progress, builds the
 * difficulty buttons, then hands control to a state machine that Update runs through _state every
 * frame; each state function picks its step from _state.sequence. StateEnter starts the
 * WorkerEnter coroutine and pumps it until the coroutine itself bumps the sequence, then moves to
 * StateMain, which only restarts the title music. From then on the button delegates act directly:
 * an unlocked button saves difficulty, world and area and loads the game scene, while a locked one
 * switches to StateWaitDialog to show the lock message.
 */
using UnityEngine;
using System.Collections;

public class SceneStyleSelect : MonoBehaviour
{
	// #====================================
	// GUIControl
	// #------------------------------------
	[SerializeField]
	private UIButton		_btnBack;
	[SerializeField]
	private UIButton[]		_btnStages = new UIButton[3];
	[SerializeField]
	private UIButton[]		_btnDisableStages = new UIButton[3];
	[SerializeField]
	private UIButton		_btnRecord;
	
	[SerializeField]
	private CtrlBanner		_bannerButton;
	[SerializeField]
	private PackedSprite	_sprComment;
	[SerializeField]
	private GameObject		_objHeader;
	[SerializeField]
	private GameObject		_objHooter;
	private UIScrollList	_listStage;
	private PackedSprite	_sprStageName;
	private SpriteText		_sprStageNumber;

	private WorkerManager	_worker = new WorkerManager();
	private StateManager	_state = new StateManager();
	
	private StageDifficulty _difficulty;
	/// <summary>
	/// Set by SetupStageList: 1 in the trial version, 3 otherwise.
	/// </summary>
	private int				_visibleDifficultyCount;
	/// <summary>
	/// Value of the first locked difficulty, or StageDifficulty.Count when none is locked; indexes
	/// below it are playable.
	/// </summary>
	private int				_selectableDifficultyCount;

	/// <summary>
	/// Difficulty named by the lock dialog; BtnDisableStagePushedDelegate writes it before
	/// switching to StateWaitDialog.
	/// </summary>
	private StageDifficulty _targetDifficulty = StageDifficulty.Hard;

	private int				_worldIndex;
	private int				worldIndex
	{
		get { return _worldIndex; }
		set { _worldIndex = value; }
	}
	private int				_areaIndex;

	// #====================================
	// main
	// #------------------------------------
	private void Start()
	{
		_difficulty = SaveData.main.stageDifficulty;

		_btnBack.SetValueChangedDelegate(BtnBackPushedDelegate);
		_btnRecord.SetValueChangedDelegate(BtnRecordPushedDelegate);
		for (int i = 0; i < _btnStages.Length; ++i)
		{
			_btnStages[i].Data = (StageDifficulty)i;
			_btnStages[i].SetValueChangedDelegate(BtnStagePushedDelegate);
			// Each locked button carries the difficulty one below its own index, so pressing
			// locked button 2 makes the dialog name difficulty 1.
			_btnDisableStages[i].Data = (StageDifficulty)(i-1);
			_btnDisableStages[i].SetValueChangedDelegate(BtnDisableStagePushedDelegate);
		}

		// Must run before the clamp below, which reads the _selectableDifficultyCount set here; a
		// saved world 5 with two selectable difficulties becomes 2.
		SetupStageList();
		SaveData.main.stageWorldIndex = Mathf.Clamp(SaveData.main.stageWorldIndex, 1, _selectableDifficultyCount);
		_worldIndex = SaveData.main.stageWorldIndex;
		_areaIndex = 1;
		//-------------------------
		// trial check
		//-------------------------
		if (SaveData.main.IsTrialVersion())
		{
			for (int i = 1; i < _btnStages.Length; ++i)
			{
			}
			_btnRecord.Hide(true);
		}
		else
		{
			_bannerButton.Hide(true);
		}
		_sprComment.Hide(true);

		_state.ChangeState(StateEnter);
		DebugEx.LogMethod(DebugLevel.Game, this);
	}

	private void Update()
	{
		_state.Execute();
	}

	// #====================================
	// State
	// #------------------------------------
	private IEnumerator	WorkerEnter()
	{
		Vector3	pos;
		for (int i = 0; i < _btnStages.Length; ++i)
		{
			pos = _btnStages[i].transform.localPosition;
			// Slides each button in from 960 units to the left over 0.2s, delayed 0.05s per index,
			// so button 2 starts at 0.1s and lands at 0.3s, matching the wait below.
			AnimatePosition.Do(_btnStages[i].gameObject, EZAnimation.ANIM_MODE.From,
								   new Vector3(pos.x-960.0f, pos.y, pos.z), pos,
								   EZAnimation.linear, 0.2f, 0.05f * i, null, null);
			pos = _btnDisableStages[i].transform.localPosition;
			AnimatePosition.Do(_btnDisableStages[i].gameObject, EZAnimation.ANIM_MODE.From,
								   new Vector3(pos.x-960.0f, pos.y, pos.z), pos,
								   EZAnimation.linear, 0.2f, 0.05f * i, null, null);
		}
		
		yield return Worker.WaitForSeconds(0.3f);
		
		// Pops the comment sprite in from x = -320 and from zero scale, both over 0.1s.
		_sprComment.Hide(false);
		pos = _sprComment.transform.localPosition;
		AnimatePosition.Do(_sprComment.gameObject, EZAnimation.ANIM_MODE.From,
							   new Vector3(-320.0f, pos.y, pos.z), pos,
							   EZAnimation.linear, 0.1f, 0.0f, null, null);
		AnimateScale.Do(_sprComment.gameObject, EZAnimation.ANIM_MODE.From,
						   new Vector3(0.0f, 0.0f, 1.0f), new Vector3(1.0f, 1.0f, 1.0f),
						   EZAnimation.linear, 0.1f, 0.0f, null, null);
							
		// Advancing the sequence from inside the coroutine is what lets StateEnter leave step 1.
		_state.sequence++;
		yield break;
	}

	private void StateEnter()
	{
		// Step 0 queues the entry animation, step 1 pumps it each pass, and step 2, reached only
		// through WorkerEnter, drops the worker and enters StateMain.
		if (_state.sequence == 0)
		{
			_worker.AddWorker(WorkerEnter());
			_state.sequence++;
		}
		else if (_state.sequence == 1)
		{
			_worker.Update();
		}
		else
		{
			_worker.Clear();
			_state.ChangeState(StateMain);
		}
	}
	
	private void StateMain()
	{
		// Restarts the title music once; after that the state idles and input is handled by the
		// button delegates.
		if (_state.sequence == 0)
		{
			// bgm_titleの鳴らし直し
			AudioManager.main.PlayBgm("bgm_title");
			_state.sequence++;
		}
		else if (_state.sequence == 1)
		{
		}
	}
	
	private void StateWaitDialog()
	{
		if (_state.sequence == 0)
		{
			// Fills the lock message with the name text for _targetDifficulty, found by offsetting
			// TID.Difficulty_Lock by the difficulty's value, plus the fixed number 5000.
			SceneDialogBox.main.message = string.Format(TextMaster.GetText(TID.Stage_Difficulty),
														TextMaster.GetText(TID.Difficulty_Lock+((int)_targetDifficulty)),
														5000);
			SceneDialogBox.main.Show(SceneDialogBox.DialogType.Ok, false);
			// Gives the state manager the dialog's completed flag as its signal; step 1 then hides
			// the dialog and clears the state.
			_state.WaitForSignal(delegate{ return SceneDialogBox.main.completed; });
			_state.sequence++;
		}
		else if (_state.sequence == 1)
		{
			SceneDialogBox.main.Hide();
			_state.ClearState();
		}
	}
	
	private void StateGotoGame()
	{
		if (_state.sequence == 0)
		{
			// Step 0 only advances, so the level load happens on a later pass.
			_state.sequence++;
		}
		else if (_state.sequence == 1)
		{
			Application.LoadLevel("StageGame");
			_state.ClearState();
		}
	}
	
	// #====================================
	// misc
	// #------------------------------------
	private void UpdateWorld()
	{
		bool	isUnlocked = SaveData.main.DifficultyIsUnlocked(_difficulty);

		// Formats the world number in lowercase hexadecimal: world 10 shows as "a".
		_sprStageNumber.Text = string.Format("{0:x}", _worldIndex);
		int	i = 0;
		for (; i < 4; ++i)
		{
			_btnStages[i].controlIsEnabled = isUnlocked;
		}
		// Persists the current world and resets the saved area to 1.
		SaveData.main.stageWorldIndex = _worldIndex;
		SaveData.main.stageAreaIndex  = 1;
	}
	
	private void SetupStageList()
	{
		// 開放されているうち最高の難易度を探す
		int	selectableDifficulty = (int)StageDifficulty.Count;
		// Enum.GetValues yields the values in ascending order and the loop stops at Count, so the
		// first locked value marks where play ends: with 0 and 1 unlocked and 2 locked, the count
		// becomes 2.
		foreach (StageDifficulty diff in System.Enum.GetValues(typeof(StageDifficulty)))
		{
			if (diff == StageDifficulty.Count)
			{
				break;
			}
			if (SaveData.main.DifficultyIsUnlocked(diff) == false)
			{
				DebugEx.Log(DebugLevel.Game, "{0}", diff + "is unlock");
				selectableDifficulty = (int)diff;
				break;
			}
		}
		
		if (SaveData.main.IsTrialVersion())
		{
			_visibleDifficultyCount = 1;
		}
		else
		{
			_visibleDifficultyCount = 3;
		}
		_selectableDifficultyCount = selectableDifficulty;

		// Beyond the visible count both buttons are deactivated; within it the live button stays
		// when the index is below the selectable count, otherwise its locked twin is shown.
		for (int i = 0; i < (int)StageDifficulty.Count; ++i)
		{
			if (i < _visibleDifficultyCount)
			{
				_btnStages[i].Hide(false);
				if (i < _selectableDifficultyCount )
				{
					_btnDisableStages[i].gameObject.SetActiveRecursively(false);
				}
				else
				{
					_btnStages[i].gameObject.SetActiveRecursively(false);
					_btnDisableStages[i].Hide(false);
				}
			}
			else
			{
				_btnStages[i].gameObject.SetActiveRecursively(false);
				_btnDisableStages[i].gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	// #====================================
	// Event control
	// #------------------------------------
	private void BtnBackPushedDelegate(IUIObject uiobj)
	{
		AudioManager.main.PlaySe("se_cancel");
		Application.LoadLevel("Title");
	}
	
	private void BtnRecordPushedDelegate(IUIObject uiobj)
	{
		Application.LoadLevel("RecordArcade");
	}

	private void BtnStagePushedDelegate(IUIObject uiobj)
	{
		UIButton	button = uiobj as UIButton;
		// Reads back the difficulty tagged in Start and saves it with the current world and area
		// before loading the arcade scene.
		SaveData.main.stageDifficulty = (StageDifficulty)(int)button.Data;
		SaveData.main.stageWorldIndex = _worldIndex;
		SaveData.main.stageAreaIndex  = _areaIndex;
		AudioManager.main.PlaySe("se_decision");
		Application.LoadLevel("GameArcade");
	}
	
	private void BtnDisableStagePushedDelegate(IUIObject uiobj)
	{
		AudioManager.main.PlaySe("se_decision");
		// Data is read through IEZDragDrop and holds the value set in Start, one below this
		// button's own index.
		_targetDifficulty = (StageDifficulty)(int)((IEZDragDrop)uiobj).Data;
		_state.ChangeState(StateWaitDialog);
	}
}
