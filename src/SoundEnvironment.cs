/*
 * Wraps one AudioSource for ambient sound, reachable through the static instance, which the last
 * Awake sets. The volume and pitch setters write through to the source. Pause and UnPause track
 * environmentSoundPaused; the interstitial variants leave that flag alone.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[RequireComponent(typeof(AudioSource))]
public class SoundEnvironment : MonoBehaviour {

	public AudioSource audioSource;
	public bool playOnStart;

	public bool environmentSoundPaused;

	public static SoundEnvironment instance = null;

	public bool initialVolumeFromPreference;

	public float _volume;
	public float _pitch;
	public float volume {
		get {
			return _volume;
		}
		set
		{
			audioSource.volume = value;
			_volume = value;
		}
	}

	public float pitch
	{
		get
		{
			return _pitch;
		}
		set
		{
			audioSource.pitch = value;
			_pitch = value;
		}
	}

	void Awake ()
	{
		instance = this;
		audioSource = GetComponent<AudioSource>();
		// Pushes the inspector value to the source, since the field alone does not.
		volume = _volume;

		// A stored SoundVolume of 0 pauses at once. initialVolumeFromPreference then takes the
		// stored volume, or the current one if none is stored.
		if (ObscuredPrefs.GetFloat ("SoundVolume", GlobalStaticVariables.soundDefaultVolume) == 0) {
			Pause ();
		}

		if (initialVolumeFromPreference)
			volume = ObscuredPrefs.GetFloat ("SoundVolume", volume);
	}

	void Start ()
	{
		if (playOnStart) {
			Play ();
		}
	}

	public void Pause ()
	{
		audioSource.Pause ();
		environmentSoundPaused = true;
	}

	public void UnPause ()
	{
		audioSource.UnPause ();
		environmentSoundPaused = false;
	}

	public void PauseBecauseOfInterstital ()
	{
		audioSource.Pause ();
	}

	public void UnPauseBecauseOfInterstital ()
	{
		StartCoroutine (InvokeEnumeratorUnPauseAudios ());
	}

	System.Collections.IEnumerator InvokeEnumeratorUnPauseAudios()
	{
		// WaitForSecondsRealtime ignores Time.timeScale, so the 0.1 s delay still passes while the
		// game is paused.
		yield return new WaitForSecondsRealtime(0.1f); 
		audioSource.UnPause();
		yield return null;
	}

	public void Play ()
	{
		audioSource.Play ();
	}

	public void Stop ()
	{
		audioSource.Stop ();
	}

}
