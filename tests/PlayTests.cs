/*
 * Drives the Play scene through Phone and checks what it prints and what it saves in
 * ObscuredPrefs. Each test reaches Play one of two ways: ToPlay writes the prefs and loads the
 * scene directly, while TapLevel goes through the level-select grid the way a player would. After
 * that, typed commands such as Close and Park step through the parking zones. Each Run returns
 * only that call's text, while phone.Output gathers everything since boot, so the final exception
 * checks read Output.
 */
using System.Globalization;
using Xunit;

// The Play scene: a level built from its string, parked through its zones, driven with the on-screen
// controls, the tutorial, ads on the stop screens, the skip-level button and the settings.
public class PlayTests
{
    private const string Prefs = "CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs";
    /// <summary>
    /// Close dismisses the next-zone preview before driving, and Park fires the zone's inner
    /// detector on the player's collider. Tests send the pair once per zone.
    /// </summary>
    private const string Close = "click GameManager ButtonCloseNextParkingZonePanel";
    private const string Park = "trigger DetectorInside PlayerCollider";

    // Home has seeded the prefs; then the level is set as LevelManager would and Play is loaded.
    private static Phone ToPlay(string pack, int level, int progress, int passedLevels = 0)
    {
        // A fresh Phone boots the default scene with its own data folder, so no saved progress
        // carries over from another test.
        var phone = new Phone();
        phone.Run("wait 3");
        // Pack progress is saved as "pack|n", and nl names the level to open in the same form.
        // Play reads these values instead of LevelManager setting them.
        phone.Call(Prefs, "SetString", pack, pack + "|" + progress);
        phone.Call(Prefs, "SetInt", "plvs", passedLevels);
        phone.Call(Prefs, "SetString", "nl", pack + "|" + level);
        // Loading Play directly skips LevelManager and LoadingLevel, so no taps or promo screens
        // come between.
        phone.Call("UnityEngine.SceneManagement.SceneManager", "LoadScene", "Play");
        phone.Run("wait 1");
        return phone;
    }

    // From LevelManager: a tap on a cell of a pack, through LoadingLevel (past a promo bubble) to Play.
    private static string TapLevel(Phone phone, int level, int pack = 1, int top = 1740)
    {
        // Cells sit five to a row, 150 apart across and 80 apart down from top - 40. For example,
        // level 8 on pack 1 gives x = 315 + 150 * 3 = 765 and y = 1740 - 40 - 80 * 1 = 1620. Level
        // 12 with top 360 gives x = 615 and y = 160.
        int x = 315 + 150 * (level % 5), y = top - 40 - 80 * (level / 5);
        string o = phone.Run($"down GridLevelPack{pack} {x} {y}", $"up GridLevelPack{pack} {x} {y}", "wait 5");
        // If the taps and the five-second wait already reached Play, the output is returned as it
        // is. Otherwise LoadingLevel's button is clicked and its output is appended, so callers
        // can check for "[scene] Play" either way.
        return o.Contains("[scene] Play") ? o : o + phone.Run("click LLContr ButtonGoToNextLevel", "wait 3");
    }

    /// <summary>
    /// Split leaves one more piece than there are matches, so subtracting one counts
    /// non-overlapping occurrences. An empty text gives 0.
    /// </summary>
    private static int Count(string text, string part) => text.Split(part).Length - 1;

