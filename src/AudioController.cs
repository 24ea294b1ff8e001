/*
 * Plays one named clip at a time through an AudioSource that it adds to its own GameObject in
 * Awake. Play and Stop set the fade state: start and end volume, duration and elapsed time. Update
 * then moves the volume linearly toward the end value until the fade ends. A fade-out started by
 * Stop also halts playback once the volume reaches zero. The name of the current clip is kept, so
 * a second Play with the same name only changes the volume.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
	private AudioManager	_audioManager;
	private AudioSource		_audioSource;
	
	
	private float			_fadeTime;
	private float			_elapsedTime;
	private float			_startVolume;
	private float			_endVolume;
	
	private bool			_fadeRunning;
	
	/// <summary>
	/// Only a fading Stop sets this, so a fade-in whose end volume is zero leaves the source
	/// playing.
	/// </summary>
	private bool			_stopWhenVolumeZero;
	
	private string			_playingAudio;
	
	void Awake()
	{
		_audioSource = gameObject.AddComponent<AudioSource>();
	}
	
	
	void Update()
	{
		if ( _fadeRunning )
		{
			_elapsedTime += Time.deltaTime;
			// The clamp holds t at exactly 1 once the elapsed time passes the duration. For
			// example, 1.2 s into a 1 s fade gives t = 1, which is what the equality test below
			// depends on.
			float t = Mathf.Clamp01(_elapsedTime / _fadeTime);
			float volume = Mathf.Lerp(_startVolume, _endVolume, t);
			_audioSource.volume = volume;
			
			// フェード完了
			if ( t == 1.0f )
			{
				_fadeRunning = false;
				if ( volume == 0 && _stopWhenVolumeZero )
				{
					_audioSource.Stop();
					_stopWhenVolumeZero = false;
				}
			}
		}
	}
	
	public void Play( string name, bool looping, float volume, float pitch, float fadetime )
	{
		// 違う名前なら演奏開始
		if ( name != _playingAudio )
		{
			AudioClip	clip = Resources.Load( "Audios/" + name, typeof(AudioClip) ) as AudioClip;
			_audioSource.clip = clip;
			_audioSource.pitch = pitch;
			_audioSource.loop = looping;
			_audioSource.Play();
			
			_playingAudio = name;
			
			if ( fadetime == 0.0f )
			{
				_fadeRunning = false;
				_fadeTime = 0.0f;
				_audioSource.volume = volume;
			}
			else
			{
				// fade test
				_elapsedTime = 0.0f;
				_fadeRunning = true;
				_fadeTime = fadetime;
				_startVolume = 0.0f;
				_endVolume = volume;
				_stopWhenVolumeZero = false;
				
				_audioSource.volume = 0.0f;
			}
		}
		else
		{
			_audioSource.volume = volume;
			_endVolume = volume;
		}
	}
	
	public void Stop( float fadetime )
	{
		_fadeTime = fadetime;
		_elapsedTime = 0.0f;
		
		// フェードアウトせずいきなりストップ
		if ( fadetime == 0.0f )
		{
			_fadeRunning = false;
			_audioSource.Stop();
		}
		// フェードで停止
		else
		{
			_fadeRunning = true;
			// The fade-out starts from the current volume, so a Stop during a fade-in ramps down
			// from the partial level.
			_startVolume = _audioSource.volume;
			_endVolume = 0.0f;
			_stopWhenVolumeZero = true;
		}
		
		_playingAudio = string.Empty;
	}
	
	public AudioManager audioManager
	{
		get
		{
			return _audioManager;
		}
		
		set
		{
			_audioManager = value;
		}
	}
	
	public AudioSource audioSource
	{
		get
		{
			return _audioSource;
		}
	}
}
