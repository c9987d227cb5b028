/*
 * Build lays out level selection and hands what it creates to LManagerContr, PurchaseHelper and,
 * per pack, a LevelPackContr with its LevelPackGridContr. Pack computes each pack's rect from its
 * row count and top edge, so the four calls fix the vertical layout. PartnerOverlay and the pack 4
 * header then cover a finished pack using its size. One inactive TouchBlocker is shared by all
 * four grids.
 */
using UnityEngine;
using UnityEngine.UI;

// Level selection: four packs of cells (150 x 80 px) in one column; a grid's rect holds one leading
// column before its five level columns, so level n of a pack sits at screen point
// x = 315 + 150 * (n % 5), y = top - 40 - 80 * (n / 5), top = 1740 / 960 / 660 / 360 for packs 1-4.
public static class LevelManagerScene
{
    /// <summary>
    /// With the one leading column the grid is 6 cells wide, 6 * 150 = 900.
    /// </summary>
    private const int CellW = 150, CellH = 80, Columns = 5;

    public static void Build()
    {
        Transform canvas = global::Build.Canvas().transform;
        var lm = global::Build.Obj("LManagerContr").AddComponent<LManagerContr>();
        lm.prefabRateObj = Prefabs.RatePanel();
        var ph = global::Build.Obj("PurchaseHelper").AddComponent<PurchaseHelper>();

        // Top bar: back, progress bar, shop, no ads, stay up to date.
        global::Build.Button("ButtonBack", canvas, -460, 880, lm, "ButonBack");
        RPB(canvas);
        global::Build.Button("ButtonShop", canvas, 200, 880, ph, "ButtonOpenPurchaseList");
        GameObject noAds = global::Build.Button("ButtonNoAds", canvas, 330, 880, ph, "ButtonBuyNoAds").gameObject;
        global::Build.Button("ButtonStayUpToDate", canvas, 460, 880, lm, "ButtonStayUpToDate");

        // The scroll list with the four packs.
        GameObject scrollView = global::Build.Ui("ScrollView", canvas, 0, 0, Screen.width, Screen.height);
        Transform content = global::Build.Ui("Content", scrollView.transform, 0, 0, Screen.width, Screen.height).transform;
        lm.scrollbar = global::Build.Ui("Scrollbar", scrollView.transform, 520, 0, 20, Screen.height).AddComponent<Scrollbar>();
        lm.scrollbar.value = 1f;
        // Created inactive but with raycastTarget on, so once shown it swallows touches anywhere
        // on screen; each grid gets this same object.
        GameObject touchBlocker = Blocker(global::Build.Image("TouchBlocker", canvas, 0, 0, Screen.width, Screen.height, false));

        // Pack 1 has 9 rows and packs 2 to 4 have 3. Each top lies 60 below the previous bottom
        // (1740 - 720 = 1020 then 960; 960 - 240 = 720 then 660), leaving room for the title.
        Pack(content, lm, touchBlocker, "LevelPack1", 9, 1740);
        Transform pack2 = Pack(content, lm, touchBlocker, "LevelPack2", 3, 960);
        Transform pack3 = Pack(content, lm, touchBlocker, "LevelPack3", 3, 660);
        Transform pack4 = Pack(content, lm, touchBlocker, "LevelPack4", 3, 360);
        // Packs 2 and 3 measure 900 x 240, and the overlays take that size, so each one covers its
        // whole pack.
        lm.unlockOverlayForMiniGolfObj = PartnerOverlay(pack2, "UnlockOverlayMiniGolf", "Install our mini golf game to unlock", lm, "ButtonDownloadMiniGolfToUnlock");
        lm.unlockOverlayForBubbleShooterObj = PartnerOverlay(pack3, "UnlockOverlayBubbleShooter", "Install our bubble shooter to unlock", lm, "ButtonDownloadBubbleShooterToUnlock");

        // Pack 4: locked behind nine 18-hour timers or a purchase.
        GameObject header = Blocker(global::Build.Image("UnlockLevelPack4Header", pack4, 0, 0, 900, 240));
        global::Build.Button("ButtonUnlockLevelPack4", header.transform, 0, -70, ph, "ButtonBuyUnlockLevelPack4");
        GameObject timers = Timers(header.transform, header);

        // Made after the packs and header, so panels instantiated into it draw above them;
        // LManagerContr and PurchaseHelper share this one layer.
        GameObject instantiated = global::Build.Ui("InstantiatedCanvasObjects", canvas, 0, 0, Screen.width, Screen.height);
        lm.instantiatedCanvasObjects = instantiated;
        ph.sceneName = "LevelManager";
        ph.instantiatedCanvasObjects = instantiated;
        ph.prefabUIPurchaseList = Prefabs.PurchaseList();
        ph.prefabPurchaseSuccessful = Prefabs.PurchaseSuccessful();
        ph.prefabPurchaseFailed = Prefabs.PurchaseFailed();
        ph.noAdsObjs = new[] { noAds };
        ph.unlockLevelPack4Obj = header;
        ph.levelPack4TimersObj = timers;

        lm.fadingObj = global::Build.Fading(canvas);
    }

