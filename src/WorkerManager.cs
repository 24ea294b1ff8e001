/*
 * Runs IEnumerator routines by hand rather than through Unity coroutines. The owner calls
 * WorkerManager.Update each frame, which steps every Worker once and drops those whose enumerator
 * is exhausted. A Worker advances its enumerator until it yields something that is not an
 * IEnumerator. A yielded IEnumerator becomes a child Worker that is stepped in the parent's place
 * until it finishes, so nested routines such as the static wait helpers block their caller.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// ワーカーマネージャ
/// </summary>
public class WorkerManager
{
    private const int workerCountForAlert = 4;
    private List<Worker> _workers = new List<Worker>();

    /// <summary>
    /// 全てのワーカーを進める
    /// </summary>
    public void Update()
    {
        // Walking backward lets a finished worker be removed without skipping the one after it;
        // indices a worker's SetWorker or Clear has emptied are passed over.
        for (int i = _workers.Count - 1; i >= 0; --i)
        {
            if (i >= _workers.Count) continue;
            var worker = _workers[i];
            if (worker.Update() == false)
            {
                // Removal is by reference because the step may have added or removed workers and
                // shifted the list; workers added during this pass are first stepped on the next
                // call.
                _workers.Remove(worker);
            }
        }
    }

    /// <summary>
    /// ワーカーをセットしてすべての更新を止める
    /// </summary>
    public Worker SetWorker(IEnumerator func)
    {
        Clear();
        return AddWorker(func);
    }

    /// <summary>
    /// ワーカーを追加する
    /// </summary>
    public Worker AddWorker(IEnumerator func)
    {
        return AddWorker(func, false);
    }

    public Worker AddWorker(IEnumerator func, bool immediate)
    {
        // The count is checked before adding, so the error appears from the fifth worker on, yet
        // the worker is still added.
        if (_workers.Count >= workerCountForAlert)
        {
            Debug.LogError("Too many workers are added.");
        }
        var worker = new Worker(func);
        _workers.Add(worker);
        if (immediate)
        {
            // Runs the first step now, a nested coroutine it yields included.
            worker.Update();
        }
        return worker;
    }

    public Worker AddWorker(IEnumerator func, int workerId)
    {
        if (_workers.Count >= workerCountForAlert)
        {
            Debug.LogError("Too many workers are added.");
        }
        var worker = new Worker(func);
        worker.workerId = workerId;
        _workers.Add(worker);
        return worker;
    }

    public void RemoveWorker(int  removeId)
    {
        // Scanning from the end and stopping at the first match removes only the newest worker
        // with that id; workers given no id have id 0.
        for (int i = _workers.Count-1; i >= 0; --i)
        {
            if (_workers[i].workerId == removeId )
            {
                _workers.RemoveAt(i);
                break;
            }
        }
    }

    public void RemoveWorker(Worker worker)
    {
        _workers.Remove(worker);
    }

    /// <summary>
    /// ワーカーをクリアする
    /// </summary>
    public void Clear()
    {
        // Workers dropped here never finish, so their completed flag stays false.
        _workers.Clear();
    }

    /// <summary>
    /// 空かどうか
    /// </summary>
    public bool isEmpty { get { return _workers.Count == 0; } }
}

/// <summary>
/// ワーカ
/// </summary>
public class Worker
{
    private bool _completed;
    private int _workerId;
    private IEnumerator currentEnum;
    private Worker yieldWorker;

    public Worker(IEnumerator func)
    {
        currentEnum = func;
    }

    public bool Update()
    {
        while (true)
        {
            // When the child finishes, the loop goes on and advances this enumerator within the
            // same call.
            if (yieldWorker != null)
            {
                if (!yieldWorker.Update())
                {
                    yieldWorker = null;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                // 絶えず進める
                if (currentEnum.MoveNext() == false)
                {
                    _completed = true;
                    return false;
                }
                // 戻り値がコルーチンだったら再帰的に処理する
                var ie = currentEnum.Current as IEnumerator;
                if (ie != null)
                {
                    // For example, yielding WaitForSeconds(0) makes a child whose first MoveNext
                    // returns false, so the parent moves on without losing a frame.
                    yieldWorker = new Worker(ie);
                }
                else
                {
                    // 普通の戻り値は一旦抜ける。ワーカーを生き延びさせる
                    return true;
                }
            }
        }
    }

    /// <summary>
    /// 指定した秒を経過時間として処理が止まる
    /// </summary>
    /// <param name="seconds"></param>
    /// <returns></returns>
    public static IEnumerator WaitForSeconds(float seconds)
    {
        while (seconds > 0f)
        {
            // Time.deltaTime is subtracted each frame, and a seconds value of zero or less
            // finishes without yielding at all.
            seconds -= Time.deltaTime;
            yield return null;
        }
    }

    public static IEnumerator WaitForTrue(Func<bool> pred)
    {
        // If the predicate is already true, the routine ends at once without waiting a frame.
        while (pred() == false)
        {
            yield return null;
        }
    }

    public static IEnumerator WaitForWorker(Worker worker)
    {
        while (worker.completed == false)
        {
            yield return null;
        }
    }

    public bool completed { get { return _completed; } }
    public int workerId { get { return _workerId; } set { _workerId = value; } }
}
