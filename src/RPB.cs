/*
 * Animates a progress bar from zero up to the share of passed levels, using plvs and
 * GlobalStaticVariables.totalLevels. Start works out the per-level percent and schedules the fill
 * after updateLoadingBarDelay. Update then moves currentAmount forward each frame, fires a
 * one-time power-up effect near the end and settles on the rounded target.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class RPB : MonoBehaviour {

    public AudioClip chargeUp;
    public AudioClip powerUp;
    private float powerUpSoundEarlier;
    private bool powerUpOnce = true;
    private AudioSource[] aSources;

    public Image loadingBarImg;
    public Text textIndicator;

    private float currentAmount;
    private float percent;
    private int passedLevels;
    private bool updateLoadingBar;
    public float updateLoadingBarDelay;

    public GameObject rbpDoneEffect;

    private string sceneName;

	private void Start ()
    {
        passedLevels = ObscuredPrefs.GetInt("plvs", 0);
        // With no passed levels Start returns early, leaving updateLoadingBar false, so Update
        // does nothing.
        if (passedLevels == 0)
        {
            return;
        }

        UnityEngine.SceneManagement.Scene scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        sceneName = scene.name;

        aSources = GetComponents<AudioSource>();
        float effectsVolume = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("SoundVolume", GlobalStaticVariables.soundDefaultVolume);
        aSources[0].volume = effectsVolume;
        aSources[1].volume = effectsVolume;

        // Per-level share rounded to two decimals, e.g. 30 levels give 3.33.
        percent = 100f / GlobalStaticVariables.totalLevels;
        percent = Mathf.Round(percent * 100f) / 100f;

        Invoke("UpdateLoadingsBarDelay", updateLoadingBarDelay);

        // A threshold just below the target: with 3.33 per level and 15 passed, 49.95 minus
        // 49.95/30 gives about 48.29.
        powerUpSoundEarlier = (percent * passedLevels) - ((percent * passedLevels) / GlobalStaticVariables.totalLevels);
    }
	
	void Update () {

        if(updateLoadingBar)
        {
            if (currentAmount < percent * passedLevels)
            {
                // The step scales with the target, so the bar takes about one second to fill
                // whatever the number of passed levels.
                currentAmount += (percent * passedLevels) * Time.deltaTime;
                if (currentAmount <= 100f)
                {
                    textIndicator.text = ((int)currentAmount).ToString() + "%";
                }

                if(currentAmount > powerUpSoundEarlier && powerUpOnce)
                {
                    rbpDoneEffect.SetActive(true);
                    if (sceneName != "LevelManager")
                    {
                        aSources[0].PlayOneShot(powerUp, GlobalStaticVariables.soundDefaultVolume);
                    }
                    powerUpOnce = false;
                }
            }
            else
            {
                // The final value is rounded, e.g. 49.95 shows as 50%.
                currentAmount = Mathf.Round(percent * passedLevels);
                textIndicator.text = ((int)currentAmount).ToString() + "%";

                updateLoadingBar = false;
            }

            loadingBarImg.fillAmount = currentAmount / 100;
        }

	}

    private void UpdateLoadingsBarDelay()
    {
        if (sceneName != "LevelManager")
        {
            aSources[0].PlayOneShot(chargeUp, GlobalStaticVariables.soundDefaultVolume);
        }
        updateLoadingBar = true;
    }

}
