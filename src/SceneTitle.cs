/*
 * Runs the title menu. Start blacks out the screen, wires the menu buttons, hides items by trial
 * version, platform and wallpaper unlocks, and disables all child controls before entering the
 * state machine that Update runs each frame. StateEnter pumps the WorkerEnter intro until the
 * coroutine advances the sequence, then starts the title music and moves to StateWaitInput. The
 * shared ButtonPushedDelegate only records the pressed button in _selectedButton, and
 * StateWaitInput polls that field to pick the next state or scene, disabling the controls before
 * it leaves. Escape opens StateExit's yes/no quit dialog.
 */
using UnityEngine;
using System.Collections;

public class SceneTitle : MonoBehaviour
{
	private enum MenuItems
	{
		None = -1,
		Stage = 0,
		Arcade,
		Record,
		Settings,
		HowTo,
		Count,
	}

	// #====================================
	// GUIControl
	// #------------------------------------
	public SceneSocial			sceneSocial;
							 
	public UIButton				btnArcade;
	public UIButton				btnRecord;
	public UIButton				btnSettings;
	public UIButton				btnHowTo;
	public UIButton				btnWallpaper;
	public CtrlBanner			bannerButton;
	public PackedSprite			sprLite;
	public PackedSprite			sprRider;
	public PackedSprite			sprLogo;
	public SpriteRoot[]			fadeInSprites;
	/// <summary>
	/// Set by ButtonPushedDelegate and polled by StateWaitInput; reset to null whenever
	/// StateWaitInput runs step 0.
	/// </summary>
	private UIButton			_selectedButton;
	
	private	WorkerManager		_worker = new WorkerManager();
	private	StateManager		_state = new StateManager();

	// #====================================
	// Miscellanious
	// #------------------------------------
	private static readonly Color	colFill			= new Color(1f, 1f, 1f, 1f);
	private static readonly Color	colTransparent	= new Color(1f, 1f, 1f, 0f);

	//---------------------
	// main
	//---------------------
	private void Start()
	{
		// Set initial color
		ScreenFader.main.SetColor(new Color(0f, 0f, 0f, 1f));

		sceneSocial.Initialize(false);	// set false for disable twitter invite

		// #====================================
		// GUIControl
		// #------------------------------------
		btnArcade.SetValueChangedDelegate(ButtonPushedDelegate);	// 通常版ではStageだ
		btnRecord.SetValueChangedDelegate(ButtonPushedDelegate);
		btnSettings.SetValueChangedDelegate(ButtonPushedDelegate);
		btnHowTo.SetValueChangedDelegate(ButtonPushedDelegate);
		btnWallpaper.SetValueChangedDelegate(ButtonPushedDelegate);

		//-------------------------
		// trial check
		//-------------------------
		if (SaveData.main.IsTrialVersion())
		{
			btnRecord.Hide(true);
		}
		else
		{
			bannerButton.Hide(true);
			sprLite.Hide(true);
		}
		
		bool isAccessible = false;
		// The wallpaper button appears only if at least one of wallpapers 0 to 3 is unlocked.
		for (int i = 0; i < 4; ++i)
		{
			if ( SaveData.main.CheckWallPaperUnlock(i) )
			{
				isAccessible = true;
			}
		}
		btnWallpaper.Hide(!isAccessible);


		// On iPhone the record button is hidden whatever the version.
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			btnRecord.Hide(true);
		}
				
		sprLogo.Hide(true);
		sprRider.Hide(true);
		for (int i = 0; i < fadeInSprites.Length; ++i)
		{
			fadeInSprites[i].SetColor(colTransparent);
		}
		// Controls stay disabled through the intro until StateWaitInput step 0 re-enables them.
		UIControlEx.SetEnableAllChildren(gameObject, false);

