/*
 * Shown or hidden according to a debug setting. Once its local x goes below zero, it shows comment
 * param[0] in the comment view, if one exists, and removes itself.
 */
using UnityEngine;

public class StageObjComment : MonoBehaviour {
	
	Transform _transform;
	int _commentID;
	
	void Start () {
		renderer.enabled = DebugPrefs.showsStageObjectIcon;
		_transform = transform;
		StageObject so = GetComponent<StageObject>();
		_commentID = so.param[0];
	}
	
	void Update () {
		if(_transform.localPosition.x < 0f) {
			if(GameCommentView.main != null) {
				GameCommentView.main.ChangeComment(_commentID);
			}
			Destroy(gameObject);
		}
	}
	
	public int commentID {
		set {
			_commentID = value;
		}
		get {
			return _commentID;
		}
	}
}
