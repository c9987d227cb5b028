/*
 * Build makes the home menu's objects in one pass and hands them to HContr only at the end, once
 * every referenced object exists. Canvas children are created in draw order: the menu buttons, the
 * full-screen InstantiatedCanvasObjects layer, the quit panel, then the two fades. Each later
 * sibling draws over the earlier ones and gets their touches first.
 */
using UnityEngine;
using UnityEngine.UI;

// The home menu: HContr with its buttons (typed as `click HContr ...`), the quit panel, the
// headlight of the showroom car, the share button's Share, and the fades over everything.
public static class HomeScene
{
    public static void Build()
    {
        // The headlight is parented to the car at 0.6 up and 2.2 forward in the car's local space,
        // so it moves with the car.
        GameObject car = global::Build.Obj("HomeCar");
        GameObject headlight = global::Build.Obj("Headlight", car.transform, new Vector3(0, 0.6f, 2.2f));
        var home = global::Build.Obj("HContr").AddComponent<HContr>();
        var share = global::Build.Obj("Share").AddComponent<Share>();
        share.shareImagePngWWW = global::Build.Texture("ShareImage");

        Transform canvas = global::Build.Canvas().transform;
        global::Build.Image("Logo", canvas, 0, 600, 800, 300);
        global::Build.Button("ButtonPlay", canvas, 0, -300, home, "ButtonPlay");
        global::Build.Button("ButtonSettings", canvas, -300, -600, home, "ButtonSettings");
        global::Build.Button("ButtonMore", canvas, 0, -600, home, "ButtonMore");
        // Share, not HContr, receives this button's handler; it also holds the ShareImage texture
        // set above.
        global::Build.Button("ButtonShare", canvas, 300, -600, share, "ButtonShare");
        global::Build.Button("ButtonYouTube", canvas, -200, -820, home, "ButtonYouTube");
        global::Build.Button("ButtonFacebook", canvas, 200, -820, home, "ButtonFacebook");
        // Both headlight buttons share x 400 and sit 140 apart. ButtonHeadlight calls
        // ButtonHeadlightOFF and ButtonHeadlightON calls HeadlightON, both on HContr.
        global::Build.Button("ButtonHeadlight", canvas, 400, 860, home, "ButtonHeadlightOFF");
        global::Build.Button("ButtonHeadlightON", canvas, 400, 720, home, "HeadlightON");

        GameObject instantiated = global::Build.Ui("InstantiatedCanvasObjects", canvas, 0, 0, Screen.width, Screen.height);

        // The quit panel (back key) catches the touches meant for what lies below it.
        Image panelQuitImage = global::Build.Image("PanelQuit", canvas, 0, 0, 900, 600, false);
        panelQuitImage.raycastTarget = true;
        GameObject panelQuit = panelQuitImage.gameObject;
        global::Build.Text("TextQuit", panelQuit.transform, "Do you want to quit?", 0, 150);
        global::Build.Button("ButtonQuitYes", panelQuit.transform, -200, -150, home, "ButtonQuitYes");
        global::Build.Button("ButtonQuitNo", panelQuit.transform, 200, -150, home, "ButtonQuitNo");

        home.instantiatedCanvasObjects = instantiated;
        home.panelQuit = panelQuit;
        home.headlightObj = headlight;
        home.prefabPanelSettings = Prefabs.SettingsPanel();
        home.prefabRateObj = Prefabs.RatePanel();
        home.firstAppStartSceneFadingObj = global::Build.Fading(canvas, "FirstAppStartFading");
        home.fadingObj = global::Build.Fading(canvas);
    }
}
