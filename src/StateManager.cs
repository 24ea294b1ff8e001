/*
 * Two small state machines whose current state is a delegate. StateManager runs its state once per
 * Execute call, but holds back while a time wait or a signal predicate is pending; states set
 * those waits themselves and can count their steps in sequence, which every state change resets to
 * zero. StateManagerAsCoroutine instead yields from Execute, calling a plain state once per frame
 * or running a coroutine state, until neither kind of state is set.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 通常ステートマネージャ
/// </summary>
public class StateManager {

    private Action _stateDelegate;
    private int _sequence;
    private float _waitEndTime;
    private bool _suspended;
    private Func<bool> _pred;

    public StateManager() { }

    /// <summary>
    /// 新規作成＆初期ステートを登録
    /// </summary>
    /// <param name="initialState"></param>
    public StateManager(Action initialState) {
        ChangeState(initialState);
    }

    public void Execute() {
        // Zero means no wait. For example, WaitForSeconds(2) at time 10 holds every call until
        // time 12; that call then clears the wait and runs the state.
        if (_waitEndTime > 0f) {
            if (Time.time >= _waitEndTime) {
                _waitEndTime = 0f;
            } else {
                return;
            }
        }
        // The predicate is polled only after any time wait ends, and it is cleared once it returns
        // true, so one signal gates one resume.
        if (_pred != null) {
            if (_pred() == false) {
                return;
            }
            _pred = null;
        }

        if (_stateDelegate != null) {
            _stateDelegate();
        }
    }

    public void ChangeState(Action state) {
        _stateDelegate = state;
        _sequence = 0;
    }

    public void ClearState() {
        _stateDelegate = null;
        // Clearing the pending waits keeps a stale one from holding back the next state.
        _waitEndTime = 0.0f;
        _pred = null;
        _sequence = 0;
    }

    /// <summary>
    /// 指定秒後に実行再開
    /// </summary>
    public void WaitForSeconds(float seconds) {
        _waitEndTime = Time.time + seconds;
    }

    /// <summary>
    /// 指定関数が true を返したら実行再開
    /// </summary>
    public void WaitForSignal(Func<bool> pred) {
        _pred = pred;
    }

    /// <summary>
    /// ステートが無いかどうか
    /// </summary>
    public bool stateIsNull {
        get { return _stateDelegate == null; }
    }

    public int sequence {
        get { return _sequence; }
        set { _sequence = value; }
    }

    public bool suspended {
        get { return _suspended; }
        set { _suspended = value; }
    }

    public Action current {
        get { return _stateDelegate; }
    }
}

/// <summary>
/// コルーチン対応ステートマネージャ
/// </summary>
public class StateManagerAsCoroutine {

    private Action _stateDelegate;
    private Func<IEnumerator> _stateCoroutine;
    private int _sequence;

    public StateManagerAsCoroutine() {}

    public IEnumerator Execute() {
        while (true) {
            if (_stateDelegate != null) {
                _stateDelegate();
                yield return null;
            } else if (_stateCoroutine != null) {
                // The factory is called again on each pass, so a finished coroutine state starts
                // over until the state changes.
                yield return _stateCoroutine();
            } else {
                break;
            }
        }
    }

    public void ChangeState(Action state) {
        _stateDelegate = state;
        _stateCoroutine = null;
        _sequence = 0;
    }

    public void ChangeStateAsCoroutine(Func<IEnumerator> state) {
        _stateCoroutine = state;
        _stateDelegate = null;
        _sequence = 0;
    }

    public int sequence {
        get { return _sequence; }
        set { _sequence = value; }
    }
}
