/*
 * A full-screen image that fades the scene in by cross-fading its alpha to 0 and then deactivating
 * itself. It can also fade out to opaque and then load nextSceneName. Both waits last fadeSpeed
 * unscaled seconds, matching the cross-fade duration.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SceneFading : MonoBehaviour
{
    public float fadeSpeed;

    private CanvasRenderer fadeCanvas;
    private Image fadeImage;
    private bool fadeIn;

    public string nextSceneName = string.Empty;
    public bool startNextScene = true;

    private void OnEnable()
    {
        fadeCanvas = GetComponent<CanvasRenderer>();
        fadeImage = GetComponent<Image>();
    }

    public void SceneFadeIn()
    {
        // Skipped when the object is inactive, because a coroutine cannot be started on an
        // inactive object.
        if (gameObject.activeSelf)
        {
            fadeImage.CrossFadeAlpha(0, fadeSpeed, true);
            StartCoroutine(SetObjActiveToFalse());
        }
    }

    private IEnumerator SetObjActiveToFalse()
    {
        yield return new WaitForSecondsRealtime(fadeSpeed);

        gameObject.SetActive(false);

        yield return null;
    }

    public void SceneFadeOut()
    {
        // Alpha starts at 0 so the fade up to 1 can be seen.
        fadeCanvas.SetAlpha(0f);
        fadeImage.CrossFadeAlpha(1, fadeSpeed, true);

        StartCoroutine(LoadNextScene());
    }

    private IEnumerator LoadNextScene()
    {
        yield return new WaitForSecondsRealtime(fadeSpeed);
        if (startNextScene)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(nextSceneName);
        }

        yield return null;
    }
}
