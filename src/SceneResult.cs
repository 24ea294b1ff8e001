/*
 * Drives the result screen after a run. Start wires the buttons and calls Show, which resets the
 * flags and installs WorkerScore. Start then sets trial-dependent buttons, picks the difficulty
 * sprite and moves the header, footer, caption, beats and score panels away from their positions.
 * It also makes the fade-in sprites transparent. WorkerScore plays music, fills the texts and
 * fades the screen in. It runs the slide-back animation, unlock and achievement dialogs and a
 * save, activates the social panel and waits for a button. The button handler sets the result and
 * loads the next scene.
 */
using UnityEngine;
using System.Collections;

public class SceneResult : MonoBehaviour
{
    /// <summary>
    /// None is -1, so Back is 0, Retry is 1 and Count is 2.
    /// </summary>
    public enum Result
    {
        None = -1,
        Back,
        Retry,
        Count
    };
    public bool hideAtStart = false;

    public UIButton btnBack;
    public UIButton btnRetry;
    public UIButton btnScreen;
    public UIButton btnSubmit;
    public CtrlBanner bannerButton;

    public SpriteText txtMileage;
    public SpriteText txtBeats;

    public GameObject objBeats;
    public GameObject objScore;

    public SceneSocial sceneSocial;

    /// <summary>
    /// 1 selects the high-score music and shows the "new" sprite in WorkerScore; any other value
    /// gets the normal result music.
    /// </summary>
    [SerializeField]
    private int _scoreRank = 0;

    [SerializeField]
    private PackedSprite _sprRetryEffect;

    [SerializeField]
    private PackedSprite _sprRider;

    [SerializeField]
    private GameObject _objHeader;

    [SerializeField]
    private GameObject _objHooter;

    [SerializeField]
    private GameObject _objCaption;

    [SerializeField]
    private SpriteRoot[] _fadeInSprites;

    [SerializeField]
    private PackedSprite[] _sprDiffculty;

    public PackedSprite sprNew;

    // ----------------------------------------
    // member

    private bool _completed = false;
    private WorkerManager _worker = new WorkerManager();

    private Result _result = Result.None;

    static readonly Color _colFill = new Color(1f, 1f, 1f, 1f);
    static readonly Color _colTransparent = new Color(1f, 1f, 1f, 0f);

    // ----------------------------------------
    // MonoBehaviour functions

    void Start()
    {
        btnBack.SetValueChangedDelegate(BtnDelegate);
        btnRetry.SetValueChangedDelegate(BtnDelegate);
        btnScreen.SetValueChangedDelegate(BtnDelegate);
        btnSubmit.AddValueChangedDelegate(BtnDelegate);

        // Show only installs the worker; its first step runs from Update, after the rest of Start
        // has already moved the panels away.
        Show();

        DebugEx.LogMethod(1, this);

        if (SaveData.main.IsTrialVersion())
        {
            // Trial runs hide Retry; full versions hide the banner instead.
            btnRetry.Hide(true);
        }
        else
        {
            bannerButton.Hide(true);
        }

        for (int i = 0; i < _sprDiffculty.Length; ++i)
        {
            // Shows only the sprite whose index equals the saved difficulty cast to int.
            _sprDiffculty[i].Hide(i != (int)SaveData.main.stageDifficulty);
        }
        _sprRider.Hide(true);

        Vector3 pos = _objHeader.transform.localPosition;
        // Offsets undone later in WorkerGameOverAnim: header up 109 and footer down 86 are
        // replaced by absolute y 320 and -320, and caption right 960, beats and score left 960 are
        // moved back by the same 960.
        _objHeader.transform.localPosition = new Vector3(pos.x, pos.y + 109f, pos.z);

        pos = _objHooter.transform.localPosition;
        _objHooter.transform.localPosition = new Vector3(pos.x, pos.y - 86f, pos.z);

        pos = _objCaption.transform.localPosition;
        _objCaption.transform.localPosition = new Vector3(pos.x + 960f, pos.y, pos.z);

        pos = objBeats.transform.localPosition;
        objBeats.transform.localPosition = new Vector3(pos.x - 960f, pos.y, pos.z);

        pos = objScore.transform.localPosition;
        objScore.transform.localPosition = new Vector3(pos.x - 960f, pos.y, pos.z);

        for (int i = 0; i < _fadeInSprites.Length; ++i)
        {
            _fadeInSprites[i].SetColor(_colTransparent);
        }
    }

