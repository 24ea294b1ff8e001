/*
 * Moves its object left in step with the stage's total run length after ScrollStart, keeping y and
 * z. Initialize records the current position and run length as the start point and stops
 * scrolling.
 */
using UnityEngine;

public class ScrollEffect : MonoBehaviour
{
    private GameStageManager _stageManager;
    private Transform _transform;
    private bool _isScroll;

    private int _grid;
    private float _startX;
    private float _startRunLength;

    private float _minX = -100.0f;
    private float _maxX = 1060.0f;
    
    private Vector3 _position = Vector3.zero;


    /// <summary>
    /// 位置Y属性
    /// </summary>
    public float positionY {
        get { return _position.y; }
        set { _position.y = value; }
    }

    /// <summary>
    /// 位置X属性
    /// </summary>
    public float positionX {
        get { return _position.x; }
        set { _position.x = value; }
    }

    /// <summary>
    /// グリッド位置属性
    /// </summary>
    public int grid {
        get { return _grid; }
        set { _grid = value; }
    }

    /// <summary>
    /// XMin属性
    /// </summary>
    public float minX {
        get { return _minX; }
        set { _minX = value; }
    }

    /// <summary>
    /// XMax属性
    /// </summary>
    public float maxX {
        get { return _maxX; }
        set { _maxX = value; }
    }

    void Update()
    {
        // Update reads _stageManager and _transform, which only Initialize sets, so scrolling
        // begins only through ScrollStart.
        if (_isScroll == false) return;

        // Xを、スクロール量を元に算出
        _position.x = _startX - (_stageManager.totalRunLength - _startRunLength);

        // transform反映
        _transform.localPosition = _position;
    }

    /// <summary>
    /// スクロールの初期化
    /// </summary>
    public void Initialize()
    {
        _stageManager = GameStageManager.main;
        _transform = transform;
        _position = _transform.localPosition;
        _startX = _position.x;
        _startRunLength = _stageManager.totalRunLength;

        _isScroll = false;
    }

    /// <summary>
    /// スクロール開始
    /// </summary>
    public void ScrollStart()
    {
        Initialize();
        // Initialize runs first, so the scroll is measured from where the object stands at this
        // call.
        _isScroll = true;
    }
}
