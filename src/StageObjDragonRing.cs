/*
 * A ring at height param[0] that scatters glitter. When the player touches it, it requests a
 * dragon move and is destroyed on its next Update.
 */
using UnityEngine;

public class StageObjDragonRing : MonoBehaviour {
	
	public PackedSprite _sprRing;
	StageObject _stageObject;
	float _originalHeight;
	float _amplitude = 0f;  // 出現しないので動かないことにする
	
	enum State {
		steady,
		finish
	}
	State _state;
	
	float _glitterWait = 0f;
	
	// Use this for initialization
	void Start () {
		_stageObject = GetComponent<StageObject>();
		_originalHeight = _stageObject.param[0];
		_state = State.steady;
	}
	
	// Update is called once per frame
	void Update () {
		
		switch(_state) {
		case State.steady:
			_stageObject.height = _originalHeight + _amplitude * Mathf.Sin(GameStageManager.time*2f);
			break;
		case State.finish:
			Destroy(gameObject);
			break;
		}
		
		// Every half second, glitter is placed at the ring sprite's position shifted right by half
		// its 32-unit width.
		_glitterWait += Time.deltaTime;
		if(_glitterWait > 0.5f) {
			_glitterWait = 0f;
			
			EffGlitter glit = EffectManager.GetGlitter();
			float x = _sprRing.transform.localPosition.x;
			float y = _sprRing.transform.localPosition.y;
			const float w = 32f;
			const float h = 32f;
			const bool isRotate = true;
			glit.Animate(x + w/2f, y, h, isRotate);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player") {
			GamePlayer player = GamePlayer.main;
			player.RequestDragonMove(100);
			// Only the state changes here; Update calls Destroy on its next run.
			_state = State.finish;
		}
	}
}
