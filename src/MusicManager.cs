using System.Collections;
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Persistent singleton that plays one looping music track per scene on its AudioSource, fades
/// tracks in and out and pauses the music.
/// </summary>
public class MusicManager : MonoBehaviour
{
  // handy method to return one instance of this class (singleton)
  public static MusicManager instance {get; private set;}

  public AudioClip[] tracks; //Music tracks collected from inspector: 0 menus, 1 play.
  public AudioSource audioSource; //AudioSource the tracks play on (taken from this gameobject).

  // -1 means no track is playing, so the first scene that checks actualTrack starts its track.
  public int actualTrack = -1; //Track currently playing.
  public bool musicPaused; //Paused by the player (music volume 0).

  private int fadeId; //Raised by every new track or fade, so an older fade stops changing the volume.

  public float _volume;
  public float volume {
    get {
      return _volume;
    }
    set {
      audioSource.volume = value;
      _volume = value;
    }
  }

  //Ativate singleton.
  public void Awake()
  {
    //check if instance currently exists
    // here we are saying that if we have assigned our instance and it is not this instance itself, destroy this gameObject and return (ie. leave this Awake() method)
    if (instance != null && instance != this)
    {
      Destroy(gameObject);
      return;
    }

    // set our sweet singleton instance to be a reference to this instance (method used in above comments)
    instance = this;
    DontDestroyOnLoad(gameObject);
    //End singleton.

    audioSource = GetComponent<AudioSource>();
    if (audioSource == null) {
      audioSource = gameObject.AddComponent<AudioSource>();
    }
    audioSource.playOnAwake = false;
    audioSource.loop = true;

    volume = ObscuredPrefs.GetFloat("MusicVolume", GlobalStaticVariables.musicDefaultVolume);

    // A saved volume of 0 starts paused; tracks are still set up, so moving the slider resumes them.
    if (volume == 0) {
      Pause();
    }
  }

  //Plays a track from the start, looping, at the current volume.
  public void PlayTrack(int track)
  {
    fadeId++; //Stops a fade still running on the previous track.

    audioSource.Stop();
    audioSource.clip = tracks[track];
    audioSource.loop = true;
    audioSource.volume = volume;
    audioSource.Play();

    // Kept paused while the player has the music off; UnPause resumes this track.
    if (musicPaused) {
      audioSource.Pause();
    }
  }

  //Coroutine: raises the volume from 0 to the set volume over time seconds (realtime, so it also runs while the game is paused).
  public IEnumerator MusicFadeIn(float time, int track)
  {
    int myFadeId = ++fadeId;
    float elapsed = 0;

    audioSource.volume = 0;
    while (elapsed < time) {
      // Another track or fade took over.
      if (myFadeId != fadeId || actualTrack != track) {
        yield break;
      }

      audioSource.volume = volume * (elapsed / time);
      yield return null;
      elapsed += Time.unscaledDeltaTime;
    }

    if (myFadeId == fadeId) {
      audioSource.volume = volume;
    }
  }

  //Coroutine: lowers the volume to 0 over time seconds (realtime), then stops the track.
  public IEnumerator MusicFadeOut(float time)
  {
    int myFadeId = ++fadeId;
    float elapsed = 0;
    float startVolume = audioSource.volume;

    // No track counts as playing from now on, so the next scene starts its own track again, also
    // when this coroutine ends with its scene before the fade is done.
    actualTrack = -1;

    while (elapsed < time) {
      if (myFadeId != fadeId) {
        yield break;
      }

      audioSource.volume = startVolume * (1 - elapsed / time);
      yield return null;
      elapsed += Time.unscaledDeltaTime;
    }

    if (myFadeId == fadeId) {
      audioSource.volume = 0;
      audioSource.Stop();
    }
  }

  public void Pause()
  {
    audioSource.Pause();
    musicPaused = true;
  }

  public void UnPause()
  {
    audioSource.UnPause();
    musicPaused = false;
  }

  /// <summary>
  /// Leaves musicPaused as it is, so the user's pause state survives the interstitial.
  /// </summary>
  public void PauseBecauseOfInterstital()
  {
    audioSource.Pause();
  }

  public void UnPauseBecauseOfInterstital()
  {
    StartCoroutine(InvokeEnumeratorUnPauseAudios());
  }

  private IEnumerator InvokeEnumeratorUnPauseAudios()
  {
    // Realtime wait, so it still resumes when timeScale is 0.
    yield return new WaitForSecondsRealtime(0.1f);
    audioSource.UnPause();
    yield return null;
  }
}
