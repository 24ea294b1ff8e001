using UnityEngine;

/// <summary>
/// Plays music and sound effects through its AudioController elements: element 0 is the BGM,
/// the others take sound effects in turn. Volumes come from SaveData's settings.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public AudioController[] AudioElements;

	private int _nextSeElement = 1;

	private static AudioManager _main = null;

	void Awake()
	{
		if (_main == null) {
			_main = this;
		}
		foreach (AudioController element in AudioElements) {
			element.audioManager = this;
		}
	}

	public void PlayBgm(string name)
	{
		PlayBgm(name, true, 1f);
	}

	/// <summary>
	/// volume is a rate of the BGM volume setting.
	/// </summary>
	public void PlayBgm(string name, bool looping, float volume)
	{
		AudioElements[0].Play(name, looping, volume * SaveData.main.GetVolumeBgmRate(), 1f, 0f);
	}

	public void PlaySe(string name)
	{
		PlaySe(name, 1f, 1f);
	}

	/// <summary>
	/// volume is a rate of the SE volume setting.
	/// </summary>
	public void PlaySe(string name, float volume, float pitch)
	{
		// Sound effects rotate over the elements after the BGM, so a new one cuts the oldest.
		AudioController element = AudioElements[_nextSeElement];
		_nextSeElement = (_nextSeElement % (AudioElements.Length - 1)) + 1;
		element.Stop(0f);
		element.Play(name, false, volume * SaveData.main.GetVolumeSeRate(), pitch, 0f);
	}

	public static AudioManager main
	{
		get { return _main; }
	}
}
