/*
 * Drives a phone from the home menu into the level manager and checks its behaviour there. A tap
 * on an unlocked cell loads that level, and the scroll position comes back afterwards. A partner
 * app unlocks its pack, and that unlock is kept in the data folder. The progress overlay and bar
 * follow the levels passed, and the pack 4 timers run on device uptime. Purchases depend on store
 * approval, and the loading screen shows a speech bubble. Each test builds on ToLevelManager, so
 * every check starts on a LevelManager screen reached from Play.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Level selection, its progress bar, pack 4 timers and purchases, and the loading screen.
public class LevelSelectTests
{
    // Screen points of LevelPack1 cells (see LevelManagerScene): level n at 315 + 150 * (n % 5), 1700 - 80 * (n / 5).
    private const string Level0 = "GridLevelPack1 315 1700", Level1 = "GridLevelPack1 465 1700";

    /// <summary>
    /// Waits out the splash, presses Play and waits for the load. Then it asserts that the last
    /// scene loaded is LevelManager, so the caller can chain further steps on the returned phone.
    /// </summary>
    private static Phone ToLevelManager(Phone phone)
    {
        phone.Run("wait 3", "click HContr ButtonPlay", "wait 2");
        Assert.EndsWith("[scene] LevelManager", Scenes(phone.Output));
        return phone;
    }

    /// <summary>
    /// Joins every "[scene] Name" marker in output order, so EndsWith checks the last scene loaded
    /// and not just any one.
    /// </summary>
    private static string Scenes(string output) => string.Join(" ", Regex.Matches(output, @"\[scene\] \w+").Select(m => m.Value));

    /// <summary>
    /// A tap is a press and a release on the same point followed by a 2 s wait; the return value
    /// holds only the output of these steps.
    /// </summary>
    private static string Tap(Phone phone, string cell) => phone.Run("down " + cell, "up " + cell, "wait 2");

    [Fact]
    public void TapOnAnUnlockedCellLoadsItsLevelAndBackComesToTheSameScroll()
    {
        Phone phone = ToLevelManager(new Phone());
        // Level 1 is still locked on a fresh start, so tapping it loads no scene; it opens once
        // level 0 is passed, as the progress test shows.
        Assert.DoesNotContain("[scene]", Tap(phone, Level1));
        // A press and a release 15 points apart load nothing, even though both points lie near
        // level 0's centre.
        Assert.DoesNotContain("[scene]", phone.Run("down " + Level0, "up GridLevelPack1 330 1700", "wait 2"));
        // The scroll is moved to 0.4 before loading, so that look Scrollbar can later show it
        // restored after the way back.
        phone.Run("slide Scrollbar 0.4");

        Assert.Contains("[scene] LoadingLevel", Tap(phone, Level0));
        // The pref nl keeps the chosen level as pack name and level index joined by a bar.
        Assert.Equal("LevelPack1|0", phone.Pref("nl"));
        Assert.Contains("[scene] Play", phone.Run("wait 3"));
        Assert.Contains("[scene] LevelManager", phone.Run("key Escape", "wait 2"));
        Assert.Contains("value=0.4", phone.Run("look Scrollbar"));
        Assert.Contains("ClickEffect", phone.Run("look"));

        Assert.Contains("[scene] Home", phone.Run("key Escape", "wait 1"));
        Assert.DoesNotContain("[exception]", phone.Output);
    }

    [Fact]
    public void PartnerLinksAndStayUpToDateWithTheRatePanelOnce()
    {
        Phone phone = ToLevelManager(new Phone());
        Assert.Contains("[url] market://details?id=com.examplestudio.dorfgolfing", phone.Run("click LManagerContr ButtonDownloadMiniGolfToUnlock", "wait 0.5"));
        Assert.Contains("[url] market://details?id=com.examplestudio.bubbleshooter", phone.Run("click LManagerContr ButtonDownloadBubbleShooterToUnlock", "wait 0.5"));

        // Pausing and resuming shows no rate panel before the stay-up-to-date link has been
        // opened. After the link it shows the panel once, and a later pause cycle after closing it
        // shows none.
        Assert.DoesNotContain("RateContr", phone.Run("pause on", "pause off", "look"));
        Assert.Contains("[url] http://www.facebook.com/", phone.Run("click LManagerContr ButtonStayUpToDate", "wait 0.5"));
        Assert.Contains("RateContr(Clone)", phone.Run("pause on", "pause off", "look"));
        phone.Run("click RateContr(Clone) ButtonClosePrefab", "wait 0.5", "pause on", "pause off");
        Assert.DoesNotContain("RateContr(Clone)", phone.Run("look"));
        Assert.DoesNotContain("[exception]", phone.Output);
    }

    [Fact]
    public void AnInstalledPartnerAppUnlocksItsPackForGood()
    {
        // Listing only the mini golf package as installed removes only that overlay; the bubble
        // shooter overlay stays.
        Phone first = ToLevelManager(new Phone(env: ("INSTALLED_APPS", "com.examplestudio.dorfgolfing")));
        string screen = first.Run("look");
        Assert.DoesNotContain("UnlockOverlayMiniGolf", screen);
        Assert.Contains("UnlockOverlayBubbleShooter", screen);

        // A tap on a pack 3 cell hits the still-present bubble shooter overlay, so no level loads.
        string locked = first.Run("down GridLevelPack3 315 620", "up GridLevelPack3 315 620", "wait 2");
        Assert.Contains("the touch lands on UnlockOverlayBubbleShooter", locked);
        Assert.DoesNotContain("[scene]", locked);

        // A new phone on the same data folder, without the installed-app list, still sees the pack
        // open, and a pack 2 cell loads. This shows the unlock was saved.
        Phone again = ToLevelManager(new Phone(dataDir: first.dataDir));
        Assert.DoesNotContain("UnlockOverlayMiniGolf", again.Run("look"));
        Assert.Contains("[scene] LoadingLevel", again.Run("down GridLevelPack2 315 920", "up GridLevelPack2 315 920", "wait 2"));
        Assert.DoesNotContain("[exception]", first.Output + again.Output);
    }

    [Fact]
    public void ProgressBarAndOverlaysFollowTheLevelsPassed()
    {
        Phone phone = ToLevelManager(new Phone());
        // OverlayPlay marks the next level to play: at first it sits on level 0's column x 315, 3
        // points above the cell centre, and after one level is passed it moves to x 465.
        Assert.Contains("at (315.00, 1703.00", phone.Run("look LevelPack1/OverlayPlay"));
        Tap(phone, Level0);
        // The 3 s wait covers the loading screen; skipping the level counts as passing it, so plvs
        // becomes 1.
        phone.Run("wait 3", "click PurchaseHelper ButtonSkipLevel", "wait 2");
        Assert.EndsWith("[scene] LevelManager", Scenes(phone.Output));
        Assert.Equal(1, phone.PrefInt("plvs"));

        string shown = phone.Run("wait 2", "look");
        Assert.Contains("TextIndicator \"1%\"", shown);
        Assert.DoesNotContain("chargeUp", phone.Output);
        Assert.Contains("at (465.00, 1703.00", phone.Run("look LevelPack1/OverlayPlay"));
        Assert.Contains("[scene] LoadingLevel", Tap(phone, Level1));
        Assert.Equal("LevelPack1|1", phone.Pref("nl"));
    }

    [Fact]
    public void Pack4TimersCountUptimeAcrossPausesAndStartsThenUnlock()
    {
        // One hour in milliseconds, the unit of uptimeShiftMs and of the saved counter.
        const long hour = 3600000;
        Phone phone = ToLevelManager(new Phone());
        // A fresh start shows just under 18 hours left on the active pack 4 timer.
        Assert.Contains("TimeLeftActive \"17:59:5", phone.Run("look"));
        // Shifting device uptime by 19 h makes Timer1 disappear and the active timer read 16:59:5x
        // on the next update.
        phone.Set("UnityEngine.AndroidDevice", "uptimeShiftMs", 19 * hour);
        string screen = phone.Run("wait 1.5", "look");
        Assert.DoesNotContain("Timer1", screen);
        Assert.Contains("TimeLeftActive \"16:59:5", screen);
        phone.Run("pause on", "pause off");
        // After a pause cycle, the saved counter holds the elapsed uptime, within one minute
        // (60000 ms) over 19 h.
        Assert.InRange(long.Parse(phone.Pref("timeMilliseondsCounter")), 19 * hour, 19 * hour + 60000);

        // A new start on the same data with the same shift resumes from the saved counter, not
        // from zero.
        Phone again = new Phone(dataDir: phone.dataDir);
        again.Set("UnityEngine.AndroidDevice", "uptimeShiftMs", 19 * hour);
        ToLevelManager(again);
        Assert.Contains("TimeLeftActive \"16:59:", again.Run("wait 1.5", "look"));
        // At 163 h the pack unlocks: the header is gone and pULP4 is saved as 1.
        again.Set("UnityEngine.AndroidDevice", "uptimeShiftMs", 163 * hour);
        Assert.DoesNotContain("UnlockLevelPack4Header", again.Run("wait 1.5", "look"));
        Assert.Equal(1, again.PrefInt("pULP4"));
        Assert.DoesNotContain("[exception]", phone.Output + again.Output);
    }

    [Fact]
    public void PurchasesShowPricesFailUnpaidAndWorkWhenApproved()
    {
        Phone phone = ToLevelManager(new Phone());
        string list = phone.Run("click PurchaseHelper ButtonOpenPurchaseList", "look");
        Assert.Contains("Price \"0.99 €\"", list);
        Assert.Contains("Price \"3.99 €\"", list);
        phone.Run("click PurchaseList(Clone) ButtonClosePurchaseList", "wait 0.5");

        // A tap at y 320 lands on the pack 4 header, while a press at y 1100 falls outside the
        // grid.
        Assert.Contains("the touch lands on UnlockLevelPack4Header", phone.Run("down GridLevelPack4 315 320", "up GridLevelPack4 315 320"));
        Assert.Contains("the touch misses GridLevelPack4", phone.Run("down GridLevelPack4 315 1100"));
        // The host refuses to call a purchase handler that no visible button calls, so pULP4 stays
        // 0.
        Assert.Contains("[host] no button on screen calls PurchaseHelper ProductPurchasedUnlockLP4", phone.Run("click PurchaseHelper ProductPurchasedUnlockLP4", "wait 0.5"));
        Assert.Equal(0, phone.PrefInt("pULP4"));

        // Without store approval, each buy reports unpaid and opens a PurchaseFailed panel, which
        // its close button removes.
        foreach (string buy in new[] { "ButtonBuyNoAds", "ButtonBuyUnlockLevelPack4" })
        {
            Assert.Contains("unpaid", phone.Run("click PurchaseHelper " + buy, "wait 0.5"));
            Assert.Contains("PurchaseFailed(Clone)", phone.Run("look"));
            phone.Run("click PurchaseFailed(Clone) ButtonClosePrefab", "wait 0.5");
            Assert.DoesNotContain("PurchaseFailed", phone.Run("look"));
        }

        // From here on the store approves purchases, so the same buttons succeed.
        phone.Set("UnityEngine.Purchasing.StoreStandIn", "approvePurchases", true);
        phone.Run("click PurchaseHelper ButtonBuyNoAds", "wait 0.5", "click PurchaseHelper ButtonBuyUnlockLevelPack4", "wait 0.5");
        // The 10 picks the button whose listener carries that fixed argument.
        phone.Run("click PurchaseHelper ButtonOpenPurchaseList", "wait 0.1", "click PurchaseList(Clone) ButtonBuySkipLevelAdd 10", "wait 0.5");
        Assert.Equal(12, phone.PrefInt("pSL"));
        string screen = phone.Run("look");
        Assert.Contains("PurchaseSuccessful(Clone)", screen);
        Assert.DoesNotContain("ButtonNoAds", screen);
        Assert.DoesNotContain("UnlockLevelPack4Header", screen);
        Assert.Equal(1, phone.PrefInt("pNA"));
        Assert.Equal(1, phone.PrefInt("pULP4"));
        string home = phone.Run("key Escape", "wait 2");
        Assert.Contains("[scene] Home", home);
        // After no-ads is bought, the way home shows no ad.
        Assert.DoesNotContain("[ad]", home);
        Assert.DoesNotContain("[exception]", phone.Output);
    }

    // Loads levels until a load shows a speech bubble (one comes every few loads).
    private static string UntilSpeechBubble(Phone phone)
    {
        for (int i = 0; i < 12; i++)
        {
            Tap(phone, Level0);
            string loading = phone.Run("wait 2");
            if (!loading.Contains("[scene] Play")) return phone.Run("look");
            phone.Run("key Escape", "wait 2");
        }
        return "";
    }

    [Fact]
    public void LoadingScreenShowsASpeechBubbleEveryFewLoads()
    {
        Phone phone = ToLevelManager(new Phone());
        string bubble = UntilSpeechBubble(phone);
        // At least one load went straight to Play before the load that stopped for the bubble.
        Assert.Matches(@"\[scene\] LoadingLevel[\s\S]*\[scene\] Play[\s\S]*\[scene\] LoadingLevel", phone.Output);
        Assert.Contains("SpeechBubble", bubble);
        Assert.Contains("ButtonNextLevel", bubble);
        Assert.Contains("[url] market://details?id=", phone.Run("click LLContr ButtonPlay", "wait 0.5"));
        Assert.Contains("[url] https://www.youtube.com/", phone.Run("click LLContr ImgBtnVideoOverlay", "wait 0.5"));
        Assert.Contains("[url] http://www.facebook.com/", phone.Run("click LLContr ButtonExternalLink", "wait 0.5"));
        Assert.Contains("[scene] LevelManager", phone.Run("key Escape", "wait 2"));

        Assert.Contains("ButtonNextLevel", UntilSpeechBubble(phone));
        // The bubble's next-level button continues into Play.
        Assert.Contains("[scene] Play", phone.Run("click LLContr ButtonGoToNextLevel", "wait 1"));
        Assert.DoesNotContain("[exception]", phone.Output);
    }
}
