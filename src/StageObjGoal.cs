/*
 * At start it spawns a Rabit-type object at its own grid + 28. When its local x goes below zero,
 * it requests the goal and removes itself.
 */
using UnityEngine;

public class StageObjGoal : MonoBehaviour {
	
	Transform _transform;
	
	void Start () {
		renderer.enabled = DebugPrefs.showsStageObjectIcon;
		_transform = transform;
		StageObject so = GetComponent <StageObject>();
		
		// 旗のスプライト表示
		const int GOAL_FLAG = (int)StageObjectType.Rabit;
		StageObjectCommand cmd = new StageObjectCommand(GOAL_FLAG, so.grid + 28, 0, 0);
		StageObjectManager.main.SpawnObject(ref cmd);
		
	}
	
	void Update () {
		if(_transform.localPosition.x < 0f) {
			GameStageManager.main.RequestGoal();
			Destroy(gameObject);
		}
	}
}
