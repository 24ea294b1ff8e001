/*
 * Bobs around the height in param[0] and, when the player touches it, requests damage and destroys
 * itself.
 */
using UnityEngine;

/*
 *	触れるとダメージを受ける
 */
public class StageObjBomb : MonoBehaviour {
	
	StageObject _stageObject;
	float _originalHeight;
	float _amplitude = 6f;
	
	// Use this for initialization
	void Start () {
		_stageObject = GetComponent<StageObject>();
		_originalHeight = _stageObject.param[0];
	}
	
	// Update is called once per frame
	void Update () {
		// Height swings ±6 around the base, with a period of π seconds.
		_stageObject.height = _originalHeight + _amplitude * Mathf.Sin(GameStageManager.time*2f);
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player") {
			GamePlayer player = GamePlayer.main;
			player.RequestDamage();
			Destroy(gameObject);
		}
	}
}
