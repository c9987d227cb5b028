/*
 * Starts phones on fresh or reused data folders and checks the menus. On later starts the Hads
 * scene browses an ad list read from a file URL given in AD_LIST_URL, and every way out of it
 * leads Home. The tests also cover the home buttons, the quit panel, a rate panel that opens on
 * the fifth visit, and settings saved per control and read back on reopening. Sound tests cover
 * per-clip caps, the music fade-in and pausing at zero volume, and sharing writes a PNG
 * screenshot.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// The splash, the home menu, its settings and rate panels, sound and music, and sharing.
public class MenuTests
{
    /// <summary>
    /// Three rows for the ad screen. The first row's colour FF8800 shows as RGBA(1.000, 0.533,
    /// 0.000), since 0x88 is 136 and 136/255 is 0.533. Its button text is INSTALL. The second row
    /// reads GET with text colour 000000. The third row has fewer fields and shows no
    /// ButtonPlayText.
    /// </summary>
    private const string adList =
        "g1,,,com.other.one,,,https://games.example/one,,FF8800,,INSTALL,FFFFFF,,,10\n" +
        "g1,,,com.other.two,,,https://games.example/two,,00FF00,,GET,000000,X,X,0\n" +
        "g1,,,com.other.three,,,https://games.example/three,X,,X";

    private static string AdListUrl(string content)
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, content);
        return "file://" + path;
    }

    /// <summary>
    /// A later start in the Hads scene on an existing data folder, with the ad list at the given
    /// URL.
    /// </summary>
    private static Phone Later(string dataDir, string listUrl) => new Phone("Hads", dataDir, null, ("AD_LIST_URL", listUrl));

    /// <summary>
    /// Matches a whole output line, with an optional carriage return, so indentation and exact text
    /// count; Multiline makes ^ and $ work per line.
    /// </summary>
    private static bool Shows(string output, string line) => Regex.IsMatch(output, "^" + Regex.Escape(line) + "\r?$", RegexOptions.Multiline);

    [Fact]
    public void SplashSkipsTheFirstStartThenBrowsesTheAdListAndOpensTheItemsLink()
    {
        var first = new Phone();
        // The first start on empty data goes straight Home within 0.2 s, with no ad screen.
        Assert.Contains("[scene] Home", first.Run("wait 0.2"));

        string url = AdListUrl(adList + "\n");
        var phone = Later(first.dataDir, url);
        string shown = phone.Run("wait 1", "look", "look ButtonPlay");
        Assert.DoesNotContain("[scene] Home", shown);
        Assert.True(Shows(shown, "    ButtonPlayText \"INSTALL\""));
        Assert.True(Shows(shown, "    RadioButton0 [RadioChecked]"));
        Assert.True(Shows(shown, "    RadioButton2 [RadioUnchecked]"));
        Assert.Contains("color=RGBA(1.000, 0.533, 0.000, 1.000)", shown);

        string right = phone.Run("click Hads ButtonRight", "look", "look ButtonPlayText");
        Assert.True(Shows(right, "    ButtonPlayText \"GET\""));
        Assert.True(Shows(right, "    RadioButton1 [RadioChecked]"));
        Assert.Contains("Text: text=\"GET\", color=RGBA(0.000, 0.000, 0.000, 1.000)", right);

        // Two left presses from item 1 go to 0 and then wrap to the last item, 2, whose row has no
        // button text.
        string wrapped = phone.Run("click Hads ButtonLeft", "click Hads ButtonLeft", "look");
        Assert.True(Shows(wrapped, "    RadioButton2 [RadioChecked]"));
        Assert.DoesNotContain("ButtonPlayText", wrapped);

        // Opening the item's link also moves on Home.
        string opened = phone.Run("click Hads ButtonOpenURL", "wait 0.1");
        Assert.Contains("[url] https://games.example/three", opened);
        Assert.Contains("[scene] Home", opened);
        Assert.DoesNotContain("[exception]", phone.Output);

        string closed = Later(first.dataDir, url).Run("wait 1", "click Hads ButtonClose", "wait 0.1");
        Assert.Contains("[scene] Home", closed);
        Assert.DoesNotContain("[url]", closed);

        // Escape on the ad screen quits instead of going Home.
        Assert.Contains("[quit]", Later(first.dataDir, url).Run("wait 1", "key Escape"));
        // A list that is missing, or holds only a blank line, leads Home without an exception.
        Assert.Contains("[scene] Home", Later(first.dataDir, "file:///no/such/list.txt").Run("wait 0.2"));
        string empty = Later(first.dataDir, AdListUrl("\r\n")).Run("wait 0.2");
        Assert.Contains("[scene] Home", empty);
        Assert.DoesNotContain("[exception]", empty);

        // A picture by its own address, a blank line and a row too short to read, a play button without colour.
        string picture = Path.GetTempFileName();
        File.WriteAllBytes(picture, System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAABCAIAAAB7QOjdAAAADUlEQVR42mP4z8AARAAI/gH/GcBr5wAAAABJRU5ErkJggg=="));
        // The row names a picture by its own file URL, and a blank line and a two-field row
        // follow, which must be skipped without error.
        string own = Later(first.dataDir, AdListUrl("g2,,,com.other.four,file://" + picture + ",,https://games.example/four,,,,PLAY,000000,,,0\n\ng2,short\n")).Run("wait 1", "look", "look ButtonPlay");
        Assert.True(Shows(own, "QTex [2x1]"), own);
        // With the colour field empty, the play button image gets colour RGBA(0, 0, 0, 0).
        Assert.Contains("Image: sprite=ButtonPlay, fillAmount=1, color=RGBA(0.000, 0.000, 0.000, 0.000)", own);
        Assert.DoesNotContain("[exception]", own);
    }

    [Fact]
    public void HomeButtonsOpenPanelsLinksAndTheNextScene()
    {
        var phone = new Phone();
        phone.Run("wait 1");

        // Escape opens the quit panel, No closes it, and Yes sends the app to the background
        // rather than quitting.
        Assert.Contains("  PanelQuit [PanelQuit]", phone.Run("key Escape", "look"));
        Assert.DoesNotContain("PanelQuit", phone.Run("click HContr ButtonQuitNo", "look"));
        Assert.Contains("[device] moved to background", phone.Run("key Escape", "click HContr ButtonQuitYes", "wait 0.2"));

        string links = phone.Run("click HContr ButtonMore", "click HContr ButtonYouTube", "click HContr ButtonFacebook", "wait 0.2");
        Assert.Contains("[url] https://studio.example/more-games", links);
        Assert.Contains("[url] https://studio.example/youtube", links);
        Assert.Contains("[url] https://studio.example/facebook", links);

        Assert.False(Shows(phone.Run("click HContr ButtonHeadlightOFF", "look"), "  Headlight"));
        Assert.True(Shows(phone.Run("click HContr HeadlightON", "look"), "  Headlight"));

        Assert.Contains("SettingsPanel(Clone) [SettingsPanel]", phone.Run("click HContr ButtonSettings", "wait 0.1", "look"));
        Assert.DoesNotContain("SettingsPanel(Clone)", phone.Run("click SettingsPanel(Clone) ButtonCloseSettingsPanel", "wait 0.2", "look"));

        Assert.Contains("[scene] LevelManager", phone.Run("click HContr ButtonPlay", "wait 1"));
        // Pressing Play saves LMLastScrollbarVal as 1 before the level manager loads.
        Assert.Equal(1f, (float)phone.Call("CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs", "GetFloat", "LMLastScrollbarVal", 0f));
        Assert.DoesNotContain("[exception]", phone.Output);
    }

    [Fact]
    public void RatePanelOpensOnTheFifthVisitOnceAndRatesOrCloses()
    {
        var phone = new Phone();
        // The start and three regained focuses make four visits and show nothing; the fourth
        // focus, the fifth visit, opens the panel.
        Assert.DoesNotContain("RateContr(Clone)", phone.Run("wait 1", "focus on", "focus on", "focus on", "look"));
        Assert.Contains("RateContr(Clone) [RateContr]", phone.Run("focus on", "look"));

        string rated = phone.Run("click RateContr(Clone) ButtonRate", "wait 0.2", "look");
        Assert.Contains("[url] market://details?id=", rated);
        Assert.DoesNotContain("RateContr(Clone)", rated);
        Assert.Equal(1, phone.PrefInt("rated"));

        var other = new Phone();
        other.Run("wait 1", "focus on", "focus on", "focus on", "focus on");
        // Closing the panel does not rate: no link opens, rated stays 0, and a further focus does
        // not reopen it.
        string closed = other.Run("click RateContr(Clone) ButtonClosePrefab", "wait 0.2", "focus on", "look");
        Assert.DoesNotContain("RateContr(Clone)", closed);
        Assert.DoesNotContain("[url]", closed);
        Assert.Equal(0, other.PrefInt("rated"));
    }

    [Fact]
    public void SettingsPanelSavesEachControlAndReachesTheManagers()
    {
        var phone = new Phone();
        phone.Run("wait 1", "click HContr ButtonSettings", "wait 0.1");

        // Slider values 3 and 2 are saved and used as tenths: 0.3 for sounds and 0.2 for music.
        string volumes = phone.Run("slide SliderSoundVolume 3", "slide SliderMusicVolume 2", "toggle ToggleEnvironmentShadows off", "look MusicManager");
        Assert.Equal(0.3f, (float)phone.Call("CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs", "GetFloat", "SoundVolume", 0f), 3);
        Assert.Equal(0.2f, (float)phone.Call("CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs", "GetFloat", "MusicVolume", 0f), 3);
        Assert.Contains("[sound] click volume 0.3", volumes);
        Assert.Contains("AudioSource: clip=MusicMenu, volume=0.2,", volumes);
        Assert.DoesNotContain("paused", volumes);

        phone.Run("toggle ToggleInvertCameraYAxis on", "toggle ToggleAutoGearShift on");
        Assert.Equal("Off", phone.Pref("EnvironmentShadows"));
        Assert.Equal(1, phone.PrefInt("InvertCameraYAxis"));
        Assert.Equal("On", phone.Pref("AutoGearShift"));

        // One press of the steering button sets 360 and saves it.
        Assert.Contains("TextSteeringWheelDegree \"360°\"", phone.Run("click SettingsPanel(Clone) ButtonChangeSteeringWheelDegree", "look"));
        Assert.Equal(360, phone.PrefInt("SteeringWheelDegree"));

        // Left gives control 5 and right then gives 0, so the choice wraps from 5 back to 0, and
        // each control shows its own panel.
        string left = phone.Run("click SettingsPanel(Clone) ButtonSelectControlArrowLeft", "look");
        Assert.Equal(5, phone.PrefInt("ActualPlayerControl"));
        Assert.Contains("Control5 [Control5]", left);
        Assert.DoesNotContain("ControlTweak1", left);
        string right = phone.Run("click SettingsPanel(Clone) ButtonSelectControlArrowRight", "look");
        Assert.Equal(0, phone.PrefInt("ActualPlayerControl"));
        Assert.Contains("ControlTweak1 [ControlTweak1]", right);

        Assert.Contains("[url] market://details?id=", phone.Run("click SettingsPanel(Clone) CheckForUpdates", "wait 0.2"));

        // A reopened panel shows the saved settings.
        phone.Run("click SettingsPanel(Clone) ButtonCloseSettingsPanel", "wait 0.2", "click HContr ButtonSettings", "wait 0.1");
        Assert.Contains("isOn=False", phone.Run("look ToggleEnvironmentShadows"));
        Assert.Contains("isOn=True", phone.Run("look ToggleAutoGearShift"));
        Assert.Contains("value=2", phone.Run("look SliderMusicVolume"));
        Assert.DoesNotContain("[exception]", phone.Output);
    }

    [Fact]
    public void SoundCapsEachClipMusicFadesInAndZeroVolumePauses()
    {
        var phone = new Phone();
        Assert.Contains("[sound] MusicMenu (loop) volume 0.5", phone.Run("wait 0.4", "look MusicManager"));
        // Read mid-fade, the music volume lies between 0 and the 0.5 target; a second later it has
        // reached 0.5.
        float fading = float.Parse(Regex.Match(phone.Run("look MusicManager"), @"AudioSource: clip=MusicMenu, volume=([\d.]+)").Groups[1].Value);
        Assert.InRange(fading, 0.01f, 0.49f);
        Assert.Contains("AudioSource: clip=MusicMenu, volume=0.5,", phone.Run("wait 1", "look MusicManager"));

        // Up to maxSimlutSfxOfOneType + 1 (3) of one clip at once; the count frees as they end.
        string clicks = phone.Run("click HContr ButtonYouTube", "click HContr ButtonYouTube", "click HContr ButtonYouTube", "click HContr ButtonYouTube", "click HContr ButtonYouTube");
        // Five quick clicks play only three click sounds.
        Assert.Equal(3, Regex.Matches(clicks, @"\[sound\] click").Count);
        // After 0.3 s the earlier clicks have ended, so a click sounds again.
        Assert.Contains("[sound] click", phone.Run("wait 0.3", "click HContr ButtonYouTube"));

        phone.Run("click HContr ButtonSettings", "wait 0.1");
        // Music volume 0 pauses the music, and sound volume 0 silences clicks.
        Assert.Contains("[sound] MusicMenu paused", phone.Run("slide SliderMusicVolume 0"));
        Assert.DoesNotContain("[sound] click", phone.Run("slide SliderSoundVolume 0", "wait 0.3", "click SettingsPanel(Clone) CheckForUpdates"));

        // The next start keeps both off.
        string restarted = new Phone("Hads", phone.dataDir).Run("wait 1", "click HContr ButtonYouTube");
        Assert.Contains("[sound] MusicMenu paused", restarted);
        Assert.DoesNotContain("[sound] click", restarted);
    }

    [Fact]
    public void SoundVolumeIsKeptForTheNextStart()
    {
        var phone = new Phone();
        phone.Run("wait 1", "click HContr ButtonSettings", "wait 0.1", "slide SliderSoundVolume 3");
        Assert.Contains("[sound] click volume 0.3", new Phone("Hads", phone.dataDir).Run("wait 1", "click HContr ButtonYouTube"));
    }

    [Fact]
    public void ShareWritesThePngAndHandsItToTheShareSheet()
    {
        var phone = new Phone();
        string shared = phone.Run("wait 1", "click Share ButtonShare", "wait 0.2");
        string path = phone.dataDir + "/Screenshot.png";
        // The share line holds, split by bars, a subject, a text with the game link, the sheet
        // title and the saved PNG path.
        Assert.Matches(@"\[share\] [^|]+ \| Play New Game .*https://studio.example/parking.* \| Share the Game! \| " + Regex.Escape(path), shared);
        byte[] png = File.ReadAllBytes(path);
        // 137, 80, 78, 71 is the start of the PNG file signature.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png[..4]);
    }
}