    void Update()
    {
        _worker.Update();
    }

    // ----------------------------------------
    // worker functions

    private IEnumerator WorkerGameOverAnim()
    {
        _sprRider.Hide(false);

        Vector3 pos = _sprRider.transform.localPosition;
        // The rider slides in from 350 units to its left to its scene position over 0.2 seconds.
        AnimatePosition.Do(_sprRider.gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3(pos.x - 350f, pos.y, pos.z), pos, EZAnimation.linear, 0.2f, 0.0f, null, null);

        pos = _objHeader.transform.localPosition;
        AnimatePosition.Do(_objHeader, EZAnimation.ANIM_MODE.FromTo, pos, new Vector3(pos.x, 320f, pos.z), EZAnimation.linear, 0.1f, 0.0f, null, null);

        pos = _objHooter.transform.localPosition;
        AnimatePosition.Do(_objHooter, EZAnimation.ANIM_MODE.FromTo, pos, new Vector3(pos.x, -320f, pos.z), EZAnimation.linear, 0.1f, 0.0f, null, null);

        // 0.3 seconds outlasts both the 0.1-second header and footer moves and the 0.2-second
        // rider slide.
        yield return Worker.WaitForSeconds(0.3f);

        pos = _objCaption.transform.localPosition;
        AnimatePosition.Do(_objCaption, EZAnimation.ANIM_MODE.FromTo, pos, new Vector3(pos.x - 960f, pos.y, pos.z), EZAnimation.linear, 0.2f, 0.0f, null, null);

        pos = objBeats.transform.localPosition;
        AnimatePosition.Do(objBeats, EZAnimation.ANIM_MODE.FromTo, pos, new Vector3(pos.x + 960f, pos.y, pos.z), EZAnimation.linear, 0.2f, 0.0f, null, null);

        pos = objScore.transform.localPosition;
        AnimatePosition.Do(objScore, EZAnimation.ANIM_MODE.FromTo, pos, new Vector3(pos.x + 960f, pos.y, pos.z), EZAnimation.linear, 0.2f, 0.0f, null, null);

        yield return Worker.WaitForSeconds(0.2f);

        // Trial runs skip the unlock and achievement checks and the save.
        if (!SaveData.main.IsTrialVersion())
        {
            yield return WorkerCheckUnlock(4.0f);
            yield return WorkerCheckAchievements();
            SaveData.main.Save();
        }

        // fade in result
        float dur = 0.2f;
        Color col = new Color(1f, 1f, 1f, 0f);
        while (true)
        {
            // Alpha rises by deltaTime / 0.2 each frame; at 60 fps that is about 0.083 per frame,
            // so about 12 frames. The last color set can go slightly past 1 before the break.
            col.a += 1f * (Time.deltaTime / dur);
            for (int i = 0; i < _fadeInSprites.Length; ++i)
            {
                _fadeInSprites[i].SetColor(col);
            }
            if (col.a >= 1f)
                break;
            yield return null;
        }
    }

    private IEnumerator WorkerScore()
    {
        if (_scoreRank == 1)
        {
            sprNew.Hide(false);
            AudioManager.main.PlayBgm("jg_result_hiscore", false, 1f);
        }
        else
        {
            AudioManager.main.PlayBgm("jg_result", false, 1f);
        }

        // Children are enabled before the animations so the buttons can react once the wait for a
        // result begins.
        gameObject.SetEnableAllChildren(true);

        UpdateRecord();
        ScreenFader.main.PlayFadeIn(0.2f);
        yield return Worker.WaitForSeconds(0.2f);
        yield return WorkerGameOverAnim();

        btnBack.gameObject.active = true;
        btnRetry.gameObject.active = true;

        sceneSocial.gameObject.SetActiveRecursively(true);
        sceneSocial.Initialize(true);
        // The social panel is given the run length as its score.
        sceneSocial.score = SaveData.main.stageRunLength;

        _result = Result.None;
        // Ends only when BtnDelegate stores Back or Retry.
        yield return Worker.WaitForTrue(() => { return (_result != Result.None); });

        _completed = true;
    }