    [Fact]
    public void PlayingALevel_PreviewParkFinish_SavesOnlyTheNewestLevel_AsksToRateOnce()
    {
        var phone = new Phone();
        phone.Run("wait 3");
        phone.Call(Prefs, "SetString", "LevelPack1", "LevelPack1|8");
        phone.Run("click HContr ButtonPlay", "wait 3");
        // With saved progress 8, cell 8 opens level 9, the newest level, which is why parking
        // later saves progress 9.
        Assert.Contains("[scene] Play", TapLevel(phone, 8));

        // LevelPack1 level 9: the car at (6, -18), a row of spaces filled with parked cars, one zone at (9, 0).
        string screen = phone.Run("look");
        Assert.Contains("GameStopped", screen);
        Assert.True(Count(screen, "Vehicle_Static_Car_") >= 3, screen);
        // The preview camera sits over the midpoint of the car and the zone: x = (6 + 9) / 2 = 7.5
        // and z = (-18 + 0) / 2 = -9.
        Assert.Contains("at (7.50, 50.00, -9.00)", phone.Run("look CNextPZ"));

        string o = phone.Run(Close, "look");
        Assert.Contains("[sound] engineStart", o);
        Assert.Contains("ControlScheme0", o);
        Assert.DoesNotContain("GameStopped", o);

        // The two-second wait lets the finish run after parking, so the panel, the percentage and
        // the saved values can be read.
        o = phone.Run(Park, "wait 2", "look");
        Assert.Contains("[sound] parked", o);
        Assert.Contains("Percent \"1%\"", o);
        Assert.Contains("RateContr(Clone)", o);
        // Progress and the plvs count both move on, because the level played was the newest one.
        Assert.Equal("LevelPack1|9", phone.Pref("LevelPack1"));
        Assert.Equal(1, phone.PrefInt("plvs"));

        // Played again it is no longer the newest level: nothing more is counted, no second prompt.
        o = phone.Run("click RateContr(Clone) ButtonClosePrefab", "wait 0.5", "click GameManager ButtonRestart", "wait 2", Close, Park, "wait 2", "look");
        // The rate prompt was closed and the level restarted. Because the level is no longer
        // newest, the finish shows GameFinished alone and neither pref changes.
        Assert.Contains("GameFinished", o);
        Assert.DoesNotContain("RateContr(Clone)", o);
        Assert.Equal("LevelPack1|9", phone.Pref("LevelPack1"));
        Assert.Equal(1, phone.PrefInt("plvs"));
        Assert.Contains("[scene] LevelManager", phone.Run("click GameManager ButtonLevelSelect", "wait 2"));
        // Output holds every line since boot, so this checks the whole test, level select
        // included.
        Assert.DoesNotContain("[exception]", phone.Output);
    }

    [Fact]
    public void NextZone_PauseResume_Crash_CameraSwitchKept_Home()
    {
        // Level 1 of pack 2 has more than one zone, so parking once must leave the game stopped on
        // the next preview.
        Phone phone = ToPlay("LevelPack2", 1, 1);
        string o = phone.Run(Close, Park, "wait 1", "look");
        Assert.Contains("GameStopped", o);
        Assert.DoesNotContain("GameFinished", o);
        // Progress is saved only when the level ends, so it stays at 1 after the first zone.
        Assert.Equal("LevelPack2|1", phone.Pref("LevelPack2"));
        // The second zone's preview fits its own two points: 8 + 34.18 m x 1920 x 3 / 1080 / 2.
        Assert.Contains("orthographicSize=99.13", phone.Run("look CNextPZ"));

        Assert.Contains("GamePaused", phone.Run(Close, "click GameManager ButtonPause", "look"));
        o = phone.Run("click GameManager ButtonPlay", "look");
        Assert.Contains("GameRunning", o);
        Assert.DoesNotContain("GamePaused", o);
        phone.Run("click GameManager ButtonCameraSwitch");
        // The camera position chosen during play is saved at once, before any restart.
        Assert.Equal(1, phone.PrefInt("ActualCamPosition"));
        o = phone.Run("trigger PlayerCollider CarCollider", "look");
        Assert.Contains("GameVehicleCrash", o);
        Assert.DoesNotContain("GameRunning", o);
        // The trailing comma stops the match on a longer number such as 100. Distance 10 here
        // shows the switched camera survives the crash and the restart.
        Assert.Contains("distance=10,", phone.Run("click GameManager ButtonRestart", "wait 2", "look CamDrag"));
        // Two more switches land on a different distance, 7, so the view is not simply reset to
        // one fixed position.
        Assert.Contains("distance=7,", phone.Run(Close, "click GameManager ButtonCameraSwitch", "click GameManager ButtonCameraSwitch", "look CamDrag"));
        Assert.Contains("[scene] Home", phone.Run("click GameManager ButtonPause", "click GameManager ButtonHome", "wait 2"));
        Assert.DoesNotContain("[exception]", phone.Output);
    }

