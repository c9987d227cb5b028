using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Persistent singleton that plays clips through a fixed pool of AudioSource channels and caps
/// concurrent plays per clip name.
/// </summary>
public class SoundManager : MonoBehaviour
{
  // handy method to return one instance of this class (singleton)
  public static SoundManager instance {get; private set;}

  public bool soundOn = true; //Start sound on or off.
  public bool initialVolumeFromPreference = true; //Whether the initial sound volume should come from user preferences.
  public float volume; //Default volume if initialVolumeFromPreference is set to false.
  public string preferenceName; //Player preference key for the sound volume level.

  public List<string> soundNames; //List of sound names.
  public bool useFilenameAsSoundName = true; //Use file name as sound name instead of populating the list of sound names manually.
  public AudioClip[] sounds; //Array of audio clips collected from inspector.
  private Dictionary<string, AudioClip> soundMap = new Dictionary<string, AudioClip>(); //Map of sound names as keys and their corresponding AudioClip as value.
  public int maxSimlutSfxOfOneType; //Maximum number of simultaneously played sounds per one type (name).
  private Dictionary<string, int> currentlyPlayingCount = new Dictionary<string, int>(); //Map of simlut. sound type to number currently played.

  public int numberOfChannels; //Maximum number of sounds that can be played at the same time.
  private AudioSource[] channels; //AudioSource components.
  private int channelIndex; //Internal index.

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

    channels = new AudioSource[numberOfChannels]; //Initialize all SFX audio source channels.

    //Populate the dictionaries and lists with the sounds.
    for (int i = 0; i < sounds.Length; i++)
    {
      // With filename naming, names are appended, so soundNames ends up aligned by index with
      // sounds only if it starts empty; a duplicate clip name makes Add throw.
      if (useFilenameAsSoundName) {
        soundNames.Add(sounds[i].name);
        soundMap.Add(sounds[i].name, sounds[i]);
      }
      else {
        //Use user popuplated names.
        soundMap.Add(soundNames[i], sounds[i]);
      }

      // Both branches key the play counter by soundNames[i], so the manual list needs at least as
      // many entries as sounds.
      currentlyPlayingCount.Add(soundNames[i], 0);
    }

    //Generate GameObjects with AudioSources for each channel.
    for (int i = 0; i < numberOfChannels; i++)
    {
      GameObject go = new GameObject();
      go.name = "Channel" + i;
      go.transform.parent = this.transform;

      AudioSource source = go.AddComponent<AudioSource>();
      source.playOnAwake = false;
      go.GetComponent<AudioSource>().loop = false; //Set loop to false here instead of the inspector.
      channels[i] = go.GetComponent<AudioSource>();
    }

    DontDestroyOnLoad(transform.gameObject); //Keep instances of the gameobjects with script across all levels.

    if (initialVolumeFromPreference) {
      volume = ObscuredPrefs.GetFloat(preferenceName, volume);
    }

    if (ObscuredPrefs.GetFloat("SoundVolume", GlobalStaticVariables.soundDefaultVolume) == 0) {
      soundOn = false;
    }
  }

  //Plays the sound and decrements its play count in the future as a coroutine.
  public void Play(string soundname)
  {
    Play(soundname, volume, 1.0f); //Normal volume and pitch.
  }

  public void Play(string soundname, float volume, float pitch)
  {
    if(!soundMap.ContainsKey(soundname)) {
      return; //Sound by that name does not exist.
    }

    if(soundOn) {
      // The check is strictly greater, so up to maxSimlutSfxOfOneType + 1 copies of one sound can
      // overlap.
      if (currentlyPlayingCount[soundname] > maxSimlutSfxOfOneType) {
        return; //Don't play any more sounds of this type since currently playing sounds of this type reached maxSimlutSfxOfOneType.
      }

      //Do not play any sounds if total currently playing sounds reached numberOfChannels
      int chunkCounted = 0;
      // Walks the ring of channels at most once looking for an idle one; if all numberOfChannels
      // are busy the sound is dropped.
      while (channels[channelIndex].isPlaying && chunkCounted < numberOfChannels) {
        incrementChannelIndex();

        ++chunkCounted;
      }
      if (chunkCounted >= numberOfChannels) {
        return;
      }

      channels[channelIndex].pitch = pitch;
      channels[channelIndex].volume = volume;

      // PlayOneShot takes the volume as its volume scale too, so it is applied both here and on the
      // source.
      //Set remaining per instance props here.
      channels[channelIndex].PlayOneShot(soundMap[soundname], volume);
      currentlyPlayingCount[soundname] ++;
      StartCoroutine("decrementPlayCountInFuture", soundname);

      incrementChannelIndex();
    }
  }

  //Play with a custom volume.
  public void Play(string soundname, float volume)
  {
    Play(soundname, volume, 1.0f); //Normal pitch.
  }

  //Move channels index up one.
  private void incrementChannelIndex()
  {
    if (channelIndex < (channels.Length - 1)) {
      channelIndex ++;
    } else {
      channelIndex = 0;
    }
  }

  //Coroutine.
  private IEnumerator decrementPlayCountInFuture(string soundname)
  {
    // When time is frozen the count is released at once instead of after the clip length, since
    // scaled WaitForSeconds would not finish.
    if (Time.timeScale > 0) {
      yield return new WaitForSeconds(soundMap[soundname].length);
    }

    if (currentlyPlayingCount[soundname] > 0) {
      currentlyPlayingCount[soundname] --;
    }
  }
}
