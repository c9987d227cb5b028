/// <summary>
/// Values shared by all scenes. Volumes are stored as 0–1 (the settings sliders show them ×10).
/// </summary>
public static class GlobalStaticVariables
{
  public static float musicFadeTimer = 1f; //Seconds a music track takes to fade in or out.
  public static float soundDefaultVolume = 0.7f; //Sound volume until the player sets one.
  public static float musicDefaultVolume = 0.5f; //Music volume until the player sets one.
  public static int totalLevels = 90; //All levels of the four level packs (45 + 15 + 15 + 15).
}
