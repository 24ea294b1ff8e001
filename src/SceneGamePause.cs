/*
 * Runs a pause overlay with three buttons that all feed one handler. Show clears the completion
 * flag, activates the object and queues a worker coroutine, which Update advances each frame. The
 * worker resets the buttons, enables input, clears the result and waits until the handler writes a
 * choice. It then waits half a second and raises completed. Callers are expected to poll completed
 * and then read result, and the first instance to wake becomes the static main.
 */
using UnityEngine;
using System.Collections;

public class SceneGamePause : MonoBehaviour
{
    /// <summary>
    /// None means no choice yet; the worker resets to it and loops until the button handler stores
    /// something else.
    /// </summary>
    public enum Result
    {
        None,
        Back,
        Retry,
        Title,
        Stage,
    };

    public UIButton btnStyle;
    public UIButton btnRetry;
    public UIButton btnBack;

    public bool hideAtStart = false;
    public bool hideStage = false;

    // ----------------------------------------
    // member

    private SceneGamePause.Result _result = SceneGamePause.Result.None;
    private bool _completed = false;
    /// <summary>
    /// Holds the coroutines queued by Show; they only advance when Update calls _worker.Update, so
    /// nothing progresses while the object is inactive.
    /// </summary>
    private WorkerManager _worker = new WorkerManager();

    // ----------------------------------------
    // MonoBehaviour functions

    void Start()
    {
        btnStyle.SetValueChangedDelegate(BtnDelegate);
        btnRetry.SetValueChangedDelegate(BtnDelegate);
        btnBack.SetValueChangedDelegate(BtnDelegate);

        if (hideAtStart)
        {
            Hide();
        }
        else
        {
            Show();
        }
    }

    void Update()
    {
        _worker.Update();
    }

    // ----------------------------------------
    // worker function

    private IEnumerator WorkerWaitInput()
    {
        gameObject.SetActiveRecursively(true);

        // reset all buttons
        gameObject.ForEachChildComponentIn<UIButton>(false, (btn) => { btn.SetControlState(UIButton.CONTROL_STATE.NORMAL); });

        // enable main container
        gameObject.SetEnableAllChildren(true);

        _result = Result.None;
        // This wait ends only when BtnDelegate has mapped a pressed button to a non-None value.
        yield return Worker.WaitForTrue(() => { return (_result != Result.None); });

        // wait for animation
        yield return Worker.WaitForSeconds(0.5f);

        // completed is raised half a second after the choice, so a caller that sees it true can
        // read a result that is already final.
        _completed = true;
    }

    // ----------------------------------------
    // private 

    private void BtnDelegate(IUIObject uiobj)
    {
        // Senders are matched by reference: back maps to Back, retry to Retry and the style button
        // to Stage. Any other sender leaves _result as it was, but children are still disabled and
        // the sound still plays.
        if (uiobj == btnBack)
        {
            _result = Result.Back;
        }
        else if (uiobj == btnRetry)
        {
            _result = Result.Retry;
        }
        else if (uiobj == btnStyle)
        {
            _result = Result.Stage;
        }

        // turn off each controls
        gameObject.SetEnableAllChildren(false);

        AudioManager.main.PlaySe("se_decision");
    }

    // ----------------------------------------
    // public 

    public void Show()
    {
        // Cleared first so a caller polling after a second Show does not see the previous round's
        // flag.
        _completed = false;
        gameObject.active = true;

        _worker.AddWorker(WorkerWaitInput());
    }

    public void Hide()
    {
        // Only deactivates; the worker manager is not cleared here, but it gets no Update calls
        // while the object is inactive.
        gameObject.SetActiveRecursively(false);
    }

    public bool completed
    {
        get { return _completed; }
    }

    public Result result
    {
        get { return _result; }
    }

    // ----------------------------------------
    // singleton

    private static SceneGamePause _main = null;

    void Awake()
    {
        // Only the first instance to wake is kept; later instances leave main pointing at the
        // earlier one.
        if (_main == null)
        {
            _main = this;
        }
    }

    public static SceneGamePause main
    {
        get { return _main; }
    }
}
