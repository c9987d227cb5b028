/*
 * Shares a fixed image. A button click plays the click sound and waits a tenth of a second of real
 * time. The assigned texture is then encoded to PNG, written into the app's persistent data
 * folder, and passed with the subject, message and chooser texts to the native share call.
 */
using UnityEngine;

using System.Collections;
using System.IO;

using UnityEngine.SceneManagement;

public class Share : MonoBehaviour
{
  private string path;
  private string chooserText;
  private string subjectText;
  private string extraText;

  public Texture2D shareImagePngWWW;

  void Start()
  {
    path = Application.persistentDataPath + "/Screenshot.png";
    chooserText = "Share the Game!";
    subjectText = "Parking Chan";
    extraText = "Play New Game Sample Studio Parking on Google Play for FREE \n\nhttps://studio.example/parking\n\nSample Studio on Google Play \nhttps://studio.example/more-games\n\nSample Studio on Facebook \nhttps://studio.example/facebook\n\nSample Studio on YouTube \nhttps://studio.example/youtube";
  }

  public void ButtonShare()
  {
    ClickSound();

    StartCoroutine(InvokeEnumerator());
  }

  private IEnumerator InvokeEnumerator()
  {
    // Real-time waiting keeps the delay working even when the time scale is zero.
    yield return new WaitForSecondsRealtime(0.1f);
    StartCoroutine(ShareNow());

    yield return null;
  }

  private IEnumerator ShareNow()
  {
    yield return new WaitForEndOfFrame();

    byte[] png = shareImagePngWWW.EncodeToPNG();
    // This writes to the same file that path, set in Start, points to, so ShareNow must not run
    // before Start has set the texts and path.
    File.WriteAllBytes(Application.persistentDataPath + "/Screenshot.png", png);

    NativeShare.ShareImage(subjectText, extraText, chooserText, path);

    yield return null;
  }

  private void ClickSound()
  {
    if (SoundManager.instance != null) {
      SoundManager.instance.Play("click");
    }
  }
}
