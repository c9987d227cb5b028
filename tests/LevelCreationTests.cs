/*
 * Checks the LevelCreation scene in four ways: with no level string set, it prints a laid-out
 * default level. Given a string, it rebuilds the same string part by part and prints each parking
 * space's position. An empty string gives a notice, and under a culture that writes decimals with
 * a comma the numbers keep their dots.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

public class LevelCreationTests
{
    [Fact]
    public void PrintsTheLaidOutLevelAndRebuildsAStringPartByPart()
    {
        Assert.Contains("Final Str: |PCA:0,0,-12,0|PSP:0,0,0,180|PZD:3,0,0,180", new Phone("LevelCreation").Output);

        const string level = "|PTR:-6,0,-22,0|TRL:-6,0,-29,0|PSP:3,0,0,0|PSP:6,0,14,180|PZR:3,0,0,0|PZD:9,0,14,180";
        // After the GetStr click, look ButtonGetString must not report the button inactive, so
        // rebuilding the string leaves that button showing.
        string rebuilt = new Phone("LevelCreation", levelString: level).Run("wait 0.1", "click LevelCreationContr GetStr", "look ButtonGetString");
        Assert.Contains("Final Str: " + level, rebuilt);
        Assert.Contains("Parking Space X Pos.: 12 ### Z Pos.: 14", rebuilt);
        Assert.Equal(10, Regex.Matches(rebuilt, "Parking Space X Pos").Count);
        Assert.DoesNotContain("ButtonGetString (inactive)", rebuilt);

        // An empty string is taken as no level at all, not as a level with no parts.
        Assert.Contains("No existing Str.", new Phone("LevelCreation", levelString: "").Output);

        // A phone that writes decimals with a comma reads and prints them as the string has them.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { Assert.Contains("Final Str: |PCA:1.5,0,-12.25,0", new Phone("LevelCreation", levelString: "|PCA:1.5,0,-12.25,0").Run("wait 0.1", "click LevelCreationContr GetStr")); }
        finally { CultureInfo.CurrentCulture = culture; }
    }
}
