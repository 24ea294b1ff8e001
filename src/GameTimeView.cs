/*
 * Shows the stage manager's run time as minutes, seconds and hundredths. It refreshes at most once
 * every 0.07 s of Time.time, not every frame.
 */
using UnityEngine;
using System;

/// <summary>
/// non-singleton
/// </summary>
[RequireComponent(typeof(SpriteText))]
public class GameTimeView : MonoBehaviour {
	private const float _updateInterval = 0.07f; //@readOnly
	private SpriteText _spriteText;
	private GameStageManager _stageManager;
	private float _nextUpdateTime;
	private float _currentRunTime;
	private TimeSpan _timeSpan = TimeSpan.Zero;
	
	// Use this for initialization
	void Start () {
		_spriteText = GetComponent<SpriteText>();
		_stageManager = GameStageManager.main;
		_currentRunTime = 0f;
		UpdateText();
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time >= _nextUpdateTime) {
			_nextUpdateTime = Time.time + _updateInterval;
			
			_currentRunTime = _stageManager.totalRunTime;
			_timeSpan = TimeSpan.FromSeconds(_currentRunTime);
			UpdateText();
		}
	}
		
	void UpdateText() {
		// Minutes is the TimeSpan minutes component, so it wraps after 59; e.g. 75.456 s shows
		// 01:15:45.
		_spriteText.Text = String.Format("{0:D2}:{1:D2}:{2:D2}",
			_timeSpan.Minutes,
			_timeSpan.Seconds,
			_timeSpan.Milliseconds / 10);
	}
}
