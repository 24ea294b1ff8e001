/*
 * Runs the arcade result screen. Show resets the state and starts WorkerScore on a WorkerManager,
 * which Update advances each frame. The sequence picks a comment and music from _scoreRank and
 * shows the mileage. It plays the caption, score and rider animations, then waits for a 3-second
 * timeout or a screen tap. In the full version it then shows unlock and achievement dialogs and
 * saves. Finally it reveals the back, retry and social controls and waits until BtnDelegate stores
 * a Result; callers read result once completed turns true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneResultArcade : MonoBehaviour
{
    public enum Result : int {
        None = -1,
        Back = 0,
        Retry = 1,

        Count,
    }

    public bool hideAtStart = false;

    public UIButton btnBack;
    public UIButton btnRetry;
    public UIButton btnScreen;

    public CtrlBanner bannerButton;

    public CtrlArcadeRecordBoard ctrlRanking;

    public SpriteText txtMileage;
    public GameObject objScore;

    public SceneSocial sceneSocial;

    /// <summary>
    /// Distance shown as "&lt;n&gt;m" and handed to sceneSocial as its score. It is set through
    /// recordMileage and read by WorkerScore when the sequence runs.
    /// </summary>
    [SerializeField]
    private int _recordMileage = 0;
    /// <summary>
    /// A value of 1 selects the best-score comment and the high-score music; any other value gets
    /// the ordinary ones.
    /// </summary>
    [SerializeField]
    private int _scoreRank = 0;

    /// <summary>
    /// Turns true only at the end of WorkerScore, after a button has set _result; Initialize clears
    /// it.
    /// </summary>
    private bool _completed = false;

    private WorkerManager _worker = new WorkerManager();
    private Result _result = Result.None;


    private void Start()
    {
        btnBack.SetValueChangedDelegate(BtnDelegate);
        btnRetry.SetValueChangedDelegate(BtnDelegate);
        // btnScreen is routed to BtnDelegate, but BtnDelegate has no branch for it. Its press is
        // noticed instead by polling controlState in WorkerGameOverAnim.
        btnScreen.SetValueChangedDelegate(BtnDelegate);

        if (hideAtStart) {
            Hide();
        }else{
            Show();
        }

        DebugEx.LogMethod(1, this);
    }

    private void Update()
    {
        _worker.Update();
    }


    private IEnumerator WorkerGameOverAnim()
    {
        // Each piece starts a 0.3-second linear position animation by the given x offset, one
        // frame apart.
        EZAnimEx.AnimatePositionComeBy(GameObjectEx.FindChild(gameObject, "theCaption/sprGameOver"), new Vector3(-960, 0, 0), EZAnimation.linear, 0.3f);
        yield return null;
        GameObject theScore = GameObjectEx.FindChild(gameObject, "theScore");
        // Show deactivated every child, so the score block must be switched on before its
        // animation runs.
        theScore.SetActiveRecursively(true);
        EZAnimEx.AnimatePositionComeBy(theScore, new Vector3(800, 0, 0), EZAnimation.linear, 0.3f);
        yield return null;
        GameObject objFourze = GameObjectEx.FindChild(gameObject, "sprRider");
        EZAnimEx.AnimatePositionComeBy(objFourze, new Vector3(-600, 0, 0), EZAnimation.linear, 0.3f);

        yield return Worker.WaitForSeconds(0.5f);

        btnScreen.gameObject.active = true;
        // Runs a separate 3-second timer so the wait below ends on whichever comes first: the
        // timeout or a press on btnScreen.
        Worker waitWorker = _worker.AddWorker(Worker.WaitForSeconds(3));
        yield return Worker.WaitForTrue(()=>{
            return (waitWorker.completed) || (btnScreen.controlState == UIButton.CONTROL_STATE.ACTIVE);
        });

        // Removes the timer in case the tap ended the wait before the timer finished.
        _worker.RemoveWorker(waitWorker);

        btnScreen.gameObject.active = false;

        // Unlocks, achievements and the save happen only in the full version, after the tap or
        // timeout.
        if(SaveData.main.IsTrialVersion() == false){
            yield return WorkerCheckUnlock(4f);
            yield return WorkerCheckAchievements();
            SaveData.main.Save();
        }

        
        // Switches off the rider, caption and score block at the end of the animation sequence.
        objFourze.active = false;
        GameObjectEx.FindChild(gameObject, "theCaption").SetActiveRecursively(false);
        objScore.SetActiveRecursively(false);
    }

    IEnumerator WorkerScore()
    {

        // コメント
        if(GameCommentView.main != null){
            // Rank 1 gets the best-score comment; every other rank or mileage falls through to the
            // same end comment.
            if(_scoreRank == 1){
                GameCommentView.main.SetCategorizedComment(CommentMaster.Category.ArcadeBest, true);
            }else if((_scoreRank >= 2) && (_scoreRank <= 3)){
                GameCommentView.main.SetCategorizedComment(CommentMaster.Category.ArcadeEnd, true);
            }else if(_recordMileage < 1000){
                GameCommentView.main.SetCategorizedComment(CommentMaster.Category.ArcadeEnd, true);
            }else{
                GameCommentView.main.SetCategorizedComment(CommentMaster.Category.ArcadeEnd, true);
            }
        }

        // BGM再生
        if(_scoreRank == 1){
            AudioManager.main.PlayBgm("jg_result_hiscore");
        }else{
            AudioManager.main.PlayBgm("jg_result");
        }

        // ボタンの有効化
        UIControlEx.SetEnableAllChildren(gameObject, true);

        UpdateRecordMileage();

        yield return WorkerGameOverAnim();

        btnBack.gameObject.active = true;
        btnRetry.gameObject.active = true;

        // The social panel is activated and bound for score posting with Initialize(true) before
        // score is set. The setter clamps, so 123456 would be stored as 99999.
        sceneSocial.gameObject.SetActiveRecursively(true);
        sceneSocial.Initialize(true);
        sceneSocial.score = _recordMileage;

        // Trial builds hide retry and keep the banner; full builds hide the banner.
        if (SaveData.main.IsTrialVersion()){
            btnRetry.Hide(true);
        }else{
            bannerButton.Hide(true);
        }

        // Cleared so the wait below ends only on a Back or Retry press made from this point on.
        _result = Result.None;
        yield return Worker.WaitForTrue(() => {
            return _result != Result.None;
        });

        _completed = true;
    }

    IEnumerator WorkerCheckUnlock(float waitTime)
    {
        // 新難易度開放のチェック
        StageDifficulty checkDiff = SaveData.main.stageDifficulty + 1;
        bool unlocked = SaveData.main.CheckAndFlagUnlock(checkDiff);

        // 最高難易度まで到達している場合はチェックできない　
        if (unlocked)
        {
            AudioManager.main.PlaySe("se_stage_open");

            SceneDialogBox.main.message = string.Format("あたらしいなんいどがかいほうされました", "あたらしいなんいどがかいほうされました");
            SceneDialogBox.main.Show(SceneDialogBox.DialogType.Ok ,false);
            yield return Worker.WaitForTrue(() => { return SceneDialogBox.main.completed; });
        }

        // Hides the dialog whether or not one was shown.
        SceneDialogBox.main.Hide();
    }

    IEnumerator WorkerCheckAchievements()
    {
        // Checks indices 1 through achievementCount - 1. Each newly flagged achievement gets its
        // own dialog, and the loop waits for it to close before checking the next.
        for (var i = 1; i < AppConst.achievementCount; ++i)
        {
            var achieved = SaveData.main.CheckAndFlagAchievement(i);
            if (achieved)
            {
                AudioManager.main.PlaySe("se_award");

                // The heading text 1104 is formatted with the per-achievement text 1000 + i, e.g.
                // text 1003 for i = 3.
                SceneDialogBox.main.message = string.Format(TextMaster.GetText(1104), TextMaster.GetText(1000 + i));
                SceneDialogBox.main.Show(SceneDialogBox.DialogType.Ok, false);

                yield return Worker.WaitForTrue(() => { return SceneDialogBox.main.completed; });
                DebugEx.Log(2, "achieve dialog #{0}", i);
            }
        }

        SceneDialogBox.main.Hide();

        // Reports to Game Center once, after every dialog has closed.
        GameCenterClient.main.ReportAchievements();
    }

    private void UpdateRecordMileage()
    {
        // For example, a mileage of 1520 shows "1520m".
        txtMileage.Text = _recordMileage.ToString() + "m";
    }

    private void Initialize()
    {
        _result = Result.None;
        _completed = false;
    }

    private void BtnDelegate(IUIObject uiobj)
    {
        // Both choices disable every control under this object, so a second press cannot overwrite
        // _result. Other senders, including btnScreen, change nothing.
        if (uiobj == btnBack)
        {
            _result = Result.Back;
            UIControlEx.SetEnableAllChildren(gameObject, false);
            AudioManager.main.PlaySe("se_cancel");
        }
        else if (uiobj == btnRetry)
        {
            _result = Result.Retry;
            UIControlEx.SetEnableAllChildren(gameObject, false);
            AudioManager.main.PlaySe("se_decision");
        }
    }

    public void Show()
    {
        Initialize();

        // Deactivates the whole tree and then reactivates only the root, so WorkerScore can reveal
        // the parts step by step.
        this.gameObject.SetActiveRecursively(false);
        this.gameObject.active = true;

        // 戦績演出
        _worker.SetWorker(WorkerScore());
    }

    public void Hide()
    {
        this.gameObject.SetActiveRecursively(false);
        // Clearing the worker stops any running sequence, so completed stays false until the next
        // Show.
        _worker.Clear();
    }

    //===========================================================
    // プロパティ
    //===========================================================
    public Result result
    {
        get {
            return _result;
        }
    }

    public bool completed
    {
        get { return _completed; }
    }

    /// <summary>
    /// 今回の最高走行距離
    /// </summary>
    public int recordMileage
    {
        get {
            return _recordMileage;
        }
        set
        {
            _recordMileage = value;

        }
    }

    public int scoreRank
    {
        get {
            return _scoreRank;
        }
        set {
            _scoreRank = value;
        }
    }
}
