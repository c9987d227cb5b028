using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Close button of a prefab panel (purchase successful / failed): tells the parent that opened it
/// and removes the panel.
/// </summary>
public class PrefabCloseHelper : MonoBehaviour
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

    private void ClickSound()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.Play("click");
        }
    }

    // Realtime wait, so the panel also closes while the game is paused.
    private IEnumerator InvokeEnumeratorDestroy()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        Destroy(gameObject);
        yield return null;
    }
}