    // A pack: its LevelPackContr centred on its grid, the overlays and the click effect in the same space.
    private static Transform Pack(Transform content, LManagerContr lm, GameObject touchBlocker, string name, int rows, float top)
    {
        // Worked for pack 1: w = 900 and h = 9 * 80 = 720. The centre y is 1740 - 360 - 960 = 420,
        // which turns a top given in full-height pixels into an offset from the centre line at
        // 960.
        float w = (Columns + 1) * CellW, h = rows * CellH;
        GameObject packObj = global::Build.Ui(name, content, 0, top - h / 2 - 960, w, h);
        global::Build.Text("Title", packObj.transform, name, 0, h / 2 + 25);
        var pack = packObj.AddComponent<LevelPackContr>();
        pack.lManagerContr = lm;
        pack.levelPackName = name;
        pack.defaultGridWidth = CellW;
        pack.defaultGridHeight = CellH;
        // maxGridsX is the five level columns, not the six the rect spans; maxGridsY is the row
        // count.
        pack.maxGridsX = Columns;
        pack.maxGridsY = rows;

        var grid = global::Build.Image("Grid" + name, packObj.transform, 0, 0, w, h).gameObject.AddComponent<LevelPackGridContr>();
        pack.grid = (RectTransform)grid.transform;
        grid.levelPackContr = pack;
        grid.lManagerContr = lm;
        grid.touchBlocker = touchBlocker;

        // firstX skips the leading column and lands on the first level cell's centre, -450 + 225 =
        // -225. topRowY is the top row's centre, h / 2 - 40.
        float firstX = -w / 2 + 1.5f * CellW, topRowY = h / 2 - CellH / 2;
        // Centred at x 75 and 750 wide, it spans the five level columns (-300..450). Its
        // bottom-edge pivot makes any height it is given grow upward from the grid's bottom.
        pack.overlayEmptyOther = (RectTransform)global::Build.Image("OverlayEmptyOther", packObj.transform, CellW / 2, -h / 2, Columns * CellW, 0).transform;
        pack.overlayEmptyOther.pivot = new Vector2(0.5f, 0f);
        // With its pivot on the right edge at x 450, a smaller width shrinks it toward the right,
        // uncovering top-row cells from the left.
        pack.overlayEmptyTopRow = (RectTransform)global::Build.Image("OverlayEmptyTopRow", packObj.transform, w / 2, topRowY, Columns * CellW, CellH).transform;
        pack.overlayEmptyTopRow.pivot = new Vector2(1f, 0.5f);
        pack.overlayPlay = (RectTransform)global::Build.Image("OverlayPlay", packObj.transform, firstX, topRowY, CellW, CellH).transform;
        grid.clickEffect = (RectTransform)global::Build.Image("ClickEffect", packObj.transform, firstX, topRowY, CellW, CellH, false).transform;
        return packObj.transform;
    }

    private static GameObject Blocker(Image image)
    {
        // With raycastTarget on, the image absorbs touches aimed at what lies beneath it.
        image.raycastTarget = true;
        return image.gameObject;
    }

