/*
 * Builds the first scene. The managers come first, then a camera, a promo quad, a world canvas
 * with a hidden studio caption, and an overlay canvas whose browse, play, close and radio controls
 * all start hidden. One Hads component receives references to all of these, the list address from
 * Host.adListAddress, and per-item arrays of maxAds defaults. The overlay buttons call its methods
 * by name, and the next scene is Home.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The first scene: the cross-promotion splash, and the managers that stay for the whole run.
public static class HadsScene
{
    /// <summary>
    /// Sets both the number of radio dots and the length of every slot array.
    /// </summary>
    private const int maxAds = 5;

    public static void Build()
    {
        Managers();

        // global:: reaches the Build class, which the method Build hides inside HadsScene. The
        // camera sits 10 units back with orthographic size 5, so its view is 10 units tall.
        var camera = global::Build.Obj("Main Camera", null, new Vector3(0, 0, -10), "MainCamera").AddComponent<Camera>();
        camera.orthographicSize = 5f;

        // The big promo picture, scaled to the screen by Hads.OnGUI.
        GameObject qTex = global::Build.Obj("QTex");
        // The height of 10 fills that view, and a width of 5.625 gives a 9:16 shape.
        qTex.transform.localScale = new Vector3(5.625f, 10f, 1f);
        qTex.AddComponent<MeshFilter>();
        qTex.AddComponent<MeshRenderer>();

        GameObject canvasWorld = global::Build.Canvas("CanvasWorld");
        // Starts hidden, like the overlay controls.
        GameObject companyText = global::Build.Text("FirstCompanyURLText", canvasWorld.transform, "More games from our studio", 0, 860, false).gameObject;

        // The overlay: browse buttons, radio buttons, play and close, all hidden until the list has loaded.
        GameObject canvas = global::Build.Canvas();
        var hads = global::Build.Obj("Hads").AddComponent<Hads>();
        GameObject play = global::Build.Button("ButtonPlay", canvas.transform, 0, -700, hads, "ButtonOpenURL", active: false).gameObject;
        play.AddComponent<HorizontalLayoutGroup>();
        HadsBtnEffect effect = play.AddComponent<HadsBtnEffect>();
        effect.speed1 = effect.speed2 = 0.08f;
        Text playText = global::Build.Text("ButtonPlayText", play.transform, "PLAY");
        // The play text is a child of the play button and gets an outline.
        playText.gameObject.AddComponent<Outline>();

        GameObject radioParent = global::Build.Ui("RadioButtons", canvas.transform, 0, 780, 500, 60, false);
        Sprite radioChecked = global::Build.Sprite("RadioChecked"), radioUnchecked = global::Build.Sprite("RadioUnchecked");
        GameObject[] radios = Enumerable.Range(0, maxAds).Select(i =>
        {
            // x = (i - 2) * 80 places the five dots at -160, -80, 0, 80 and 160, centred only
            // while maxAds is 5. Only the first dot starts checked.
            Image radio = global::Build.Image("RadioButton" + i, radioParent.transform, (i - 2) * 80, 0, 50, 50, false);
            radio.sprite = i == 0 ? radioChecked : radioUnchecked;
            return radio.gameObject;
        }).ToArray();

        hads.nextSceneName = "Home";
        // Keeps the part of APP_STORE_LINK that follows a prefix as long as MARKET_LINK.
        hads.bundleIdentifierLastStr = Ids.APP_STORE_LINK.Substring(Ids.MARKET_LINK.Length);
        // Empty when AD_LIST_URL is unset, because Host.Boot falls back to an empty string.
        hads.ux = Host.adListAddress;
        hads.imgPath = "";
        hads.firstCompanyURLText = companyText;
        hads.qTex = qTex;
        hads.canvasObj = canvas;
        hads.canvasWorldObj = canvasWorld;
        hads.radioButtonParentObj = radioParent;
        hads.radioButtons = radios;
        hads.radioBtnChecked = radioChecked;
        hads.radioBtnUnchecked = radioUnchecked;
        hads.buttonPlayObj = play;
        hads.buttonPlayTextObj = playText.gameObject;
        hads.buttonPlayText = playText;
        hads.buttonLeftObj = global::Build.Button("ButtonLeft", canvas.transform, -420, 0, hads, "ButtonLeft", active: false).gameObject;
        hads.buttonRightObj = global::Build.Button("ButtonRight", canvas.transform, 420, 0, hads, "ButtonRight", active: false).gameObject;
        hads.buttonCloseObj = global::Build.Button("ButtonClose", canvas.transform, 400, 860, hads, "ButtonClose", active: false).gameObject;

        // Per-item slots that the list's rows fill; an empty field keeps these defaults.
        hads.texs = new Texture2D[0];   // hidden in the inspector, so left at its empty default
        // Makes one entry per item, maxAds long, all set to the same value.
        string[] Slots(string value) => Enumerable.Repeat(value, maxAds).ToArray();
        hads.imgNms = Slots("");
        hads.aImgURLPath = Slots("");
        hads.uLinks = Slots("");
        hads.rgbCols = Slots("");
        hads.pbSetActive = Slots("");
        hads.pbTextSetActive = Slots("");
        hads.pbTextAnim = Slots("");
        // Only the button texts and text colours get non-empty defaults, and the padding is all
        // zeros.
        hads.pbTexts = Slots("PLAY");
        hads.pbOutline = Slots("");
        hads.pbTextColor = Slots("000000");
        hads.pbPadding = new int[maxAds];
    }

    // SoundManager, MusicManager, AdManager and Purchaser: each on its own root, kept across scenes.
    private static void Managers()
    {
        var sound = global::Build.Obj("SoundManager").AddComponent<SoundManager>();
        // Starts from the SoundVolume preference; volume holds the shared default.
        sound.initialVolumeFromPreference = true;
        sound.preferenceName = "SoundVolume";
        sound.volume = GlobalStaticVariables.soundDefaultVolume;
        sound.soundNames = new List<string>();
        sound.numberOfChannels = 8;
        sound.maxSimlutSfxOfOneType = 2;
        // Twelve silent clips named as the game plays them, with lengths in seconds.
        sound.sounds = new[]
        {
            Clip("click", 0.2f), Clip("engineStart", 1.5f), Clip("parked", 1f),
            Clip("carhit0", 0.5f), Clip("carhit1", 0.5f), Clip("carhit2", 0.5f), Clip("carhit3", 0.5f), Clip("carhit4", 0.5f),
            Clip("glassbreak", 1f), Clip("horn_82db", 0.6f), Clip("pS", 0.1f), Clip("pF", 0.8f),
        };

        var music = global::Build.Obj("MusicManager").AddComponent<MusicManager>();
        // Two tracks, 90 and 120 seconds long.
        music.tracks = new[] { Clip("MusicMenu", 90f), Clip("MusicPlay", 120f) };

        global::Build.Obj("AdManager").AddComponent<AdManager>();
        global::Build.Obj("Purchaser").AddComponent<Purchaser>();
    }

    /// <summary>
    /// Wraps Build.Clip through global:: for the same reason as above.
    /// </summary>
    private static AudioClip Clip(string name, float seconds) => global::Build.Clip(name, seconds);
}
