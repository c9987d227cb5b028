/*
 * Runs a settings screen that loads saved preferences in Awake, pushes them into its sliders,
 * toggles and labels, and writes each change back to ObscuredPrefs. Sound and music sliders run
 * from 0 to 10 on screen and are stored as 0 to 1, and they drive the SoundManager,
 * SoundEnvironment and MusicManager singletons whenever those exist. Shadow, steering and camera
 * changes are announced to the object in backParentGameManagerObject by BroadcastMessage, using
 * the method names set in the inspector. Control schemes are a ring of objects in controlObjs, and
 * only the selected one is active. Closing the panel notifies that object and destroys the panel
 * after a short real-time delay.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsPanel : MonoBehaviour {
    public GameObject backParentGameManagerObject;
    public string methodNameEnvironmentShadows;
    public string methodNameSteeringWheelDegree;
    public string methodNameInvertCameraYAxis;
    public string methodNameControlSelect;
    public string methodNameGameInstructionHelper;
    public Slider sliderSoundVolume;
    public Slider sliderMusicVolume;
    public Image sliderButtonSoundImg;
    public Image sliderButtonMusicImg;
    public Sprite sliderButtonOn;
    public Sprite sliderButtonOff;
    public Toggle toggleAutoGearShift;
    public Toggle toggleEnvironmentShadows;
    public Toggle toggleInvertCameraYAxis;
    public GameObject controlTweak1;
    public Text textSteeringWheelDegree;
    public GameObject[] controlObjs;

    /// <summary>
    /// Index into controlObjs of the active control scheme, and the value saved as
    /// "ActualPlayerControl".
    /// </summary>
    public int actualControlIdx;

    /// <summary>
    /// Setting a Toggle's isOn in Awake raises its value-changed event, so the toggle handlers
    /// return early until Start clears this flag. Without it, loading the panel would play clicks
    /// and broadcast messages.
    /// </summary>
    private bool togglesWaitAtStart = true;

    private void Awake()
    {
        // Stored volumes are 0 to 1 and the slider shows ten times that, so a stored 0.7 becomes
        // slider value 7.
        sliderSoundVolume.value = ObscuredPrefs.GetFloat("SoundVolume", GlobalStaticVariables.soundDefaultVolume) * 10f;
        sliderMusicVolume.value = ObscuredPrefs.GetFloat("MusicVolume", GlobalStaticVariables.musicDefaultVolume) * 10f;

        // A missing key is written as "On" so shadows default to enabled. Any stored value other
        // than "On" turns the toggle off.
        if (ObscuredPrefs.HasKey("EnvironmentShadows") == false)
        {
            ObscuredPrefs.SetString("EnvironmentShadows", "On");
            toggleEnvironmentShadows.isOn = true;
        }
        else if (ObscuredPrefs.GetString("EnvironmentShadows") == "On")
        {
            toggleEnvironmentShadows.isOn = true;

        }
        else
        {
            toggleEnvironmentShadows.isOn = false;
        }


        // Steering lock defaults to 540 degrees and is saved at once, so the label and
        // ButtonChangeSteeringWheelDegree read a stored value.
        if (ObscuredPrefs.HasKey("SteeringWheelDegree") == false)
        {
            ObscuredPrefs.SetInt("SteeringWheelDegree", 540);
        }
        textSteeringWheelDegree.text = ObscuredPrefs.GetInt("SteeringWheelDegree", 540) + "°";

        // The invert and auto-gear toggles are only ever switched on here, so when the key is
        // missing or off they keep the state set in the scene.
        if (ObscuredPrefs.HasKey("InvertCameraYAxis") == true)
        {
            if (ObscuredPrefs.GetInt("InvertCameraYAxis") == 1)
            {
                toggleInvertCameraYAxis.isOn = true;
            }
        }

        if (ObscuredPrefs.HasKey("AutoGearShift") == true)
        {
            if (ObscuredPrefs.GetString("AutoGearShift") == "On")
            {
                toggleAutoGearShift.isOn = true;
            }
        }

        // The saved index must lie within controlObjs, because it is used to index the array
        // directly.
        int actualControlIdx = ObscuredPrefs.GetInt("ActualPlayerControl");
        controlObjs[actualControlIdx].SetActive(true);

        this.actualControlIdx = actualControlIdx;

        // Shows or hides controlTweak1 to match the restored scheme.
        ControlTweaks();
    }

    private void Start()
    {
        togglesWaitAtStart = false;
    }

    /// <summary>
    /// Does nothing without a SoundManager. Otherwise it applies and saves the volume, and slider
    /// value 0 also marks sound off and pauses the environment sound.
    /// </summary>
    public void CurrentSoundVolume()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.volume = sliderSoundVolume.value / 10f;

            ObscuredPrefs.SetFloat("SoundVolume", sliderSoundVolume.value / 10f);

            if (sliderSoundVolume.value == 0)
            {
                sliderButtonSoundImg.sprite = sliderButtonOff;
                SoundManager.instance.soundOn = false;

            }
            else
            {
                sliderButtonSoundImg.sprite = sliderButtonOn;
                SoundManager.instance.soundOn = true;
            }

            if (SoundEnvironment.instance != null)
            {
                SoundEnvironment.instance.volume = sliderSoundVolume.value / 10f;

                if (sliderSoundVolume.value == 0)
                {
                    SoundEnvironment.instance.Pause();
                }
                else
                {
                    SoundEnvironment.instance.UnPause();
                }
            }
        }
    }

    /// <summary>
    /// Unpauses the music while the slider moves, so each change can be heard. Pausing at zero is
    /// left to CurrentMusicVolumePointerUp.
    /// </summary>
    public void CurrentMusicVolume()
    {
        if (MusicManager.instance != null)
        {
            MusicManager.instance.UnPause();
            MusicManager.instance.volume = sliderMusicVolume.value / 10f;
            ObscuredPrefs.SetFloat("MusicVolume", sliderMusicVolume.value / 10f);

            if (sliderMusicVolume.value == 0)
            {
                sliderButtonMusicImg.sprite = sliderButtonOff;

            }
            else
            {
                sliderButtonMusicImg.sprite = sliderButtonOn;
            }
        }
    }

    public void CurrentMusicVolumePointerUp()
    {
        if (MusicManager.instance != null)
        {
            if (sliderMusicVolume.value == 0)
            {
                MusicManager.instance.Pause();
            }
            else
            {
                MusicManager.instance.UnPause();
            }
        }
    }

    private void ClickSound()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.Play("click");
        }
    }

    public void ButtonCloseSettingsPanel()
    {
        ClickSound();

        if (backParentGameManagerObject != null)
        {
            // Each broadcast passes false as its argument to the methods named in the inspector
            // and to "PrefabPanelClosed".
            backParentGameManagerObject.BroadcastMessage(methodNameControlSelect, false);
            backParentGameManagerObject.BroadcastMessage(methodNameGameInstructionHelper, false);

            backParentGameManagerObject.BroadcastMessage("PrefabPanelClosed", false);
        }

        // The delay is in unscaled time, so the panel still closes when Time.timeScale is 0.
        StartCoroutine(InvokeEnumeratorDestroy());
    }

    public void ToggleEnvironmentShadows()
    {
        if (togglesWaitAtStart == true)
        {
            return;
        }

        ClickSound();

        if (toggleEnvironmentShadows.isOn)
        {
            ObscuredPrefs.SetString("EnvironmentShadows", "On");
        }
        else
        {
            ObscuredPrefs.SetString("EnvironmentShadows", "Off");
        }

        if (backParentGameManagerObject != null)
        {
            backParentGameManagerObject.BroadcastMessage(methodNameEnvironmentShadows, false);
        }
    }

    /// <summary>
    /// Alternates between 540 and 360 degrees. Any other stored value is left as it is, and the
    /// label and broadcast still run.
    /// </summary>
    public void ButtonChangeSteeringWheelDegree()
    {
        ClickSound();

        if (ObscuredPrefs.GetInt("SteeringWheelDegree", 540) == 540)
        {
            ObscuredPrefs.SetInt("SteeringWheelDegree", 360);
        }
        else if (ObscuredPrefs.GetInt("SteeringWheelDegree", 540) == 360)
        {
            ObscuredPrefs.SetInt("SteeringWheelDegree", 540);
        }

        textSteeringWheelDegree.text = ObscuredPrefs.GetInt("SteeringWheelDegree", 540) + "°";

        if (backParentGameManagerObject != null)
        {
            backParentGameManagerObject.BroadcastMessage(methodNameSteeringWheelDegree, false);
        }
    }

    public void ToggleInvertCameraYAxis()
    {
        if (togglesWaitAtStart == true)
        {
            return;
        }

        ClickSound();

        if (toggleInvertCameraYAxis.isOn)
        {
            ObscuredPrefs.SetInt("InvertCameraYAxis", 1);
        }
        else
        {
            ObscuredPrefs.SetInt("InvertCameraYAxis", 0);
        }

        if (backParentGameManagerObject != null)
        {
            backParentGameManagerObject.BroadcastMessage(methodNameInvertCameraYAxis, false);
        }
    }

    /// <summary>
    /// Hides the current scheme, steps back with wrap-around (0 goes to controlObjs.Length - 1),
    /// then saves and shows the new one.
    /// </summary>
    public void ButtonSelectControlArrowLeft()
    {
        ClickSound();

        controlObjs[actualControlIdx].SetActive(false);
        actualControlIdx--;

        if (actualControlIdx < 0)
        {
            actualControlIdx = controlObjs.Length - 1;
        }

        ObscuredPrefs.SetInt("ActualPlayerControl", actualControlIdx);

        controlObjs[actualControlIdx].SetActive(true);

        ControlTweaks();
    }

    /// <summary>
    /// Same as the left arrow but steps forward, so the last index wraps to 0.
    /// </summary>
    public void ButtonSelectControlArrowRight()
    {
        ClickSound();

        controlObjs[actualControlIdx].SetActive(false);
        actualControlIdx++;

        if (actualControlIdx > controlObjs.Length - 1)
        {
            actualControlIdx = 0;
        }

        ObscuredPrefs.SetInt("ActualPlayerControl", actualControlIdx);

        controlObjs[actualControlIdx].SetActive(true);

        ControlTweaks();

    }

    /// <summary>
    /// Schemes 0 to 3 show controlTweak1 and every higher index hides it.
    /// </summary>
    private void ControlTweaks()
    {
        if (actualControlIdx > 3)
        {
            controlTweak1.SetActive(false);
        }
        else
        {
            controlTweak1.SetActive(true);
        }
    }

    /// <summary>
    /// Only saves the setting. Nothing is broadcast, unlike the other toggles.
    /// </summary>
    public void ToggleAutoGearShift()
    {
        if (togglesWaitAtStart == true)
        {
            return;
        }

        ClickSound();

        if (toggleAutoGearShift.isOn)
        {
            ObscuredPrefs.SetString("AutoGearShift", "On");
        }
        else
        {
            ObscuredPrefs.SetString("AutoGearShift", "Off");
        }
    }


    public void CheckForUpdates()
    {
        ClickSound();

        StartCoroutine(InvokeEnumerator("market://details?id=com.ixmelix.parking"));
    }

    /// <summary>
    /// Waits 0.1 seconds of real time before opening the URL.
    /// </summary>
    private IEnumerator InvokeEnumerator(string url)
    {
        yield return (new WaitForSecondsRealtime(0.1f));
        Application.OpenURL(url);
        yield return null;
    }


    private IEnumerator InvokeEnumeratorDestroy()
    {
        yield return (new WaitForSecondsRealtime(0.1f));
        Destroy(this.gameObject);
        yield return null;
    }
}
