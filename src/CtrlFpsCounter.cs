/*
 * Counts frames and, each time updateTime seconds have passed, shows on the same object's
 * SpriteText the frame count divided by the real time elapsed since the last refresh.
 */
using UnityEngine;

public class CtrlFpsCounter : MonoBehaviour
{
    private const string _displayStringFormat = "FPS{0,6:F1}";   //Label表示フォーマット

    [SerializeField]
    private float _updateTime = 1.0f; // カウント間隔

    private SpriteText _spriteText; // 表示テキスト
    private float _frameCount;
    private float _prevTime;
    private float _nextTime;
    private float _fpsValue;


    /// <summary>
    /// 最終FPS値プロパティ
    /// </summary>
    public float fps {
        get { return _fpsValue; }
    }

    /// <summary>
    /// カウント間隔
    /// </summary>
    public float updateTime {
        get { return _updateTime; }
        set { _updateTime = value; }
    }

    // Use this for initialization
    void Start ()
    {
        _spriteText = GetComponent<SpriteText>();
	}

	// Update is called once per frame
	void Update ()
    {
        float time = Time.time;
        _frameCount += 1;

        if (time > _nextTime) {
            // Example: 61 frames over 1.02 s gives 59.8, printed as "FPS  59.8" with one decimal
            // right-aligned in six characters. _nextTime starts at 0, so the very first frame
            // already refreshes.
            _fpsValue = _frameCount / (time - _prevTime);
            _spriteText.Text = string.Format(_displayStringFormat, _fpsValue);

            _prevTime = time;
            _nextTime = time + _updateTime;
            _frameCount = 0.0f;
        }
	}
}
