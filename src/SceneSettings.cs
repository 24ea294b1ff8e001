/*
 * Drives the settings screen. Start copies the saved player name, volumes and mileage flag into
 * the controls, binds the handlers, and starts the state machine that Update runs each frame. Each
 * handler writes its change straight into SaveData.main, and the back button saves and loads the
 * Title scene. The initialize button switches the state machine to StateWaitDialog, which asks two
 * yes/no questions and shows a final notice before wiping and saving the data and returning to
 * Title.
 */
using UnityEngine;

public class SceneSettings : MonoBehaviour
{
    public UIButton btnBack;
    public UIButton btnInitialize;

    public UIButton btnBgmDown;
    public UIButton btnBgmUp;
    public UIButton btnSeDown;
    public UIButton btnSeUp;

    public UITextField txtfPlayerName;
    public SpriteText txtBgmVolume;
    public SpriteText txtSeVolume;

    public UIRadioBtn btnMileageOn;
    public UIRadioBtn btnMileageOff;

    //===========================================================
    // フィールド
    //===========================================================
    private StateManager _state = new StateManager();


    //===========================================================
    // メソッド
    //===========================================================
    // MonoBehaviour 関数
    //-----------------------------------------------------------
    private void Start()
    {
        // Fills the controls before any handler is bound, so setting the initial values cannot
        // trigger the handlers.
        LoadSettings();

        btnBack.SetValueChangedDelegate(BtnBackDelegate);

        btnInitialize.SetValueChangedDelegate(BtnInitDelegate);

        btnBgmDown.SetValueChangedDelegate(BtnVolumeDelegate);
        btnBgmUp.SetValueChangedDelegate(BtnVolumeDelegate);
        btnSeDown.SetValueChangedDelegate(BtnVolumeDelegate);
        btnSeUp.SetValueChangedDelegate(BtnVolumeDelegate);

        // Only btnMileageOn is bound. The saved flag is read from its value, so btnMileageOff's
        // state is never written back on its own.
        btnMileageOn.SetValueChangedDelegate(RadioBtnDelegate);

        txtfPlayerName.SetCommitDelegate(TextFieldDelegate);

        _state.ChangeState(StateEnter);
    }

    private void Update()
    {
        _state.Execute();
    }


    //-----------------------------------------------------------
    // ユーティリティ関数
    //-----------------------------------------------------------
    private void LoadSettings()
    {
        txtfPlayerName.Text = SaveData.main.playerName;

        txtBgmVolume.Text = string.Format("{0}", SaveData.main.volumeBgm);
        txtSeVolume.Text = string.Format("{0}", SaveData.main.volumeSe);

        btnMileageOn.Value = SaveData.main.visibleMileage;
        // The two radio buttons are set to opposite values of the one saved flag.
        btnMileageOff.Value = !SaveData.main.visibleMileage;
    }


    //-----------------------------------------------------------
    // ステート関数
    //-----------------------------------------------------------
    private void StateEnter()
    {
        AudioManager.main.PlayBgm("bgm_title");

        _state.ClearState();
    }

    private void StateWaitDialog()
    {
        // Sequence 0 shows the first yes/no question. Each step arms a wait on the dialog's
        // completed flag and advances sequence, so the next branch reads that dialog's answer.
        if (_state.sequence == 0)
        {
            SceneDialogBox.main.message = TextMaster.GetText(1100);
            SceneDialogBox.main.Show(SceneDialogBox.DialogType.YesNo, false);
            _state.WaitForSignal(() => { return SceneDialogBox.main.completed; });
            ++_state.sequence;

        }
        else if (_state.sequence == 1)
        {
            // Only Ok moves on to the second question; any other answer hides the dialog and
            // leaves the state.
            if (SceneDialogBox.main.result == SceneDialogBox.Result.Ok)
            {
                SceneDialogBox.main.message = TextMaster.GetText(1101);
                SceneDialogBox.main.Show(SceneDialogBox.DialogType.YesNo, false);
                _state.WaitForSignal(() => { return SceneDialogBox.main.completed; });
                ++_state.sequence;
            }
            else
            {
                SceneDialogBox.main.Hide();
                _state.ClearState();
            }

        }
        else if (_state.sequence == 2)
        {
            if (SceneDialogBox.main.result == SceneDialogBox.Result.Ok)
            {
                // After the second Ok, the final notice is an Ok-only dialog, so step 3 runs
                // whatever its result.
                AudioManager.main.PlaySe("se_miss");

                SceneDialogBox.main.message = TextMaster.GetText(1102);
                SceneDialogBox.main.Show(SceneDialogBox.DialogType.Ok, true);
                _state.WaitForSignal(() => { return SceneDialogBox.main.completed; });
                ++_state.sequence;
            }
            else
            {
                SceneDialogBox.main.Hide();
                _state.ClearState();
            }

        }
        else if (_state.sequence == 3)
        {
            // Resets and saves the data before reloading Title.
            SaveData.main.Initialize();
            SaveData.main.Save();
            Application.LoadLevel("Title");
            _state.ClearState();
        }
    }


