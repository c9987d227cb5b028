/*
 * Counts real device uptime across sessions and unlocks level pack 4 once a fixed amount has
 * accumulated. Awake adds the time passed since the stored baseline to a persisted millisecond
 * counter. It then builds one threshold per stage and starts a real-time loop. Each pass of the
 * loop adds the live uptime delta to the counter. TimersCalc compares that total with the
 * thresholds to mark passed clocks and show a countdown for the current stage. Pausing the app
 * folds the running time into the stored counter.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine; //Using Unity specific features.
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement; //Provide Unity API for dealing with game scenes.

using CodeStage.AntiCheat.ObscuredTypes;

public class Tch : MonoBehaviour
{
  public GameObject[] timerGObjs;
  public GameObject[] timerNextInObjs;
  public Color activeTimeLeftColor;
  public GameObject[] timerTimeLeftGObjs;
  public GameObject[] timerTimeLeftSOGObjs;
  public Text[] timerTimeLeftTextObjs;
  public Color activeClockColor;
  public Image[] imgClockObjs;
  public ObscuredInt totalHours, timerStartHour;
  public ObscuredLong milliSecondsIn18Hours;
  public List<ObscuredLong> milliseconds18HoursX9 = new List<ObscuredLong>();
  public ObscuredInt milliSecondsIn1Minute;
  private ObscuredBool updateTimers = true;
  public float crWaitSeconds;
  private ObscuredLong aTtimeMC = 0;
  private ObscuredLong elapsedTime = 0, tTimeMilliseondsCounter = 0;
  private ObscuredInt lastGreaterCounter = -1;

  public GameObject unlockLevelPack4HeaderObjs;

  void Awake()
  {
    // Once unlocked, no thresholds are built and the loop never starts, so the clock objects stay
    // as they are.
    if (ObscuredPrefs.GetInt("pULP4", 0) == 1) {
      return; //Level pack unlocked.
    }

    //Compensate native tampering.
    if (!ObscuredPrefs.HasKey("elapsedTime")) {
      // On first launch the current uptime becomes the baseline, so the first delta below is zero.
      ObscuredPrefs.SetString("elapsedTime", ElapsedTime().ToString());
    }
    ObscuredLong _elapsedTime = ElapsedTime();
    // Uptime restarts after a reboot, so a stored baseline larger than now is replaced, and only
    // the uptime since boot is added. Example: baseline 5,000,000 and counter 1,000,000, then
    // uptime 200,000 after a reboot, gives counter 1,200,000 and baseline 200,000.
    if (_elapsedTime < Convert.ToInt64(ObscuredPrefs.GetString("elapsedTime")))
    {
      ObscuredPrefs.SetString("elapsedTime", _elapsedTime.ToString());
      tTimeMilliseondsCounter = Convert.ToInt64(ObscuredPrefs.GetString("timeMilliseondsCounter", "0"));
      tTimeMilliseondsCounter += _elapsedTime;
      ObscuredPrefs.SetString("timeMilliseondsCounter", tTimeMilliseondsCounter.ToString());
    }
    elapsedTime = Convert.ToInt64(ObscuredPrefs.GetString("elapsedTime"));
    tTimeMilliseondsCounter = Convert.ToInt64(ObscuredPrefs.GetString("timeMilliseondsCounter", "0"));
    ObscuredLong actualElapsedTime = ElapsedTime();
    // Normal case: baseline 5,000,000 and now 5,600,000 adds 600,000 ms to the counter.
    tTimeMilliseondsCounter += (actualElapsedTime - elapsedTime);
    ObscuredPrefs.SetString("timeMilliseondsCounter", tTimeMilliseondsCounter.ToString());
    ObscuredPrefs.SetString("elapsedTime", actualElapsedTime.ToString());

    //Fill milliseconds18HoursX9 list.
    for (int i = 1; i <= totalHours/timerStartHour; i++) {
      milliseconds18HoursX9.Add(milliSecondsIn18Hours * i);
    }

    elapsedTime = Convert.ToInt64(ObscuredPrefs.GetString("elapsedTime"));
    tTimeMilliseondsCounter = Convert.ToInt64(ObscuredPrefs.GetString("timeMilliseondsCounter", "0"));

    StartCoroutine(UpdateTimers());
  }

  IEnumerator UpdateTimers()
  {
    while (updateTimers)
    {
      // The stored counter plus the uptime since the baseline. Off Android, ElapsedTime is 0, so
      // this total never grows.
      aTtimeMC = tTimeMilliseondsCounter + (ElapsedTime() - elapsedTime);
      TimersCalc();
      yield return new WaitForSecondsRealtime(crWaitSeconds);
    }

    yield return null;
  }

  void TimersCalc()
  {
    ObscuredInt greaterCounter = 0;

    // Counts thresholds strictly exceeded, in order, stopping at the first one not yet reached.
    for (int i = 0; i < milliseconds18HoursX9.Count; i++)
    {
      if (aTtimeMC > milliseconds18HoursX9[i])
      {
        greaterCounter ++;
      }
      else
      {
        break;
      }
    }

    // Clock objects are only touched when the stage changes. The time text below is refreshed on
    // every pass.
    if(greaterCounter != lastGreaterCounter)
    {
      //Hide past and current clocks.
      for (int i = 0; i < greaterCounter; i++)
      {
        timerGObjs[i].SetActive(false);
      }

      // All stages passed: the unlock is stored and the loop ends after its current wait.
      if (greaterCounter == totalHours/timerStartHour)
      {
        ObscuredPrefs.SetInt("pULP4", 1); //Level pack (4) unlocked.
        unlockLevelPack4HeaderObjs.SetActive(false);
        updateTimers = false;
        CancelInvoke("UpdateTimers");
        return;
      }

      if(greaterCounter < totalHours/timerStartHour)
      {
        //Display next clocks.
        timerNextInObjs[greaterCounter].SetActive(true);
        imgClockObjs[greaterCounter].color = activeClockColor;

        //Display next time left objects.
        timerTimeLeftTextObjs[greaterCounter].color = activeTimeLeftColor;
        timerTimeLeftGObjs[greaterCounter].SetActive(false);
        timerTimeLeftSOGObjs[greaterCounter].SetActive(true);
      }

      lastGreaterCounter = greaterCounter;
    }

    ObscuredLong locElapsedTime = ((int)System.Convert.ToInt64(aTtimeMC));
    ObscuredLong locMilliSecondsIn18Hours = milliSecondsIn18Hours * greaterCounter;
    // Time left in the current stage. Example: stage length 64,800,000, total 70,000,000 and one
    // stage passed give 59,600,000 ms, shown as 16:33:20.
    locElapsedTime = milliSecondsIn18Hours - (locElapsedTime - locMilliSecondsIn18Hours);

    TimeSpan timeSpan = new TimeSpan(0, 0, 0, 0, (int)Convert.ToInt64(locElapsedTime));
    if (locElapsedTime < milliSecondsIn1Minute)
    {
      // Under a minute, only seconds are shown, with no leading zero below 10 seconds ("9") and
      // two digits otherwise.
      if (locElapsedTime < 10000)
      {
        string seconds = string.Format("{0:D0}", timeSpan.Seconds);
        timerTimeLeftTextObjs[greaterCounter].text = seconds;
      }
      else
      {
        string seconds = string.Format("{0:D2}", timeSpan.Seconds);
        timerTimeLeftTextObjs[greaterCounter].text = seconds;
      }
    }
    else
    {
      string timeString = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
      timerTimeLeftTextObjs[greaterCounter].text = timeString;
    }
  }

  public static long ElapsedTime()
  {
    // check for the android platform execute the below method
    if(Application.platform == RuntimePlatform.Android)
    {
      // make the AndroidJavaClass instance with the parameter value "android.os.SystemClock"
      AndroidJavaClass parsingClass = new AndroidJavaClass("android.os.SystemClock");
      return parsingClass.CallStatic<long>("elapsedRealtime");
    }
    else
    {
      return 0;
    }
  }

  void OnApplicationPause(bool pauseStatus) // Detect when app is paused.
  {
    if (pauseStatus) // OnPause.
    {
      // Fold uptime since the baseline into the counter and store a new baseline. The fields are
      // reset too, so the loop keeps counting from the new baseline.
      elapsedTime = Convert.ToInt64(ObscuredPrefs.GetString("elapsedTime"));
      tTimeMilliseondsCounter = Convert.ToInt64(ObscuredPrefs.GetString("timeMilliseondsCounter", "0"));
      ObscuredLong ET = ElapsedTime();
      tTimeMilliseondsCounter += (ET - elapsedTime);
      ObscuredPrefs.SetString("timeMilliseondsCounter", tTimeMilliseondsCounter.ToString());
      ObscuredPrefs.SetString("elapsedTime", ET.ToString());
      elapsedTime = Convert.ToInt64(ET.ToString());
      tTimeMilliseondsCounter = Convert.ToInt64(tTimeMilliseondsCounter.ToString());
    }
  }

  void OnDisable()
  {
      // Writes pending preference changes to storage.
      ObscuredPrefs.Save();
  }
}
