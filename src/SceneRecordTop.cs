/*
 * Top menu of the record screens. Start wires the back button and the menu buttons, picking by
 * platform between the Game Center and achievement entries and hiding the other. It then enters a
 * state that enables all children once and clears itself. The menu handler maps the pressed button
 * to a scene to load and plays the decision sound.
 */
using UnityEngine;

public class SceneRecordTop : MonoBehaviour
{
    public UIButton btnBack;
    public UIButton btnStage;
    public UIButton btnArcade;
    public UIButton btnRider;
    public UIButton btnGameCenter;
    public UIButton btnAchievement;

    // ----------------------------------------
    // member

    private StateManager _state = new StateManager();

    // ----------------------------------------
    // MonoBehaviour functions

    void Start()
    {
        btnBack.SetValueChangedDelegate(BtnBackDelegate);
        btnArcade.SetValueChangedDelegate(BtnMenuDelegate);
        btnRider.SetValueChangedDelegate(BtnMenuDelegate);

        // On iPhone the Game Center entry is wired and the achievement entry hidden; on every
        // other platform it is the reverse.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            btnGameCenter.SetValueChangedDelegate(BtnMenuDelegate);
            btnAchievement.Hide(true);
        }
        else
        {
            btnAchievement.SetValueChangedDelegate(BtnMenuDelegate);
            btnGameCenter.Hide(true);
        }

        _state.ChangeState(StateWaitInput);
    }

    void Update()
    {
        _state.Execute();
    }

    // ----------------------------------------
    // state functions

    private void StateWaitInput()
    {
        // Only sequence 0 does work, and ClearState right after means children are enabled a
        // single time.
        if (_state.sequence == 0)
        {
            gameObject.SetEnableAllChildren(true);
            _state.ClearState();
        }
    }

    // ----------------------------------------
    // private 

    private void BtnBackDelegate(IUIObject uiobj)
    {
        AudioManager.main.PlaySe("se_cancel");
        Application.LoadLevel("Title");
    }

    private void BtnMenuDelegate(IUIObject uiobj)
    {
        // btnStage never gets a delegate in Start, so this branch is not reached.
        if (uiobj == btnStage)
        {
            Application.LoadLevel("RecordStage");
        }
        else if (uiobj == btnArcade)
        {
            Application.LoadLevel("RecordArcade");
        }
        else if (uiobj == btnRider)
        {
            Application.LoadLevel("RecordRider");
        }
        else if (uiobj == btnGameCenter)
        {
            Application.LoadLevel("RecordGameCenter");
        }
        else if (uiobj == btnAchievement)
        {
            Application.LoadLevel("RecordAchievement");
        }

        // Plays for any sender, including one that matched no branch.
        AudioManager.main.PlaySe("se_decision");
    }
}