		// #====================================
		// State
		// #------------------------------------
		_state.ChangeState(StateEnter);
	}
	
	private void Update()
	{
		_state.Execute();
	}

	// #====================================
	// state
	// #------------------------------------
	private IEnumerator	WorkerEnter()
	{
		// Fades from opaque black to clear over 0.3s, the same length as the wait that follows.
		ScreenFader.main.PlayFade(new Color(0f, 0f, 0f, 1f), new Color(0f, 0f, 0f, 0f), 0.3f);

		yield return Worker.WaitForSeconds(0.3f);
		
		sprRider.Hide(false);
		Vector3	pos = sprRider.transform.localPosition;
		// The rider slides in from 960 units left and the logo from 960 units right, both over
		// 0.3s.
		AnimatePosition.Do(sprRider.gameObject, EZAnimation.ANIM_MODE.From,
						   new Vector3(pos.x-960.0f, pos.y, pos.z), pos,
						   EZAnimation.linear, 0.3f, 0.0f, null, null);
		sprLogo.Hide(false);
		pos = sprLogo.transform.localPosition;
		AnimatePosition.Do(sprLogo.gameObject, EZAnimation.ANIM_MODE.From,
						   new Vector3(pos.x+960.0f, pos.y, pos.z), pos,
						   EZAnimation.linear, 0.3f, 0.0f, null, null);

		yield return Worker.WaitForSeconds(0.3f);

		float	dur = 0.2f;
		Color	col = colTransparent;
		while (true)
		{
			// Raises alpha by deltaTime/0.2 each frame, so at 60 fps it grows about 0.083 per
			// frame and reaches 1 after roughly 12 frames; the colour is applied before the check,
			// so the last frame may set alpha slightly above 1.
			col.a = col.a + 1.0f * (Time.deltaTime / dur);
			for (int i = 0; i < fadeInSprites.Length; ++i)
			{
				fadeInSprites[i].SetColor(col);
			}
			if (col.a >= 1.0f)
			{
				break;
			}
			yield return null;
		}
		
		// Moving the sequence to 2 is what lets StateEnter finish the intro.
		_state.sequence++;
		yield break;
	}

	private void StateEnter()
	{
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
			AudioManager.main.PlayBgm("bgm_title");
			_state.ChangeState(StateWaitInput);
		}
	}
	
	private void StateWaitInput()
	{
		// wait control
		if (_state.sequence == 0)
		{
			// Step 0 re-enables the controls and forgets any earlier press; the how-to and
			// wallpaper branches set the sequence back to 0 so this runs again.
			UIControlEx.SetEnableAllChildren(gameObject, true);
			_selectedButton = null;
			_state.sequence++;
		}
		else if (_state.sequence == 1)
		{
			// Escape switches to StateExit, but the button check below still runs in the same
			// pass.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				_state.ChangeState(StateExit);
				AudioManager.main.PlaySe("se_cancel");
			}
			if (_selectedButton != null)
			{
				if (_selectedButton == btnArcade)
				{
					UIControlEx.SetEnableAllChildren(gameObject, false);
					_state.ChangeState(StateGotoArcadeGame);
				}
				else if (_selectedButton == btnRecord)
				{
					UIControlEx.SetEnableAllChildren(gameObject, false);
					_state.ChangeState(StateGotoRecord);
				}
				else if (_selectedButton == btnSettings)
				{
					UIControlEx.SetEnableAllChildren(gameObject, false);
					_state.ChangeState(StateGotoSettings);
				}
				else if (_selectedButton == btnHowTo)
				{
					UIControlEx.SetEnableAllChildren(gameObject, false);
					// Both versions hide the how-to Next button and differ only in scene name; the
					// static flag keeps its value through the load and SceneTitleHowTo reads it in
					// Start.
					if (SaveData.main.IsTrialVersion())
					{
						SceneTitleHowTo.showNextButton = false;
						Application.LoadLevel("TitleHowToTrial");
					}
					else
					{
						SceneTitleHowTo.showNextButton = false;
						Application.LoadLevel("TitleHowTo");
					}
					// Sequence 0 makes the next pass rerun step 0, which re-enables the controls
					// and clears _selectedButton.
					_state.sequence = 0;
				}
				else if (_selectedButton == btnWallpaper)
				{
					UIControlEx.SetEnableAllChildren(gameObject, false);
					Application.LoadLevel("TitlePresent");
					_state.sequence = 0;
				}
			}
		}
	}
	
	private void StateExit()
	{
		if (_state.sequence == 0)
		{
			SceneDialogBox.main.message = TextMaster.GetText(TID.Title_Exit);
			SceneDialogBox.main.Show(SceneDialogBox.DialogType.YesNo);
			_state.sequence++;
		}
		else if (_state.sequence == 1)
		{
			// Polls the dialog each pass; Ok quits the application and any other result returns to
			// StateWaitInput.
			if (SceneDialogBox.main.completed)
			{
				if (SceneDialogBox.main.result == SceneDialogBox.Result.Ok)
				{
					Application.Quit();
				}
				else
				{
					_state.ChangeState(StateWaitInput);
				}
			}
		}
	}

	private void StateArcadeInfo()
	{
		if (_state.sequence == 0)
		{
			SceneDialogBox.main.message = TextMaster.GetText(TID.Title_Arcade);
			SceneDialogBox.main.Show(SceneDialogBox.DialogType.Ok);
			_state.sequence++;
		}
		else if (_state.sequence == 1)
		{
			if (SceneDialogBox.main.completed)
			{
				_state.ChangeState(StateWaitInput);
			}
		}
	}
	
	private void StateGotoStageGame()
	{
		if (_state.sequence == 0)
		{
			_state.sequence++;
		}
		else if (_state.sequence == 1)
		{
			// Trial players with no clear on difficulty 0 get the trial how-to with its Next
			// button shown; others go straight to the trial stage select.
			if (SaveData.main.IsTrialVersion())
			{
				if (SaveData.main.difficultyClearCount[0] == 0)
				{
					SceneTitleHowTo.showNextButton = true;
					Application.LoadLevel("TitleHowToTrial");
				}
				else
				{
					Application.LoadLevel("StageSelectTrial");
				}
			}
			else
			{
				// In the full version, an unlocked Hard difficulty routes to the difficulty scene
				// instead of the plain stage select.
				if (SaveData.main.DifficultyIsUnlocked(StageDifficulty.Hard))
				{
					Application.LoadLevel("StageDifficulty");
				}
				else
				{
					Application.LoadLevel("StageSelect");
				}
			}
			_state.ClearState();
		}
	}
	
	private void StateGotoArcadeGame()
	{
		if (_state.sequence == 0)
		{
			_state.sequence++;
		}
		else if (_state.sequence == 1)
		{
			Application.LoadLevel("StyleSelect");
			_state.ClearState();
		}
	}

	private void StateGotoRecord()
	{
		if (_state.sequence == 0)
		{
			_state.sequence++;
		}
		else if (_state.sequence == 1)
		{
			Application.LoadLevel("RecordAchievement");
			_state.ClearState();
		}
	}

	private void StateGotoSettings()
	{
		if (_state.sequence == 0)
		{
			// Unlike the other Goto states, this one loads at step 0 without waiting a pass.
			Application.LoadLevel("TitleSettings");
			_state.ClearState();
		}
	}
	
	// #====================================
	// UI
	// #------------------------------------
	private void ButtonPushedDelegate(IUIObject uiobj)
	{
		// Only records the button; StateWaitInput acts on it on its next pass. A sender that is
		// not a UIButton is stored as null and so ignored.
		_selectedButton = uiobj as UIButton;
		AudioManager.main.PlaySe("se_decision");
	}
	
	private void BtnExitDelegate(IUIObject uiobj)
	{
		// Same effect as pressing Escape while StateWaitInput is polling.
		_state.ChangeState(StateExit);
		AudioManager.main.PlaySe("se_cancel");
	}
}
