/*
 * Build assembles the Play scene in dependency order: the level controllers, the camera rig and
 * cameras, the controllers, then the canvas. The canvas's sibling order decides what draws and
 * takes touches on top. Objects made early, such as CamDrag, the pause and camera buttons, the
 * preview camera and the fade, are held in locals and handed to GameManager, PlayContr and
 * PurchaseHelper only at the end. Panel builds every stopped, pause, crash, finish and tutorial
 * screen the same way, and the tutorial later relies on that child order.
 */
using UnityEngine;
using UnityEngine.UI;
using B = Build;

// The Play scene: the level built from "nl" with its platforms, the cameras, and on the canvas the
// running HUD with the six control schemes, the preview, pause, crash, finish and 100% panels and
// the tutorial. Buttons call GameManager, GameInstruction and PurchaseHelper.
public static class PlayScene
{
    public static void Build()
    {
        // The level: LevelContr places the string's parts, PlatformLevelContr the platforms.
        GameObject level = B.Obj("InstantiatedGameObjects");
        // LevelContr and PlatformLevelContr share one InstantiatedGameObjects parent, which
        // PlayContr also receives below.
        LevelContr levelContr = B.Obj("LevelContr").AddComponent<LevelContr>();
        levelContr.instantiatedGameObjects = level;
        levelContr.lvlParts = Prefabs.LevelParts();
        PlatformLevelContr platforms = B.Obj("PlatformLevelContr").AddComponent<PlatformLevelContr>();
        platforms.platformPrefab = Prefabs.Platform();
        platforms.partsPlatform = Prefabs.PlatformParts();
        platforms.instantiatedGameObjects = level;

        // Cameras: the rig moves onto the player; the main camera follows its pivot, the preview
        // camera looks down between the player and the next zone.
        GameObject camRig = B.Obj("CamRig");
        // CamPivot and the two helpers below are all children of CamRig, so moving the rig carries
        // them along.
        Transform camPivot = B.Obj("CamPivot", camRig.transform).transform;
        GameObject mainCam = B.Obj("MainCamera", null, "MainCamera");
        mainCam.AddComponent<Camera>();
        SmoothFollow follow = mainCam.AddComponent<SmoothFollow>();
        follow.target = camPivot;
        follow.followSpeed = 5;
        follow.gameRunningEndedCamRotSpeed = 15;
        // It is placed 50 up and pitched 90 degrees on x so it faces straight down, and it starts
        // inactive.
        GameObject previewCam = B.Obj("CNextPZ", null, new Vector3(0, 50, 0), active: false);
        previewCam.transform.eulerAngles = new Vector3(90, 0, 0);
        previewCam.AddComponent<Camera>().orthographicSize = 8;
        CNextPZ preview = previewCam.AddComponent<CNextPZ>();

        SoundEnvironment environment = B.Obj("SoundEnvironment").AddComponent<SoundEnvironment>();
        environment.GetComponent<AudioSource>().clip = B.Clip("environment", 30);
        environment.GetComponent<AudioSource>().loop = true;
        environment._volume = GlobalStaticVariables.soundDefaultVolume;
        environment.playOnStart = environment.initialVolumeFromPreference = true;

        GameManager gm = B.Obj("GameManager").AddComponent<GameManager>();
        PlayContr play = B.Obj("PlayContr").AddComponent<PlayContr>();
        PurchaseHelper purchase = B.Obj("PurchaseHelper").AddComponent<PurchaseHelper>();

        GameObject canvas = B.Canvas();
        // GameRunning is the HUD at a fixed 1080 x 1920, unlike the Screen-sized layers of the
        // menu scenes.
        Transform running = B.Ui("GameRunning", canvas.transform, 0, 0, 1080, 1920).transform;
        // CamDrag is GameRunning's first child, so the buttons and schemes made after it draw
        // above it and get touches first. Only touches on empty HUD space reach the drag area.
        CamDrag camDrag = B.Image("CamDrag", running, 0, 0, 1080, 1920).gameObject.AddComponent<CamDrag>();
        camDrag.mainCam = mainCam.transform;
        camDrag.camRigT = camRig.transform;
        camDrag.camPivot = camPivot;
        camDrag.camSnapHelper = B.Obj("CamSnapHelper", camRig.transform).transform;
        camDrag.lastCam1PivotPosRotHelper = B.Obj("LastCamPivotPosRotHelper", camRig.transform).transform;
        camDrag.xSpeed = camDrag.ySpeed = 1;
        camDrag.yMinLimit = 5;
        camDrag.yMaxLimit = 60;
        camDrag.smoothTime = 5;
        camDrag.cameraPosRotAtStartY = -15;
        camDrag.camYDownUpEffectValue = 1.5f;
        camDrag.camBehindVehicleSnapDistance = 45;
        // The pause and camera buttons stay in locals because GameInstruction and the camera bar
        // use them below.
        GameObject pauseButton = B.Button("ButtonPause", running, 400, 860, gm, "ButtonPause").gameObject;
        GameObject cameraButton = B.Button("ButtonCamera", running, 400, 720, gm, "ButtonCameraSwitch").gameObject;
        GameObject skipLevel = B.Button("SkipLevel", running, -400, 860, purchase, "ButtonSkipLevel").gameObject;

        // Control schemes, indexed as the settings panel's ActualPlayerControl: steering (the wheel
        // or the arrow pad) on one side, brake and gas on the other, the gear button on 0 to 3.
        var schemes = new (bool wheel, float side, bool gear, float padWidth)[]
        {
            (true, 1, true, 0), (false, 1, true, 440), (false, -1, true, 440), (false, 1, true, 640), (false, 1, false, 440), (false, -1, false, 440),
        };
        // One GameObject per tuple, in tuple order, so controlObjs[i] is scheme i; every scheme
        // starts inactive.
        gm.controlObjs = new GameObject[schemes.Length];
        for (int i = 0; i < schemes.Length; i++)
        {
            // Worked for scheme 0 (side 1): the wheel sits at x 290, the pedals centre at -325,
            // brake at -420 and gas at -230. Side -1 mirrors this, and the brake always sits 190
            // left of the gas.
            var (wheel, side, gear, padWidth) = schemes[i];
            Transform scheme = B.Ui("ControlScheme" + i, running, 0, 0, 1080, 1920, false).transform;
            gm.controlObjs[i] = scheme.gameObject;
            if (wheel)
            {
                Image wheelImage = B.Image("RotSWCanvas", scheme, side * 290, -650, 400, 400);
                // Only scheme 0 has a wheel, so this runs once and rotSWCanvas points at that
                // scheme's wheel.
                gm.rotSWCanvas = wheelImage.gameObject.AddComponent<RotSWCanvas>();
                gm.rotSWCanvas.gameManager = gm;
                gm.rotSWCanvas.UI_Element = wheelImage;
                gm.rotSWCanvas.honkCenterAreaSize = 60;
                gm.rotSWCanvas.factor = 1;
                gm.rotSWCanvas.steeringWheelDegreeMultiplier = 18;
                gm.rotSWCanvas.maximumSteeringAngle = 540;
            }
            else
            {
                // The pad's pivot is its bottom right corner: its width maps to -1..1 steering.
                Image pad = B.Image("ControlArrows", scheme, side > 0 ? 500 : -500 + padWidth, -900, padWidth, 220);
                // Setting the pivot afterwards keeps the anchored position, so the rect shifts to
                // put its bottom right corner on the given point, with the bottom edge at y -900.
                pad.rectTransform.pivot = new Vector2(1, 0);
                pad.gameObject.AddComponent<ControlArrows>().gameManager = gm;
            }
            float pedals = -side * 325;
            ControlBrake brake = B.Ui("ControlBrake", scheme, pedals - 95, -700, 180, 320).AddComponent<ControlBrake>();
            brake.gameManager = gm;
            brake.brakeImgRectT = B.Image("BrakePedal", brake.transform, 0, 0, 160, 260).rectTransform;
            brake.brakePressedImgSizeChange = 20;
            ControlGas gas = B.Ui("ControlGas", scheme, pedals + 95, -700, 180, 320).AddComponent<ControlGas>();
            gas.gameManager = gm;
            gas.gasImgRectT = B.Image("GasPedal", gas.transform, 0, 0, 160, 300).rectTransform;
            gas.gasPressedImgSizeChange = 20;
            if (gear)
            {
                // The gear button sits between the pedals at y -420, above their tops at -540.
                // Drive starts shown and Reverse hidden.
                Image gearImage = B.Image("AutomaticTransmission", scheme, pedals, -420, 200, 120);
                AutomaticTransmission transmission = gearImage.gameObject.AddComponent<AutomaticTransmission>();
                transmission.gameManager = gm;
                transmission.gearShiftImagesObj = B.Ui("GearShiftImages", gearImage.transform, 0, 0, 200, 120, false);
                transmission.driveObj = B.Image("Drive", transmission.gearShiftImagesObj.transform, 0, 0, 200, 120).gameObject;
                transmission.reverseObj = B.Image("Reverse", transmission.gearShiftImagesObj.transform, 0, 0, 200, 120, false).gameObject;
            }
        }

        // The panels that replace the HUD: preview of the next zone, pause, crash, finish, 100%.
        Transform stopped = Panel("GameStopped", canvas.transform, "Next parking zone", gm, "ButtonCloseNextParkingZonePanel");
        preview.playContr = play;
        preview.canvasScaler = canvas.GetComponent<CanvasScaler>();
        preview.vHelperImg = B.Image("VehicleHelper", stopped, 0, 0, 80, 80);
        preview.tHelperImg = B.Image("ZoneHelper", stopped, 0, 0, 80, 80);
        // Panel stacks these eight buttons from y 150 down in steps of 140, so the last lands at
        // 150 - 7 * 140 = -830.
        Transform paused = Panel("GamePaused", canvas.transform, "Paused", gm, "ButtonPlay", "ButtonRestart", "ButtonLevelSelect", "ButtonHome", "ButtonSettings", "ButtonGetHelp", "ButtonLike", "ButtonMore");
        Transform crashed = Panel("GameVehicleCrash", canvas.transform, "Crashed!", gm, "ButtonRestart", "ButtonLevelSelect", "ButtonHome");
        Transform finished = Panel("GameFinished", canvas.transform, "Parked! Level complete", gm, "ButtonLevelSelect", "ButtonRestart", "ButtonHome", "ButtonRate");
        // The finish panel's progress bar starts empty, at fill 0 and "0%", with two AudioSources
        // beside RPB.
        RPB progress = B.Ui("RPB", finished, 0, 500, 800, 120).AddComponent<RPB>();
        progress.gameObject.AddComponent<AudioSource>();
        progress.gameObject.AddComponent<AudioSource>();
        progress.chargeUp = B.Clip("chargeUp", 1.5f);
        progress.powerUp = B.Clip("powerUp", 1);
        progress.loadingBarImg = B.Image("ProgressBar", progress.transform, 0, 0, 800, 60);
        progress.loadingBarImg.fillAmount = 0;
        progress.textIndicator = B.Text("Percent", progress.transform, "0%", 0, -80);
        progress.rbpDoneEffect = B.Image("RPBDoneEffect", progress.transform, 0, 0, 900, 150, false).gameObject;
        progress.updateLoadingBarDelay = 0.5f;
        Transform allDone = Panel("GameFinished100Percent", canvas.transform, "100%! Every level parked", gm, "ButtonLevelSelect", "ButtonHome", "ButtonRate", "ButtonVisitIxmelix");

        // The tutorial on LevelPack1 level 0: four steps over the HUD; the review buttons also open the settings.
        GameInstruction instruction = B.Ui("GameInstruction", canvas.transform, 0, 0, 1080, 1920).AddComponent<GameInstruction>();
        instruction.gameManager = gm;
        instruction.btnPauseObj = pauseButton;
        instruction.btnCamObj = cameraButton;
        instruction.imgGameInstructionBackgrObj1 = B.Image("InstructionBackground1", instruction.transform, 0, 0, 1080, 1920, false).gameObject;
        instruction.imgGameInstructionBackgrObj2 = B.Image("InstructionBackground2", instruction.transform, 0, -650, 1080, 600, false).gameObject;
        instruction.instructionObjs = new[]
        {
            Panel("Instruction1", instruction.transform, "Park the car inside the marked zone.", instruction, "ButtonNextStep1").gameObject,
            Panel("Instruction2", instruction.transform, "Steer with the wheel, drive with gas and brake.", instruction, "ButtonNextStep2", "ButtonSettings1").gameObject,
            Panel("Instruction3", instruction.transform, "Drag the view to look around; the camera button changes the view.", instruction, "ButtonNextStep3", "ButtonSettings2").gameObject,
            Panel("Instruction4", instruction.transform, "Stop inside the zone to park.", instruction, "ButtonNextStep4").gameObject,
        };
        // Steps 2 and 3 (indices 1 and 2) get GameManager's ButtonSettings as an extra listener on
        // child 2. Panel's order makes child 0 the title, child 1 the next-step button and child 2
        // ButtonSettings1 or ButtonSettings2. Reordering Panel's children breaks this.
        for (int step = 1; step <= 2; step++) B.On(instruction.instructionObjs[step].transform.GetChild(2).GetComponent<Button>().onClick, gm, "ButtonSettings");

        // Made after the tutorial so panels instantiated into it draw above it; GameManager and
        // PurchaseHelper share this layer.
        Transform canvasObjects = B.Ui("InstantiatedCanvasObjects", canvas.transform, 0, 0, 1080, 1920).transform;
        // The one fade goes to both GameManager and PlayContr.
        SceneFading fading = B.Fading(canvas.transform);

        gm.playContr = play;
        gm.gameInstruction = instruction;
        gm.instantiatedCanvasObjects = canvasObjects.gameObject;
        gm.prefabPanelSettings = Prefabs.SettingsPanel();
        gm.prefabRateObj = Prefabs.RatePanel();
        gm.gameRunningObj = running.gameObject;
        gm.gameStoppedObj = stopped.gameObject;
        gm.gamePausedObj = paused.gameObject;
        gm.gameVehicleCrashPanelObj = crashed.gameObject;
        gm.gameFinishedObj = finished.gameObject;
        gm.gameFinished100PercentObj = allDone.gameObject;
        gm.fadingObj = fading;
        gm.camDrag = camDrag;
        // Three camera positions; the radial bar's fill step, 1/3, matches that count.
        gm.camPositions = new[] { new Vector2(7, 3), new Vector2(10, 5), new Vector2(14, 8) };
        gm.aCamPosRadialBarImg = B.Image("CamPositionBar", cameraButton.transform, 0, 0, 100, 100);
        gm.aCamPosRadialBarFillAmount = 1f / 3;

        play.levelContr = levelContr;
        play.gameManager = gm;
        play.panelCameraDrag = camDrag;
        play.camRig = camRig;
        play.instantiatedGameObjects = level;
        play.vehiclesStaticForParkingSpaces = Prefabs.ParkedVehicles();
        play.maxEmptyParkingSpaces = 2;
        play.vehicleRotOnParkingSpaceMin = 1;
        play.vehicleRotOnParkingSpaceMax = 5;
        play.vehicleForwardOnParkingSpace = 0.3f;
        play.fadingObj = fading;
        play.mainCam = mainCam;
        play.camShowNextParkingZoneObj = previewCam;
        play.camNextPZScr = preview;
        play.billboardTexs = new[] { B.Texture("billboard0"), B.Texture("billboard1"), B.Texture("billboard2") };

        // The skip-level button, shown on the pack's newest level.
        purchase.sceneName = "Play";
        purchase.gameManager = gm;
        purchase.instantiatedCanvasObjects = canvasObjects.gameObject;
        purchase.prefabUIPurchaseList = Prefabs.PurchaseList();
        purchase.prefabPurchaseSuccessful = Prefabs.PurchaseSuccessful();
        purchase.prefabPurchaseFailed = Prefabs.PurchaseFailed();
        purchase.skipLevelObj = skipLevel;
        // Created after the fade, this blocker is the canvas's last child, so when active it sits
        // above everything, the fade included, and takes every touch.
        Image skipTouchBlocker = B.Image("SkipTouchBlocker", canvas.transform, 0, 0, 1080, 1920, false);
        skipTouchBlocker.raycastTarget = true;
        purchase.skipButtonTouchBlockerObj = skipTouchBlocker.gameObject;
        purchase.skipLevelZeroSpr = B.Sprite("skipLevelZero");
        purchase.skipLevelRemainingSpr = B.Sprite("skipLevelRemaining");
        // The outline is given two colours: red is paired by name with the zero state and green
        // with the remaining one.
        purchase.outlineNextStepImg = skipLevel.AddComponent<Outline>();
        purchase.outlineNextStepZeroCol = new Color(1, 0, 0);
        purchase.outlineNextStepRemainingCol = new Color(0, 1, 0);
        // The badge image and its count text share one point, 40 right of and 40 below the skip
        // button's centre.
        purchase.skipLevelRemainingObjImg = B.Image("SkipLevelRemaining", skipLevel.transform, 40, -40, 50, 50);
        purchase.skipLevelRemainingObjImg.sprite = purchase.skipLevelRemainingSpr;
        purchase.skipLevelRemainingText = B.Text("SkipLevelRemainingText", skipLevel.transform, "", 40, -40);
        // An empty array rather than null, because this scene has no no-ads button.
        purchase.noAdsObjs = new GameObject[0];
    }

    // A full-screen panel, inactive, with its title and a column of buttons calling the target's handlers (named after them).
    private static Transform Panel(string name, Transform parent, string title, MonoBehaviour target, params string[] handlers)
    {
        // The title is added first, so it is child 0 and the button for handler i is child i + 1.
        Transform panel = B.Ui(name, parent, 0, 0, 1080, 1920, false).transform;
        B.Text("Title", panel, title, 0, 300);
        for (int i = 0; i < handlers.Length; i++)
        {
            // Each button is named after its handler; y runs 150, 10, -130 and on, 140 apart.
            B.Button(handlers[i], panel, 0, 150 - 140 * i, target, handlers[i]);
        }
        return panel;
    }
}