    [Fact]
    public void LastOfNinetyLevels_ShowsTheHundredPercentPanelOnce_PackFourLevel13AsksToRate()
    {
        // With 89 of ninety levels passed, finishing this level makes plvs 90.
        Phone phone = ToPlay("LevelPack4", 12, 12, 89);
        string o = "";
        // Each pass closes one zone preview and parks in that zone. o keeps only the last pass, so
        // the assertions read the state after the third zone.
        for (int zone = 0; zone < 3; zone++) o = phone.Run(Close, Park, "wait 1", "look");
        Assert.Contains("GameFinished100Percent", o);
        Assert.Equal(90, phone.PrefInt("plvs"));

        // Played again from level select (pack 4 bought): no 100% panel, the rate prompt instead.
        phone.Call(Prefs, "SetInt", "pULP4", 1);
        phone.Run("click GameManager ButtonLevelSelect", "wait 2");
        // The tap on cell 12 uses top 360 for pack 4's grid. With 2 columns across and 2 rows
        // down, the point is x = 615, y = 160.
        Assert.Contains("[scene] Play", TapLevel(phone, 12, 4, 360));
        for (int zone = 0; zone < 3; zone++) o = phone.Run(Close, Park, "wait 1", "look");
        Assert.DoesNotContain("GameFinished100Percent", o);
        Assert.Contains("GameFinished", o);
        Assert.Contains("RateContr(Clone)", o);
    }