    private IEnumerator WorkerCheckUnlock( float waitTime )
    {
        // Checks the difficulty one above the one just played.
        StageDifficulty checkDiff = SaveData.main.stageDifficulty + 1;
        bool unlocked = SaveData.main.CheckAndFlagUnlock( checkDiff );
        if (unlocked)
        {
            AudioManager.main.PlaySe("se_stage_open");
            // Template 1108 receives the difficulty name, whose text id is TID.Difficulty_Lock
            // offset by the difficulty's index.
            SceneDialogBox.main.message = string.Format(TextMaster.GetText(1108), TextMaster.GetText(TID.Difficulty_Lock + (int)checkDiff));
            SceneDialogBox.main.Show(SceneDialogBox.DialogType.Ok, false, SaveData.main.stageFinishStyle);
            yield return Worker.WaitForTrue(() => { return (SceneDialogBox.main.completed); });
        }

        // Runs whether or not a dialog was shown.
        SceneDialogBox.main.Hide();
    }

    private IEnumerator WorkerCheckAchievements()
    {
        // Starts at 1, so index 0 is never checked. Each newly flagged achievement shows its own
        // dialog in turn, and its name is text 1000 + i; for example, achievement 3 uses text
        // 1003.
        for (int i = 1; i < AppConst.achievementCount; ++i)
        {
            bool achieved = SaveData.main.CheckAndFlagAchievement( i );
            if (achieved)
            {
                AudioManager.main.PlaySe("se_award");
                SceneDialogBox.main.message = string.Format(TextMaster.GetText(1104), TextMaster.GetText(1000 + i));
                SceneDialogBox.main.Show(SceneDialogBox.DialogType.Ok, false, SaveData.main.stageFinishStyle);
                yield return Worker.WaitForTrue(() => { return (SceneDialogBox.main.completed); });
                DebugEx.Log(2, "achieve dialog #{0}", i);
            }
        }

        SceneDialogBox.main.Hide();

        // report achievements to game center
        GameCenterClient.main.ReportAchievements();
    }


    // ----------------------------------------
    // private functions

    private void UpdateRecord()
    {
        txtMileage.Text = SaveData.main.stageRunLength.ToString() + "m";
        txtBeats.Text = SaveData.main.stageBeatGhouls.ToString();

        Vector3 pos;

        pos = sprNew.transform.localPosition;
        // Moves the "new" sprite to the mileage text's x minus the rendered width of the text,
        // keeping its y and z.
        pos.x = txtMileage.transform.localPosition.x - txtMileage.GetWidth(txtMileage.Text);
        sprNew.transform.localPosition = pos;
    }

    private void Initialize()
    {
        _result = Result.None;
        _completed = false;
    }

    // ----------------------------------------
    // delegates

    private void BtnDelegate(IUIObject uiobj)
    {
        // btnScreen also reaches this handler but matches no branch, so its presses change
        // nothing.
        if (uiobj == btnBack)
        {
            _result = Result.Back;
            gameObject.SetEnableAllChildren(false);

            AudioManager.main.PlaySe("se_decision");
            // Trial builds return to TitleInformation, full builds to StyleSelect.
            string levelName = SaveData.main.IsTrialVersion() ? "TitleInformation" : "StyleSelect";

            Application.LoadLevel( levelName );
        }
        else if (uiobj == btnRetry)
        {
            _result = Result.Retry;
            gameObject.SetEnableAllChildren(false);

            AudioManager.main.PlaySe("se_decision");
            Application.LoadLevel("GameArcade");
        }
        else if( uiobj == btnSubmit )
        {
            // Submit stores Retry and loads RecordArcade without playing a sound.
            _result = Result.Retry;
            gameObject.SetEnableAllChildren(false);

            Application.LoadLevel( "RecordArcade" );
        }
    }

    // ----------------------------------------
    // public 

    public void Show()
    {
        Initialize();
        _worker.SetWorker(WorkerScore());
    }

    public void Hide()
    {
        gameObject.SetActiveRecursively(false);
        // Clearing the worker makes a later Show start WorkerScore from its beginning.
        _worker.Clear();
    }

    // ----------------------------------------
    // accessor

    public Result result
    {
        get { return _result; }
    }

    public bool completed
    {
        get { return _completed; }
    }

    public int scoreRank
    {
        // Read by WorkerScore when it starts, so a value set after that step has no effect.
        get { return _scoreRank; }
        set { _scoreRank = value; }
    }
}
