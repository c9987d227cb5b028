using UnityEngine;

// The home menu: HContr with its buttons (typed as `click HContr ...`), the quit panel, the
// headlight of the showroom car, the share button's Share, and the fades over everything.
public static class HomeScene
{
    public static void Build()
    {
        GameObject car = global::Build.Obj("HomeCar");
        GameObject headlight = global::Build.Obj("Headlight", car.transform, new Vector3(0, 0.6f, 2.2f));

        Transform canvas = global::Build.Canvas().transform;
        global::Build.Image("Logo", canvas, 0, 600, 800, 300);
        foreach (var (name, x, y) in new[] { ("ButtonPlay", 0, -300), ("ButtonSettings", -300, -600), ("ButtonMore", 0, -600), ("ButtonShare", 300, -600),
                                              ("ButtonYouTube", -200, -820), ("ButtonFacebook", 200, -820), ("ButtonHeadlight", 420, 860) })
        {
            global::Build.Image(name, canvas, x, y, 200, 160);
        }

        GameObject instantiated = global::Build.Ui("InstantiatedCanvasObjects", canvas, 0, 0, Screen.width, Screen.height);

        GameObject panelQuit = global::Build.Image("PanelQuit", canvas, 0, 0, 900, 600, false).gameObject;
        global::Build.Text("TextQuit", panelQuit.transform, "Do you want to quit?", 0, 150);
        global::Build.Image("ButtonQuitYes", panelQuit.transform, -200, -150, 250, 120);
        global::Build.Image("ButtonQuitNo", panelQuit.transform, 200, -150, 250, 120);

        var share = global::Build.Obj("Share").AddComponent<Share>();
        share.shareImagePngWWW = global::Build.Texture("ShareImage");

        var home = global::Build.Obj("HContr").AddComponent<HContr>();
        home.instantiatedCanvasObjects = instantiated;
        home.panelQuit = panelQuit;
        home.headlightObj = headlight;
        home.prefabPanelSettings = Prefabs.SettingsPanel();
        home.prefabRateObj = Prefabs.RatePanel();
        home.firstAppStartSceneFadingObj = global::Build.Fading(canvas, "FirstAppStartFading");
        home.fadingObj = global::Build.Fading(canvas);
    }
}