    //-----------------------------------------------------------
    // デリゲート関数
    //-----------------------------------------------------------
    private void BtnBackDelegate(IUIObject uiobj)
    {
        AudioManager.main.PlaySe("se_cancel");
        // Saves on leaving, because the handlers below change SaveData.main without calling Save.
        SaveData.main.Save();
        Application.LoadLevel("Title");
    }

    private void BtnInitDelegate(IUIObject uiobj)
    {
        AudioManager.main.PlaySe("se_decision");
        _state.ChangeState(StateWaitDialog);
    }

    private void BtnScrollDelegate(IUIObject uiobj)
    {
    }

    private void BtnVolumeDelegate(IUIObject uiobj)
    {
        if (uiobj == btnBgmDown)
        {
            // Each press changes the volume by one unit, clamped to 0..AppConst.volumeBgmMax. At
            // 0, a Down press leaves it at 0 but still plays the cursor sound. The BGM change is
            // also applied live to AudioElements[0].
            SaveData.main.volumeBgm = Mathf.Max(SaveData.main.volumeBgm - 1, 0);
            txtBgmVolume.Text = string.Format("{0}", SaveData.main.volumeBgm);
            AudioManager.main.AudioElements[0].audioSource.volume = SaveData.main.GetVolumeBgmRate();

        }
        else if (uiobj == btnBgmUp)
        {
            SaveData.main.volumeBgm = Mathf.Min(SaveData.main.volumeBgm + 1, AppConst.volumeBgmMax);
            txtBgmVolume.Text = string.Format("{0}", SaveData.main.volumeBgm);
            AudioManager.main.AudioElements[0].audioSource.volume = SaveData.main.GetVolumeBgmRate();
        }
        else if (uiobj == btnSeDown)
        {
            // The SE volume is only stored and shown here; no audio source is adjusted.
            SaveData.main.volumeSe = Mathf.Max(SaveData.main.volumeSe - 1, 0);
            txtSeVolume.Text = string.Format("{0}", SaveData.main.volumeSe);

        }
        else if (uiobj == btnSeUp)
        {
            SaveData.main.volumeSe = Mathf.Min(SaveData.main.volumeSe + 1, AppConst.volumeSeMax);
            txtSeVolume.Text = string.Format("{0}", SaveData.main.volumeSe);
        }

        AudioManager.main.PlaySe("se_cursor");
    }

    private void RadioBtnDelegate(IUIObject uiobj)
    {
        if (uiobj == btnMileageOn)
        {
            SaveData.main.visibleMileage = btnMileageOn.Value;
        }

        AudioManager.main.PlaySe("se_cursor");
    }

    private void TextFieldDelegate(IKeyFocusable field)
    {
        string okCode = TextMaster.GetText(2);
        bool validCheck = true;

        // Text equal to text 1 skips the character check. Any other text must consist only of
        // characters found in text 2.
        if (txtfPlayerName.Text == TextMaster.GetText(1)){
            // なにもしない
        }else{
            for(int i=0; i < txtfPlayerName.Text.Length; ++i)
            {
                if(!okCode.Contains(txtfPlayerName.Text[i].ToString()))
                {
                    validCheck = false;
                    break;
                }
            }
        }

        if (validCheck)
        {
            // A valid but blank name, such as only spaces, is not stored; the field is reset to
            // the saved name instead.
            if (txtfPlayerName.Text.Trim().Length > 0)
            {
                SaveData.main.playerName = txtfPlayerName.Text;
            }
            else
            {
                txtfPlayerName.Text = SaveData.main.playerName;
            }
        }
        else
        {
            // An invalid name is reverted and explained with text 1103.
            txtfPlayerName.Text = SaveData.main.playerName;
            SceneDialogBox.main.message = TextMaster.GetText(1103);
            SceneDialogBox.main.Show(SceneDialogBox.DialogType.Ok);
        }
    }

    private void ListItemSnappedDelegate(IUIListObject item)
    {
    }
}
