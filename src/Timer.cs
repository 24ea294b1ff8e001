/*
 * Turns per-frame polling into one tick per timeStep seconds; the first Update returns true
 * because the next time starts at zero.
 */
using UnityEngine;

/// <summary>
/// 定時間隔実動作生成
/// </summary>
public class Timer {
    private float _nextTime;
    private float _timeStep = 1.0f;

    public Timer() { }

    public Timer(float timeStep) {
        _timeStep = timeStep;
    }

    /// <summary>
    /// フレーム毎に呼ばれる
    /// </summary>
    /// <returns> タイムステップ毎に true を返す</returns>
    public bool Update() {
        var now = Time.time;
        if (now >= _nextTime) {
            // The next tick is measured from now, so with a step of 1 a late poll at 2.03 moves
            // the next tick to 3.03.
            _nextTime = now + _timeStep;
            return true;
        }
        return false;
    }

    public float timeStep {
        get { return _timeStep; }
        set { _timeStep = value;  }
    }
}
