/*
 * These theories and facts pin down the branches the jobs rest on: start pages, star thresholds,
 * ink records, rating choices, daily resets, ads, hints and the command-line device flags. Each
 * seeds PlayerPrefs through Play.Seed where needed, plays a script built with JobTests.Open and
 * Line, then checks the log, a screen or the prefs saved by the run. Star totals follow from ink
 * fractions as in the job tests: 0.2 gives 3 stars, 0.5 gives 2 and 0.9 gives 1.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;
using static JobTests;
using static Play;

/// <summary>The rules, branches and error paths that the jobs rest on, played from the example's start.</summary>
public class RuleTests
{
    [Theory]
    [InlineData(1, 1, "text Chapter1Name: 关卡 1")]
    [InlineData(2, 3, "text Level1Number: 21")]
    public void StartSceneModeOpensItsPage(int mode, int chapter, string shown)
    {
        string save = NewSave();
        // Mode 1 opens the chapter list and mode 2 the level list of the saved chapter, whose
        // first slot for chapter 3 is level 21.
        Seed(save, ("LoadStartSceneMode", mode), ("CurrentChapterIndex", chapter));

        string screen = After(RunIn(save, "screen"), "screen");

        Assert.Contains(shown, screen);
        Assert.DoesNotContain("image StartButton", screen);
    }

    [Theory]
    [InlineData(0.5f, true)]
    [InlineData(0.2f, false)]
    public void ChaptersUnlockAtRunningStarTotals(float sixthLevelInk, bool chapter2Locked)
    {
        string save = NewSave();
        // Five levels at 3 stars make 15; the sixth adds 2 at 0.5 or 3 at 0.2, so chapter 2 stays
        // locked at 17 and opens at 18, while chapter 3 stays locked either way.
        Seed(save, Levels(1, 5, 0.2f).Append(("LevelUsedInk-6", sixthLevelInk)).ToArray());

        string screen = After(RunIn(save, "click StartButton", "screen"), "screen");

        Assert.Equal(chapter2Locked, screen.Contains("image Chapter2Lock"));
        Assert.Contains("image Chapter3Lock", screen);
    }

    [Fact]
    public void ChapterListCentresTheFirstUnpassedChapter()
    {
        string save = NewSave();
        // With all ten chapter 1 levels passed, chapter 2 is the first unpassed one, and the list
        // content is placed at (0, 400).
        Seed(save, Levels(1, 10, 0.2f));

        Assert.Contains("Content at (0.00, 400.00)", RunIn(save, "click StartButton", "where Content"));
    }

    [Theory]
    [InlineData(-1f, false)]
    [InlineData(0.01f, false)]
    [InlineData(0.9f, true)]
    public void OnlyALowerInkReplacesTheRecord(float saved, bool replaced)
    {
        string save = NewSave();
        // A negative saved value seeds nothing, so the first win writes the record.
        if (saved >= 0) Seed(save, ("LevelUsedInk-1", saved));

        RunIn(save, Open(1, 1, Line, "wait 4"));

        float now = float.Parse(Pref(save, "LevelUsedInk-1"), CultureInfo.InvariantCulture);
        // With 0.01 the new ink, at least 0.01, is not lower and the record stays; with 0.9 the
        // lower new value replaces it.
        Assert.Equal(replaced || saved < 0, now != saved);
        Assert.InRange(now, 0.01f, 0.9f);
    }

    [Theory]
    [InlineData(0.9f, "text ToastText: 收集 18 颗星星解锁")]
    [InlineData(0.5f, "text LevelLabel: 关卡 11")]
    public void NextChapterNeedsItsStars(float sixthLevelInk, string shown)
    {
        string save = NewSave();
        // Five levels of 3 stars, and 1 or 2 more: with level 10's 3 stars, 17 or 18 in all.
        Seed(save, Levels(1, 4, 0.2f).Append(("LevelUsedInk-5", 0.9f)).Append(("LevelUsedInk-6", sixthLevelInk)).ToArray());

        // The 0.9 case reaches 17, so NextButton shows the 18-star toast instead of opening
        // chapter 2; the 0.5 case reaches 18 and opens level 11.
        string output = RunIn(save, Open(1, 10, Line, "wait 4", "click NextButton", "screen"));

        Assert.Contains(shown, After(output, "screen"));
    }

    [Fact]
    public void PastTheLastLevelOpensTheChapterList()
    {
        string save = NewSave();
        // All 99 earlier levels are passed, so Open(10, 10) plays level 100, the last, and
        // NextButton falls back to the chapter list.
        Seed(save, Levels(1, 99, 0.2f));

        string output = RunIn(save, Open(10, 10, Line, "wait 4", "click NextButton", "screen"));

        Assert.Contains("text Chapter10Name: 关卡 10", After(output, "screen"));
        Assert.DoesNotContain("text LevelLabel", After(output, "screen"));
    }

    [Theory]
    [InlineData(2, "0", false)]
    [InlineData(4, null, false)]
    [InlineData(5, "0", true)]
    public void RatingChoices(int stars, string needRate, bool opensStore)
    {
        string save = NewSave();
        string output = RunIn(save, "click RateButton", "click Star" + stars, "click RatingOkButton", "quit");

        // Pref gives null when the key was never written, which is what the 4-star choice expects.
        Assert.Equal(needRate, Pref(save, "NeedRate"));
        Assert.Equal(opensStore, output.Contains("[OpenURL]"));
    }

    [Fact]
    public void RatingIsAskedAfterTheFirstWinOfItsLevelAndCloses()
    {
        // Level 5's first win asks for a rating: 2 s after the stroke the rating background is up,
        // 3 s later the stars are shown, and RatingCloseButton removes them.
        string output = Run(Open(1, 5, Line, "wait 2", "screen", "wait 3", "screen", "click RatingCloseButton", "screen"));

        Assert.Contains("image RateBg", After(output, "screen"));
        Assert.Contains("image Star5", After(output, "screen", 2));
        Assert.DoesNotContain("image Star5", After(output, "screen", 3));
    }

    [Theory]
    [InlineData(false, null)]
    [InlineData(true, "5")]
    public void DailyKeysResetOnANewDay(bool todaySeen, string heiBao)
    {
        string save = NewSave();
        string today = DateTime.Now.ToString("D", CultureInfo.InvariantCulture);
        // AllDay holds a slash and an invariant long date; a run on another day drops HeiBao and
        // UnlockWYJ and writes today's date.
        Seed(save, ("HeiBao", 5), ("UnlockWYJ", 1), ("AllDay", todaySeen ? "/" + today : "/Friday, 01 January 2021"));

        RunIn(save, "quit");

        Assert.Equal(heiBao, Pref(save, "HeiBao"));
        Assert.Equal(heiBao == null ? null : "1", Pref(save, "UnlockWYJ"));
        Assert.Contains(today, Pref(save, "AllDay"));
    }

    [Fact]
    public void MuteAllSilencesEveryPlayUntilReplay()
    {
        string save = NewSave();
        // Clicking SoundButton after MuteAllButton still leaves StartButton silent.
        string output = RunIn(save, "click MuteAllButton", "click SoundButton", "click StartButton", "quit");

        Assert.DoesNotContain("[Audio]", After(output, "click StartButton"));
        Assert.Equal("0", Pref(save, "GameMusic"));
    }

    [Theory]
    [InlineData(101)]
    [InlineData(0)]
    public void AMissingLevelLeavesTheFieldEmpty(int level)
    {
        string save = NewSave();
        // 101 is past the last of the 100 levels and 0 is below the first; scene game opens the
        // game directly, so the label shows the number and no character spawns.
        Seed(save, ("LevelInGame", level));

        string output = RunIn(save, "scene game", "screen");

        Assert.Contains("text LevelLabel: 关卡 " + level, After(output, "screen"));
        Assert.DoesNotContain("character", After(output, "screen"));
    }

    [Fact]
    public void AnAdComesEachIntervalOfResultsAboveTheAdLevel()
    {
        string save = NewSave();
        Seed(save, Levels(1, 6, 0.2f));

        // With six levels seeded, chapter 2's first level is played twice through WinRetryButton;
        // no ad shows up to the second result, and one shows on the second retry.
        string output = RunIn(save, Open(2, 1, "send AndroidCall SwitchPay 1", Line, "wait 4", "click WinRetryButton", "wait 2.5",
            Line, "wait 4", "screen", "click WinRetryButton"));

        // The text before the screen command covers the first win, the first retry and the second
        // win.
        Assert.DoesNotContain("======UnityAds", output.Split("> screen")[0]);
        Assert.Contains("======UnityAds", After(output, "click WinRetryButton", 2));
    }

    [Fact]
    public void AdCallsReachTheKeptAndroidObjects()
    {
        // HomeButton leads to the level list, and Level1 reopens the level, where the ad buttons
        // still reach the Android calls.
        string output = Run(Open(1, 1, "click HomeButton", "send AndroidCall SwitchPay 1", "click Level1", "click ShowAdButton",
            "click VideoAdButton", "click PauseAdButton"));

        Assert.Contains("======UnityAds", After(output, "click ShowAdButton"));
        Assert.Contains("[Android] ShowVideo(1)", output);
        Assert.Contains("[Android] TableScreenAd(0)", After(output, "click PauseAdButton"));
    }

    [Fact]
    public void AndroidKeysAndMessages()
    {
        string save = NewSave();
        // The 40 RangeAd lines are joined by newlines into one string, which RunWith sends as 40
        // separate commands.
        string output = RunIn(save, "wait 1", "send AndroidCall SwitchPay 1",
            string.Join("\n", Enumerable.Repeat("send AndroidCall RangeAd", 40)), "send AndroidCall OnOrderSuccess X9",
            "key O", "key P", "quit");

        Assert.Contains("[Android] endPushAd()", output);
        Assert.Contains("=======掉单 X9", output);
        // The unknown paycode X9 is logged and writes no TOTAL_CASH, unlike MM_PAYCODE_ITEM4 in
        // the job test.
        Assert.Null(Pref(save, "TOTAL_CASH"));
    }

    [Theory]
    [InlineData(7, 0, true)]
    [InlineData(1, 0, false)]
    [InlineData(1, 3, true)]
    public void HintIsHighlightedOnItsLevelsOrAfterRetries(int level, int restarts, bool highlighted)
    {
        // Restarts are RestartButton clicks inside the level, before the one screen.
        string output = Run(Open(1, level, Enumerable.Repeat("click RestartButton", restarts).Append("screen").ToArray()));

        Assert.Equal(highlighted, After(output, "screen").Contains("image HighLightHint"));
    }

    [Fact]
    public void HintFromTheFailDialogReloadsWithTheDashes()
    {
        // The stroke fails on level 2, and the fail dialog's hint button reloads the level with
        // the dashes already drawn.
        string output = Run(Open(1, 2, Line, "wait 4", "click FailHintButton", "screen"));

        Assert.Contains("sprite Dashed1: dashed", After(output, "screen"));
    }

    [Fact]
    public void RightClickStopsThePen()
    {
        // The right click at 0.3 s comes while the pen is shown, so the whole log must lack the
        // finish message.
        string output = Run(Open(1, 1, "click HintButton", "wait 0.3", "key Mouse1", "wait 2"));
        // In the wait between two clips.
        string between = Run(Open(1, 1, "click HintButton", "wait 0.6", "key Mouse1", "wait 2"));

        Assert.DoesNotContain("moveto finish from pen!", output);
        // Only the output of the final wait is checked for this run.
        Assert.DoesNotContain("moveto finish from pen!", After(between, "wait 2"));
    }

    [Fact]
    public void DeviceSettingsMoveTheBarsAndShowTheDashes()
    {
        // --notch moves TopMenu down to y -105, and --tutorial draws the dashes on level 2 without
        // HintButton.
        string output = RunWith(new[] { "--save", NewSave(), "--notch", "--tutorial" }, Open(1, 2, "where TopMenu", "screen"));

        Assert.Contains("TopMenu at (0.00, -105.00)", output);
        Assert.Contains("sprite Dashed1: dashed", After(output, "screen"));
    }

    [Fact]
    public void ScreenshotToolWalksTwentyLevels()
    {
        string save = NewSave(), data = Path.Combine(save, "Assets");
        // --data puts the assets under the save folder; with --screenshots the 45 s wait lets the
        // tool capture 20 level images there before the start scene is reloaded.
        string output = RunWith(new[] { "--save", save, "--data", data, "--screenshots" }, Open(1, 1, "wait 45", "scene Start",
            "click StartButton", "click Chapter1Image", "screen"));

        Assert.Equal(20, Directory.GetFiles(Path.Combine(data, "Resources", "LevelScreenShots"), "*.png").Length);
        // Chapter 1's level list then shows the image captured for level 2.
        Assert.Contains("image Level2Image: 2", After(output, "screen"));
    }
}
