/*
 * Reads a command from param[0] and an argument from param[1]. Once its local x goes below zero,
 * it runs the command on GameRival.main, if present, and destroys itself.
 */
using UnityEngine;

/// <summary>
/// ライバルのイベント配置オブジェクト
/// </summary>
public class StageObjRival : MonoBehaviour {
	
	public enum CommandType {
		Spawn,
		Exit
	}
	
	public CommandType commandType { get; set; }
	int _param;
	
	Transform _transform;
	
	void Start () {
		renderer.enabled = DebugPrefs.showsStageObjectIcon;
		StageObject so = GetComponent <StageObject>();
		// A param[0] of 0 means Spawn and 1 means Exit. Any other value matches no case, so
		// nothing runs, but the object is still destroyed.
		commandType = (CommandType)so.param[0];
		_param = so.param[1];
		_transform = transform;
	}
	
	void Update () {
		// 座標監視
		if(_transform.localPosition.x < 0f) {
			switch(commandType) {
			case CommandType.Spawn:
				CommandSpawn();
				break;
			case CommandType.Exit:
				CommandExit();
				break;
			}
			
			Destroy(gameObject);
		}
	}
	
	void CommandSpawn() {
		if(GameRival.main != null) {
			GameRival.main.RequestExitAndRespawn(_param);
		}
	}
	
	void CommandExit() {
		if(GameRival.main != null) {
			GameRival.main.RequestExit();
		}
	}
	
}
