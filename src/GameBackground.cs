/*
 * Tiles background sprites side by side and scrolls them left as the stage advances and time
 * passes. Once the stage manager is ready, every sprite is placed again each frame.
 */
using UnityEngine;

public class GameBackground : MonoBehaviour
{
    // 参照
    private GameStageManager _stageManager;

    // 背景
    [SerializeField]
    private GameObject[] _sprite;
    private Transform[] _transform;
    private Vector3 _position = Vector3.zero;

    // 一定速度のスクロール速度値
    [SerializeField]
    private float _constantScrollSpeed;

    // 相対スクロール速度値
    [SerializeField]
    private float _releativeScrollRate = 1.0f;

    // スプライトの長さ
    [SerializeField]
    private float _spriteWidth;

    // 背景数
    private int _spriteCount;


    /// <summary>
    /// 相対スクロール速度値プロパティ
    /// </summary>
    public float releativeScrollRate {
        get { return _releativeScrollRate; }
        set { _releativeScrollRate = value; }
    }

    /// <summary>
    /// 一定速度のスクロール速度値プロパティ
    /// </summary>
    public float constantScrollSpeed {
        get { return _constantScrollSpeed; }
        set { _constantScrollSpeed = value; }
    }

    // Use this for initialization
    void Start ()
    {
        _stageManager = GameStageManager.main;

        // With no array assigned, the count stays 0 and Update moves nothing.
        if (_sprite != null) {
            _spriteCount = _sprite.Length;
            _transform = new Transform[_spriteCount];

            for (int i = 0; i < _spriteCount; i++)
            {
                _transform[i] = _sprite[i].transform;
            }
        }
    }
	
	// Update is called once per frame
	public void Update ()
	{
        // Until the stage manager reports ready, the background stays where it is.
        if (_stageManager.ready == false) return;

        // 移動する距離を、総距離とスクロール速度から算定
        float distance = _stageManager.totalRunLength * _releativeScrollRate + _constantScrollSpeed * GameStageManager.time;
        // あまりはRemに入る
        float rem = 0;
        // 事前計算
        MathEx.DivRem(distance, _spriteWidth, out rem);

        for (int i = 0; i < _spriteCount; i++) {
            // Example: width 512 and distance 1300 give rem 276, so three sprites sit at -276, 236
            // and 748. The row slides left and jumps back by one width as rem wraps to 0.
            _position.x = -rem + i * _spriteWidth;
            _transform[i].localPosition = _position;
        }
	}
}
