/*
 * Applies wind to the player while active. StartEffect enables the object and starts a worker that
 * loops the audio, sets the wind background's scroll direction and pushes the player every frame.
 * EndEffect only raises a flag; the loop then hands off to a stop worker, which silences the
 * audio, waits about a second and deactivates. Initialize stops everything at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// non-singleton
/// </summary>
public class GameWindEffect : MonoBehaviour {
	private AudioSource _audio;
	private GamePlayer _player;
	[SerializeField] GameBackground _wind; //@readOnly
	private float _windForce;
	private float _windForceOnGround;
	private bool _stopping;
	StateManager _state = new StateManager();
	WorkerManager _worker = new WorkerManager();
	
	//@ static
	private static GameWindEffect _main = null;
	
	//@ MonoBehaviour Event
	void Start () {
		_audio = GetComponent<AudioSource>();
		_audio.volume = SaveData.main.GetVolumeSeRate();
		_player = GamePlayer.main;
		_wind.gameObject.SetActiveRecursively(false);
		gameObject.active = false;
		DebugEx.LogMethod(1, this);
	}
	
	void Update() {
		_worker.Update();
	}
	
	//@ Local Method
	public void Initialize() {
		_audio.Stop();
		_worker.Clear();
		_stopping = false;
		gameObject.SetActiveRecursively(false);
	}
	
	IEnumerator WorkerMain() {
		_audio.loop = true;
		_audio.Play();
		
		// A force of zero or more scrolls the background at -800; a negative force scrolls it at
		// 800.
		if(_windForce >= 0) {
			_wind.constantScrollSpeed = -800f;
		} else {
			_wind.constantScrollSpeed =  800f;
		}
		
		
		while (true) {
			GamePlayer player = GamePlayer.main;
			// No push while the player is in, or switching to, the Hurricane style. Otherwise
			// airborne players get _windForce and grounded ones get _windForceOnGround.
			bool isWindNoEffect = player.style == GamePlayer.Style.Hurricane || player.nextStyle == GamePlayer.Style.Hurricane;
			if (!isWindNoEffect) {
				if (_player.jumpCount > 0) {
					_player.RequestMove(_windForce);
				} else {
					_player.RequestMove(_windForceOnGround);
				}
			}
			
			if (_stopping) {
				_worker.SetWorker(WorkerStop());
			}
			
			yield return null;
		}
	}
	
	IEnumerator WorkerStop() {
		_audio.Stop();
		// Waits one second and then one more frame before deactivating.
		yield return Worker.WaitForSeconds(1f);
		yield return null;
		
		gameObject.SetActiveRecursively(false);
	}
	
	//@ Method
	public void StartEffect() {
		_stopping = false;
		
		gameObject.SetActiveRecursively(true);
		_worker.SetWorker(WorkerMain());
	}
	
	public void EndEffect() {
		_stopping = true;
	}
	
	//@ Member Access Method
	public float windForce {
		set {
			_windForce = value;
		}
		get {
			return _windForce;
		}
	}
	
	public float windForceOnGround {
		set {
			_windForceOnGround = value;
		}
		get {
			return _windForceOnGround;
		}
	}
	
	//@ Singleton Method
	void Awake() {
		// statically
		if (_main == null){
			_main = this;
		}
	}
	
	public static GameWindEffect main {get{
			return _main;
	}}

}
