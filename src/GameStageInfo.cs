using UnityEngine;

/// <summary>
/// non-singleton
/// </summary>
public class GameStageInfo : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
