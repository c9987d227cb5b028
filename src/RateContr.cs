/*
 * A rating prompt panel. Closing tells the back-parent through PrefabPanelClosed and destroys the
 * panel after 0.1 s. Rating stores the rated flag, then opens the store page and destroys the
 * panel after the same unscaled delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class RateContr : MonoBehaviour
{
    public GameObject backParentObject;

    public void ButtonClosePrefab()
    {
        ClickSound();
        if (backParentObject != null)
        {
            backParentObject.BroadcastMessage("PrefabPanelClosed", false);
        }

        StartCoroutine(InvokeEnumeratorDestroy());
    }

    public void ButtonRate()
    {
        ClickSound();
        ObscuredPrefs.SetInt("rated", 1);

        StartCoroutine(InvokeEnumerator("market://details?id=com.ixmelix.parking"));
    }

    private void ClickSound()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.Play("click");
        }
    }

    /// <summary>
    /// The wait uses unscaled time, so it also passes while timeScale is 0.
    /// </summary>
    private IEnumerator InvokeEnumerator(string url)
    {
        yield return new WaitForSecondsRealtime(0.1f);
        Application.OpenURL(url);
        Destroy(gameObject);
        yield return null;
    }

    private IEnumerator InvokeEnumeratorDestroy()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        Destroy(gameObject);
        yield return null;
    }
}