    [Fact]
    public void PlatformsMoveAndRotate_OnLevelPackOneLevels5And15()
    {
        // Only the first line of the look output is compared, since it carries the platform's
        // position and rotation.
        string Where(Phone p) => p.Run("look Platform(Clone)").Split('\n')[0];
        Phone moving = ToPlay("LevelPack1", 4, 4), rotating = ToPlay("LevelPack1", 14, 14);
        // Both readings are taken before any wait, so the later readings can only differ if the
        // platforms moved in between.
        string before = Where(moving), turned = Where(rotating);
        moving.Run("wait 1");
        rotating.Run("wait 1");
        Assert.Contains("rot (0.00, 0.00, 0.00)", before);
        Assert.NotEqual(before, Where(moving));
        Assert.NotEqual(turned, Where(rotating));
        // The level at cell 3 has no platform, so neither movement can come from something every
        // level builds.
        Assert.Contains("no object Platform(Clone)", ToPlay("LevelPack1", 3, 3).Run("look Platform(Clone)"));

        // A phone that writes decimals with a comma places the parts as the design says, half a metre up.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The current culture is swapped to one that writes decimals with a comma. The finally
        // block restores it so later tests on this thread keep the old format.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { Assert.Contains("0.50, 12.00)", ToPlay("LevelPack1", 4, 4).Run("look BAN_Platform_Plain(Clone)").Split('\n')[0]); }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void Driving_WheelHornArrowsGasBrakeGears_TrailerLinked_CameraOrbitsAndSnapsBack()
    {
        Phone phone = ToPlay("LevelPack1", 17, 17);   // the truck with its trailer
        const string truck = "look PTR_Player_Vehicle_Truck_Box(Clone)";
        phone.Run(Close);
        // A quarter turn of the wheel (of 540 degrees) steers the front wheels 30 / 6 degrees.
        Assert.Contains("steerAngle=5,", phone.Run("down RotSWCanvas 830 480", "drag RotSWCanvas 1030 310", "wait 0.1", "look WheelFL"));
        // A press and release at the same point with no drag sounds the horn instead of steering.
        Assert.Contains("[sound] horn_82db", phone.Run("up RotSWCanvas 1030 310", "down RotSWCanvas 830 310", "up RotSWCanvas 830 310"));
        // At rest, gas pushes the truck forward; brake turns into reverse torque on the rear wheels.
        Assert.Contains("relativeForce=(0.00, 0.00, 8000.00)", phone.Run("enter ControlGas 310 260", "wait 0.1", truck));
        // Gas is released before the brake is pressed, so the negative torque comes from braking
        // at rest rather than from both inputs at once.
        Assert.Contains("motorTorque=-900,", phone.Run("exit ControlGas 310 260", "enter ControlBrake 120 260", "wait 0.1", "look WheelRL"));
        phone.Run("up ControlBrake 120 260");
        // The truck and its trailer are read in one run so the four fake wheels and the joint's
        // connected body can be checked together.
        string o = phone.Run(truck, "look TRL_Truck_Trailer(Clone)");
        Assert.Contains("truckFakeWheels=[4]", o);
        Assert.Contains("connectedBody=PTR_Player_Vehicle_Truck_Box(Clone)", o);

        // Automatic gear shift and the arrow pad (control scheme 1) from the settings.
        o = phone.Run("click GameManager ButtonPause", "click GameManager ButtonSettings", "wait 0.2", "toggle ToggleAutoGearShift on", "click SettingsPanel(Clone) ButtonSelectControlArrowRight",
            "click SettingsPanel(Clone) ButtonCloseSettingsPanel", "wait 0.5", "click GameManager ButtonPlay", "look");
        // After the settings close, the arrow pad replaces the wheel and the gear display starts
        // in Drive.
        Assert.Contains("ControlArrows", o);
        Assert.Contains("Drive [Drive]", o);
        Assert.Contains("motorTorque=900,", phone.Run("enter ControlGas 310 260", "wait 0.1", "look WheelRL"));
        // Gas is still held from the previous run, so tapping the transmission into Reverse flips
        // the rear torque from 900 to -900 without lifting the pedal.
        o = phone.Run("down AutomaticTransmission 215 540", "up AutomaticTransmission 215 540", "wait 0.1", "look WheelRL", "look");
        Assert.Contains("motorTorque=-900,", o);
        Assert.Contains("Reverse [Reverse]", o);
        // Entering the arrow pad at its left end gives full left lock (-30). Dragging to the right
        // end gives +30.
        Assert.Contains("steerAngle=-30,", phone.Run("exit ControlGas 310 260", "enter ControlArrows 600 170", "wait 0.1", "look WheelFL"));
        Assert.Contains("steerAngle=30,", phone.Run("drag ControlArrows 1040 170", "wait 0.1", "look WheelFL"));
        phone.Run("up ControlArrows 1040 170");

        // A short drag of the view snaps back behind the truck; a long one stays.
        string behind = phone.Run("look CamPivot").Split(" rot")[0];
        // Only the part before " rot" is compared, which keeps the pivot's position and drops its
        // rotation. A 5-pixel drag followed by a one-second wait must return to that same spot.
        Assert.Equal(behind, phone.Run("begindrag CamDrag 540 960", "drag CamDrag 545 960 5 0", "wait 1", "enddrag CamDrag 545 960", "look CamPivot").Split(" rot")[0]);
        Assert.NotEqual(behind, phone.Run("begindrag CamDrag 540 960", "drag CamDrag 840 960 300 0", "wait 0.5", "enddrag CamDrag 840 960", "look CamPivot").Split(" rot")[0]);
        Assert.DoesNotContain("[exception]", phone.Output);
    }

    [Fact]
    public void Tutorial_StepsOneToFour_ReviewFromSettings()
    {
        // Cell 0 is the first level, which opens with the tutorial instead of the zone preview.
        // That is why neither the controls nor GameStopped appear.
        Phone phone = ToPlay("LevelPack1", 0, 0);
        string o = phone.Run("look");
        Assert.Contains("Instruction1", o);
        Assert.DoesNotContain("ControlScheme", o);
        Assert.DoesNotContain("ButtonPause", o);
        Assert.DoesNotContain("GameStopped", o);

        o = phone.Run("click GameInstruction ButtonNextStep1", "look");
        Assert.Contains("Instruction2", o);
        Assert.Contains("ControlScheme0", o);
        // Reviewing from settings: the panel and controls hide, the chosen scheme comes back with it.
        o = phone.Run("click GameInstruction ButtonSettings1", "wait 0.2", "look");
        Assert.DoesNotContain("Instruction2", o);
        Assert.DoesNotContain("ControlScheme0", o);
        // The control scheme chosen while the tutorial is hidden is the one shown when step 2
        // returns.
        o = phone.Run("click SettingsPanel(Clone) ButtonSelectControlArrowRight", "click SettingsPanel(Clone) ButtonCloseSettingsPanel", "wait 0.5", "look");
        Assert.Contains("Instruction2", o);
        Assert.Contains("ControlScheme1", o);

        // Step 3 hides the controls again, and step 4 completes the tutorial and restores the full
        // driving screen.
        o = phone.Run("click GameInstruction ButtonNextStep2", "look");
        Assert.Contains("Instruction3", o);
        Assert.DoesNotContain("ControlScheme", o);
        Assert.Contains("Instruction4", phone.Run("click GameInstruction ButtonNextStep3", "look"));
        o = phone.Run("click GameInstruction ButtonNextStep4", "look");
        // The leading space skips names such as GameInstruction and matches only the step panels.
        Assert.DoesNotContain(" Instruction", o);
        Assert.Contains("ButtonPause", o);
        Assert.Contains("ButtonCamera", o);
        Assert.Contains("ControlScheme1", o);
        // No banner appears during the whole tutorial level.
        Assert.DoesNotContain("[ad] banner shown", phone.Output);
    }

    [Fact]
    public void Ads_BannerOnStops_RequestedEveryFifthStop_InterstitialWhenDue_NoneAfterNoAds()
    {
        // Loading the level shows its zone preview as the first stop, and a banner comes with it.
        Phone phone = ToPlay("LevelPack1", 3, 3);
        Assert.Contains("[ad] banner shown", phone.Output);
        Assert.Contains("[ad] banner hidden", phone.Run(Close));
        Assert.Contains("[ad] banner shown", phone.Run("click GameManager ButtonPause"));
        Assert.Contains("[ad] banner hidden", phone.Run("click GameManager ButtonPlay"));
        Assert.Contains("[ad] banner shown", phone.Run("trigger PlayerCollider CarCollider"));
        // stop counts the stops. The crash is the one before the loop, and each pass adds a
        // restart. From the second pass on, a pause comes before each restart.
        for (int stop = 2; stop <= 5; stop++)
        {
            // The first restart from the crash panel, the others from the pause panel.
            if (stop > 2) phone.Run(Close, "click GameManager ButtonPause");
            string restart = phone.Run("click GameManager ButtonRestart", "wait 1.5");
            // Equal rather than Contains also fails when an earlier restart requests a banner, so
            // only the fifth stop may request one.
            Assert.Equal(stop == 5, restart.Contains("[ad] banner requested"));
        }

        // After 120 seconds the interstitial is due, so the next restart shows it and pauses the
        // environment sound until the preview is closed.
        string o = phone.Run("wait 120", Close, "click GameManager ButtonPause", "click GameManager ButtonRestart", "wait 1.5");
        Assert.Contains("[ad] interstitial shown", o);
        Assert.Contains("[sound] environment paused", o);
        Assert.Contains("[sound] environment resumed", phone.Run(Close, "wait 0.2"));

        // No ads bought (in level select): no banner and no interstitial on any stop after it.
        phone.Set("UnityEngine.Purchasing.StoreStandIn", "approvePurchases", true);
        // The purchase is made from level select, and its success popup is closed before the level
        // is tapped again.
        phone.Run("click GameManager ButtonPause", "click GameManager ButtonLevelSelect", "wait 2", "click PurchaseHelper ButtonBuyNoAds", "wait 1", "click PurchaseSuccessful(Clone) ButtonClosePrefab", "wait 1");
        // The tap output and all of the later stops are joined, so one DoesNotContain covers the
        // load, a restart after the wait, a pause and a crash.
        o = TapLevel(phone, 3) + phone.Run("wait 120", Close, "click GameManager ButtonPause", "click GameManager ButtonRestart", "wait 1.5",
            Close, "click GameManager ButtonPause", "click GameManager ButtonPlay", "trigger PlayerCollider CarCollider");
        Assert.Contains("[scene] Play", o);
        Assert.DoesNotContain("[ad]", o);
    }

    [Fact]
    public void SkipLevel_UsesTheTwoFreeSkips_ThenOpensThePurchaseList()
    {
        // A fresh phone starts with two free skips, shown on the screen once the preview is
        // closed.
        Phone phone = ToPlay("LevelPack1", 3, 3);
        Assert.Contains("SkipLevelRemainingText \"2\"", phone.Run(Close, "look"));
        Assert.Contains("[scene] LevelManager", phone.Run("click PurchaseHelper ButtonSkipLevel", "wait 2"));
        // A skip counts as passing the level: progress, plvs and pSL each go up by one.
        Assert.Equal("LevelPack1|4", phone.Pref("LevelPack1"));
        Assert.Equal(1, phone.PrefInt("plvs"));
        Assert.Equal(1, phone.PrefInt("pSL"));

        TapLevel(phone, 4);
        Assert.Contains("[scene] LevelManager", phone.Run(Close, "click PurchaseHelper ButtonSkipLevel", "wait 2"));
        TapLevel(phone, 5);
        string o = phone.Run(Close, "look");
        // After the second skip the counter shows the skipLevelZero text instead of a number.
        Assert.Contains("SkipLevelRemaining [skipLevelZero]", o);
        // With no skips left, the button opens the purchase list. The scene and the saved progress
        // stay as they were.
        o = phone.Run("click PurchaseHelper ButtonSkipLevel", "wait 1", "look");
        Assert.Contains("PurchaseList(Clone)", o);
        Assert.DoesNotContain("[scene]", o);
        Assert.Equal("LevelPack1|5", phone.Pref("LevelPack1"));
        Assert.Equal(2, phone.PrefInt("plvs"));
        // Replaying an older level shows no skip button.
        phone.Run("click PurchaseList(Clone) ButtonClosePurchaseList", "wait 0.5", "click GameManager ButtonPause", "click GameManager ButtonLevelSelect", "wait 2");
        // Cell 3 is now older than the saved progress of 5, so the skip button is absent.
        TapLevel(phone, 3);
        Assert.DoesNotContain("SkipLevel", phone.Run(Close, "look"));
    }

    [Fact]
    public void SettingsInPlay_ReachTheWheelCameraShadowsAndControls()
    {
        Phone phone = ToPlay("LevelPack1", 3, 3);
        // Every change and all three readings happen in one run, so the screen, the wheel and the
        // camera are seen with the panel still open.
        string o = phone.Run(Close, "click GameManager ButtonPause", "click GameManager ButtonSettings", "wait 0.2", "click SettingsPanel(Clone) ButtonChangeSteeringWheelDegree", "toggle ToggleInvertCameraYAxis on", "toggle ToggleEnvironmentShadows off", "look", "look RotSWCanvas", "look CamDrag");
        Assert.Contains("maximumSteeringAngle=360", o);
        Assert.Contains("yInvert=True", o);
        // " Shadow\n" matches only objects named exactly Shadow at the end of a line. Turning
        // environment shadows off removes every one of them.
        Assert.Equal(0, Count(o, " Shadow\n"));
        Assert.True(Count(phone.Run("toggle ToggleEnvironmentShadows on", "look"), " Shadow\n") >= 3);

        o = phone.Run("click SettingsPanel(Clone) ButtonSelectControlArrowRight", "click SettingsPanel(Clone) ButtonCloseSettingsPanel", "wait 0.5", "click GameManager ButtonPlay", "look");
        Assert.Contains("ControlScheme1", o);
        Assert.DoesNotContain("ControlScheme0", o);
        Assert.DoesNotContain("SettingsPanel(Clone)", o);
        Assert.Contains("[ad] banner shown", o);
        Assert.DoesNotContain("[exception]", phone.Output);
    }
}