    private static GameObject PartnerOverlay(Transform pack, string name, string text, LManagerContr lm, string download)
    {
        var rt = (RectTransform)pack;
        GameObject overlay = Blocker(global::Build.Image(name, pack, 0, 0, rt.sizeDelta.x, rt.sizeDelta.y));
        global::Build.Text("Text", overlay.transform, text, 0, 40);
        global::Build.Button("ButtonDownload", overlay.transform, 0, -50, lm, download);
        return overlay;
    }

    private static void RPB(Transform canvas)
    {
        GameObject bar = global::Build.Image("RPB", canvas, -140, 880, 400, 60).gameObject;
        var rpb = bar.AddComponent<RPB>();
        bar.AddComponent<AudioSource>();
        bar.AddComponent<AudioSource>();
        rpb.chargeUp = global::Build.Clip("chargeUp", 1f);
        rpb.powerUp = global::Build.Clip("powerUp", 1f);
        rpb.loadingBarImg = global::Build.Image("LoadingBar", bar.transform, 0, 0, 400, 60);
        rpb.loadingBarImg.fillAmount = 0f;
        rpb.textIndicator = global::Build.Text("TextIndicator", bar.transform, "0%");
        rpb.updateLoadingBarDelay = 0.5f;
        rpb.rbpDoneEffect = global::Build.Image("RPBDoneEffect", bar.transform, 0, 0, 400, 60, false).gameObject;
    }

    // Nine stage timers: a clock, "next in", the idle time and the running time left.
    private static GameObject Timers(Transform header, GameObject headerObj)
    {
        // The strip is 900 wide, centred 40 above the header's centre; the buy button sits below
        // it at -70.
        GameObject timersObj = global::Build.Ui("Tch", header, 0, 40, 900, 120);
        var tch = timersObj.AddComponent<Tch>();
        const int n = 9;
        tch.timerGObjs = new GameObject[n];
        tch.timerNextInObjs = new GameObject[n];
        tch.timerTimeLeftGObjs = new GameObject[n];
        tch.timerTimeLeftSOGObjs = new GameObject[n];
        tch.timerTimeLeftTextObjs = new Text[n];
        tch.imgClockObjs = new Image[n];
        for (int i = 0; i < n; i++)
        {
            // Timer i is centred at -400 + 100i, so the nine 100-wide slots run from -450 to 450
            // and fill the strip.
            Transform t = global::Build.Ui("Timer" + (i + 1), timersObj.transform, -400 + 100 * i, 0, 100, 120).transform;
            tch.timerGObjs[i] = t.gameObject;
            tch.imgClockObjs[i] = global::Build.Image("Clock", t, 0, 20, 60, 60);
            tch.imgClockObjs[i].color = new Color(0.5f, 0.5f, 0.5f, 1f);
            tch.timerNextInObjs[i] = global::Build.Text("NextIn", t, "next in", 0, 50, false).gameObject;
            tch.timerTimeLeftGObjs[i] = global::Build.Text("TimeLeft", t, "18:00:00", 0, -40).gameObject;
            // TimeLeftActive takes TimeLeft's position and starts inactive and empty; the same
            // Text's GameObject also fills timerTimeLeftSOGObjs.
            tch.timerTimeLeftTextObjs[i] = global::Build.Text("TimeLeftActive", t, "", 0, -40, false);
            tch.timerTimeLeftSOGObjs[i] = tch.timerTimeLeftTextObjs[i].gameObject;
        }
        tch.activeClockColor = Color.white;
        tch.activeTimeLeftColor = Color.white;
        // 162 = 9 timers * 18 hours. Below, 64800000 = 18 * 3600 * 1000 ms and 60000 = 60 * 1000
        // ms.
        tch.totalHours = 162;
        tch.timerStartHour = 18;
        tch.milliSecondsIn18Hours = 64800000L;
        tch.milliSecondsIn1Minute = 60000;
        tch.crWaitSeconds = 1f;
        tch.unlockLevelPack4HeaderObjs = headerObj;
        return timersObj;
    }
}
