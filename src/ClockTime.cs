/*
 * Keeps a scaled clock that adds Unity's frame delta times timeScale on each Update.
 */
using UnityEngine;

public class ClockTime : MonoBehaviour
{
	private float _time;
	public float time { get { return _time; } }
	
	private float _deltaTime;
	public float deltaTime { get { return _deltaTime; } }

	private bool _reset;
	
	private float _timeScale = 1.0f;
	public float timeScale { set { _timeScale = value; } get { return _timeScale; } }
	
	public ClockTime()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		// Reset only sets a flag. The zeroing happens at the next Update, before that frame's
		// delta is added, so time then equals one scaled delta.
		if(_reset) {
			_time = 0;
			_reset = false;
		}
		
		_deltaTime = Time.deltaTime * _timeScale;
		_time += _deltaTime;
	}
	
	public void Reset()
	{
		_reset = true;
	}
}
