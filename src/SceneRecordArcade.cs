/*
 * Shows arcade records per difficulty. Start counts unlocked difficulties, one check per
 * difficulty sprite, initializes the record board and shows the current difficulty. The difficulty
 * button cycles through them, refreshing the sprites, the submit and web-view buttons and the
 * board. A submit press hands the state machine to a dialog sequence. That sequence waits for the
 * submit result, shows a success or failure message, waits for the dialog to close and then clears
 * the state.
 */
using UnityEngine;

public class SceneRecordArcade : MonoBehaviour
{
    [SerializeField]
    private UIButton btnBack;
    [SerializeField]
    private UIButton btnGlobal;
    [SerializeField]
    private UIButton btnDiffChange;

    [SerializeField]
    private SubmitButton _submitButton;
    [SerializeField]
    private WebViewButton _webViewButton;

    [SerializeField]
    private CtrlArcadeRecordBoard ctrlRecord;
    [SerializeField]
    private UIScrollList _listRecord;

    [SerializeField]
    private PackedSprite[] _sprDiffculty;

    // ----------------------------------------
    // member

    private int _difficultyIndex = 0;
    private StateManager _state = new StateManager();
    /// <summary>
    /// Number of unlocked difficulties among the first _sprDiffculty.Length indices;
    /// BtnDiffChangeDelegate uses it as the wrap-around modulus.
    /// </summary>
    private int _unlocked = 0;

    // ----------------------------------------
    // MonoBehaviour functions

    void Start()
    {
        btnBack.SetValueChangedDelegate(BtnBackDelegate);
        btnDiffChange.SetValueChangedDelegate(BtnDiffChangeDelegate);
        _submitButton.AddValueChangedDelegate(BtnSubmitDelegate);

        _unlocked = 0;
        for (int i = 0; i < _sprDiffculty.Length; ++i)
        {
            if ( SaveData.main.DifficultyIsUnlocked( (StageDifficulty)i ) )
            {
                _unlocked++;
            }
        }

        ctrlRecord.Initialize();
        // Runs before any difficulty press, so the sprites and button difficulties match index 0
        // from the start; the board itself is first refreshed by UpdateRecordBoard on a press.
        updateDifficultyState();

        _state.ChangeState(StateMain);
    }

    void Update()
    {
        _state.Execute();
    }

    // ----------------------------------------
    // state functions

    private void StateMain()
    {
        // do nothing
    }

    // ----------------------------------------
    // state functions

    private void StateWaitDialog()
    {
        if (_state.sequence == 0)
        {
            // The sequence is advanced right after the wait is set, so step 1 runs once the submit
            // button reports anything other than None.
            _state.WaitForSignal(() => { return (_submitButton.result != SubmitButton.Result.None); });
            _state.sequence++;
        }
        else if (_state.sequence == 1)
        {
            // A Complete result selects message 1114; every other non-None result selects 1115.
            int id = (_submitButton.result == SubmitButton.Result.Complete) ? 1114 : 1115;
            SceneDialogBox.main.message = TextMaster.GetText(id);
            SceneDialogBox.main.Show(SceneDialogBox.DialogType.Ok, false, GamePlayer.Style.Flame);
            _state.WaitForSignal(() => { return (SceneDialogBox.main.completed); });
            _state.sequence++;
        }
        else if (_state.sequence == 2)
        {
            SceneDialogBox.main.Hide();
            // Leaves the machine with no active state; StateMain is not restored.
            _state.ClearState();
        }
    }

    // ----------------------------------------
    // private functions

    private void UpdateRecordBoard()
    {
        ctrlRecord.SetRecordFromSaveData( (StageDifficulty)_difficultyIndex );
    }

    // ----------------------------------------
    // button delegates

    private void BtnBackDelegate(IUIObject uiobj)
    {
        AudioManager.main.PlaySe("se_cancel");
        Application.LoadLevel("StyleSelect");
    }

    private void BtnGlobalDelegate(IUIObject uiobj)
    {
        AudioManager.main.PlaySe("se_decision");
    }

    private void BtnDiffChangeDelegate(IUIObject uiobj)
    {
        int nextIndex = 0;

        // Example: with 2 unlocked and index 1, (1 + 1) % 2 = 0, so the selection wraps to the
        // first difficulty. With 3 unlocked, index 2 also wraps to 0. Clamp keeps the result
        // within 0..2.
        nextIndex = Mathf.Clamp( ((_difficultyIndex + 1) % _unlocked), 0, 2 );

        // If the chosen index is still locked, the selection stays, but the cursor sound and board
        // refresh below run anyway.
        if ( SaveData.main.DifficultyIsUnlocked((StageDifficulty)nextIndex ) )
        {
            _difficultyIndex = nextIndex;
            updateDifficultyState();
        }

        AudioManager.main.PlaySe("se_cursor");
        UpdateRecordBoard();
    }

    private void BtnArrowPushedDelegate(IUIObject uiobj)
    {
        UIButton button = uiobj as UIButton;
        int dir = (int)button.Data;
        int nextIndex = 0;

        if (dir == 0)
        {
            // dir comes from the button's Data: 0 steps down and 1 steps up; any other value
            // leaves nextIndex at 0.
            nextIndex = Mathf.Clamp(_difficultyIndex - 1, 0, 2);
        }
        else if (dir == 1)
        {
            nextIndex = Mathf.Clamp(_difficultyIndex + 1, 0, 2);
        }

        // Because the step is clamped to 0..2, pressing at either end re-selects the current
        // index.
        if (SaveData.main.DifficultyIsUnlocked((StageDifficulty)nextIndex))
        {
            _difficultyIndex = nextIndex;
            updateDifficultyState();
        }

        AudioManager.main.PlaySe("se_cursor");
        UpdateRecordBoard();
    }

    private void BtnSubmitDelegate(IUIObject uiobj)
    {
        // Switches from the idle StateMain to the dialog sequence driven by Update.
        _state.ChangeState(StateWaitDialog);
    }

    // ----------------------------------------
    // private

    private void updateDifficultyState()
    {
        for (int i = 0; i < _sprDiffculty.Length; ++i)
        {
            // Hide(true) on every sprite but the selected one, so exactly the sprite at
            // _difficultyIndex stays visible.
            _sprDiffculty[i].Hide(i != _difficultyIndex);
        }

        // Keeps both buttons targeting the selected difficulty, so a later submit or web view uses
        // it.
        _submitButton.difficulty = (StageDifficulty)_difficultyIndex;
        _webViewButton.difficulty = (StageDifficulty)_difficultyIndex;
    }
}
