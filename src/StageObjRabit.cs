/*
 * Every frame it sets its height from the stage sequence at its own grid. At start it raises maxX
 * to 2048, and it calls DebugEx.LogMethod on both start and destroy.
 */
using UnityEngine;

/// <summary>
/// うさぎ
///		ステージの地形にそった高さを取る
/// </summary>
public class StageObjRabit : MonoBehaviour {
	
	IStageSequence _stageSequence;
	
	StageObject _stageObject;
	
	void Start () {
		_stageSequence = GameStageManager.main.stageSequence;
		_stageObject = GetComponent<StageObject>();
		
		_stageObject.maxX = 2048;
		
		DebugEx.LogMethod(1, this);
	}
	
	void Update () {
		
		_stageObject.height = _stageSequence.GetHeight(_stageObject.grid);
		
	}
	
	void OnDestroy() {
		DebugEx.LogMethod(1, this);
	}
}
