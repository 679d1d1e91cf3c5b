/*
 * Each fact starts the built game through Play, types a script of commands into it and checks the
 * echoed log, a printed screen or the PlayerPrefs left in its save folder. Open gives the shared
 * path from the start page into a level, and Line is the stroke most level tests draw. After
 * slices the log by command, so After(output, "screen", 2) is what the second screen command
 * printed, up to the next echoed command. Seeded star totals follow from ink fractions: the
 * assertions here show 0.2 giving 3 stars, 0.5 giving 2 and 0.9 giving 1.
 */
using System.IO;
using System.Linq;
using Xunit;
using static Play;

/// <summary>One short test a job of shared/JOBS.md, played from the example's start.</summary>
public class JobTests
{
    /// <summary>Opens level n of chapter c from the start page and waits for the target to show.</summary>
    public static string[] Open(int c, int n, params string[] then)
    {
        // Chapter c's image opens its level list and Level n is the n-th slot there, so with ten
        // levels per chapter Open(2, 3) lands on level 13.
        return new[] { "click StartButton", "click Chapter" + c + "Image", "click Level" + n, "wait 2.5" }.Concat(then).ToArray();
    }

    /// <summary>
    /// Three points of a level stroke at height 1, from x -1 to 1; on level 1 it costs 8% of the
    /// ink and wins, on level 2 the character falls.
    /// </summary>
    public const string Line = "draw -1,1 0,1 1,1";

    [Fact]
    public void LaunchShowsTheStartPageAndItsButtonsWork()
    {
        // Three screens are typed: the start page, the chapter list after StartButton, and one
        // after QuitButton that must never run.
        string output = Run("screen", "click StartButton", "screen", "click BackButton", "click FacebookButton", "click QuitButton", "screen");

        Assert.Contains("[Audio] play background (loop)", output);
        Assert.Contains("image StartButton", After(output, "screen"));
        // The second screen follows StartButton, so it is the chapter list.
        Assert.Contains("text Chapter1Name: 关卡 1", After(output, "screen", 2));
        Assert.Contains("[OpenURL] market://details?id=com.example.drawline", output);
        // QuitButton ends the run, so the screen typed after it is never echoed.
        Assert.DoesNotContain("> screen", After(output, "click QuitButton"));
    }

    [Fact]
    public void ChapterListShowsStarsLocksAndOpensAChapter()
    {
        string save = NewSave();
        // Levels 1-6 at 0.2 ink give 3 stars each and level 7 at 0.5 gives 2, so 18 + 2 = 20 of
        // chapter 1's 30.
        Seed(save, Levels(1, 6, 0.2f).Append(("LevelUsedInk-7", 0.5f)).ToArray());

        // Screens: 1 the chapter list, 2 after tapping chapter 3's lock, 3 after a Mouse0 key 0.2
        // s later dismisses the notice, 4 chapter 2's level list.
        string output = RunIn(save, "click StartButton", "screen", "click Chapter3Image", "click Chapter3Lock", "screen",
            "wait 0.2", "key Mouse0", "screen", "click Chapter2Image", "screen");

        string chapters = After(output, "screen");
        Assert.Contains("text TotalStarText: 20", chapters);
        Assert.Contains("text Chapter1Stars: 20/30", chapters);
        Assert.Contains("image Chapter1Mark7Passed", chapters);
        Assert.DoesNotContain("image Chapter1Mark8Passed", chapters);
        // With 20 stars chapter 2 is open, while chapter 3 still shows the count it needs.
        Assert.DoesNotContain("Chapter2Lock", chapters);
        Assert.Contains("text Chapter3StarNeeded: 38", chapters);
        Assert.Contains("text Chapter3LockNotice", After(output, "screen", 2));
        Assert.DoesNotContain("text Chapter3LockNotice", After(output, "screen", 3));
        Assert.Contains("text LevelsChapterName: 关卡2", After(output, "screen", 4));
        // Chapter 2's first slot is numbered 11, ten on from chapter 1.
        Assert.Contains("text Level1Number: 11", After(output, "screen", 4));
    }

    [Fact]
    public void LevelListShowsTheChosenChapterAndPlaysALevel()
    {
        string save = NewSave();
        // Level 7 at 0.9 ink earns 1 star, so chapter 1 holds 18 + 1 = 19 of 30, with 7 of 10
        // levels passed.
        Seed(save, Levels(1, 6, 0.2f).Append(("LevelUsedInk-7", 0.9f)).ToArray());

        // Screens: 1 chapter 1's list, 2 chapter 2's list after going back, 3 the game after
        // chapter 2's Level3, which is level 13.
        string output = RunIn(save, "click StartButton", "click Chapter1Image", "screen", "click ChaptersBackButton",
            "click Chapter2Image", "screen", "click Level3", "screen");

        string first = After(output, "screen");
        Assert.Contains("text LevelsStarCount: 19/30", first);
        Assert.Contains("text LevelsPassed: 7/10", first);
        Assert.Contains("image Level6Star3", first);
        Assert.Contains("image Level7Star1", first);
        Assert.DoesNotContain("image Level7Star2", first);
        Assert.DoesNotContain("image Level8Passed", first);
        Assert.Contains("text Level1Number: 11", After(output, "screen", 2));
        Assert.Contains("text LevelsStarCount: 0/30", After(output, "screen", 2));
        Assert.Contains("text LevelLabel: 关卡 13", After(output, "screen", 3));
    }

    [Fact]
    public void SettingsButtonOpensAndCloses()
    {
        // The second screen is taken 0.6 s after the closing click; RankButton is hidden while the
        // settings are open and shown again after the close.
        string output = Run("click SettingButton", "screen", "click SettingButton", "wait 0.6", "screen");

        Assert.Contains("[Animator] SettingButton plays Ai_SettingBtn_Open", output);
        Assert.DoesNotContain("image RankButton", After(output, "screen"));
        Assert.Contains("[Animator] SettingButton plays Ai_SettingBtn_Close", output);
        Assert.Contains("image RankButton", After(output, "screen", 2));
    }

    [Fact]
    public void SoundSwitchesAreKeptAcrossRestarts()
    {
        string save = NewSave();
        // Both runs share one save, so the switches set in the first are read back by the second.
        string first = RunIn(save, "click MusicButton", "click SoundButton", "click StartButton", "quit");
        // StartButton is clicked twice here; only the second click, after ReplayAllButton, plays
        // the button sound.
        string second = RunIn(save, "screen", "click StartButton", "click BackButton", "click ReplayAllButton", "click StartButton");

        Assert.DoesNotContain("[Audio]", After(first, "click StartButton"));
        Assert.Contains("image MusicButton: music_off", After(second, "screen"));
        Assert.Contains("image SoundButton: sound_off", After(second, "screen"));
        Assert.DoesNotContain("[Audio]", After(second, "click StartButton"));
        Assert.Contains("[Audio] play button", After(second, "click StartButton", 2));
        Assert.Equal("1", Pref(save, "GameMusic"));
    }

    [Fact]
    public void DrawingSpendsInkAndReleasingStartsThePhysics()
    {
        // Screens: 1 before drawing, 2 just after the stroke with the character still at its
        // start, 3 after 0.5 s, when both the character and the yellow obstacle have moved.
        string output = Run(Open(1, 1, "screen", Line, "screen", "wait 0.5", "screen"));

        string before = After(output, "screen");
        Assert.Contains("character Character: (-0.20, 2.50)", before);
        Assert.Contains("sprite YellowObstacle: yellow_box (2.00, 3.50)", before);
        Assert.Contains("target Target", before);
        Assert.Contains("text InkNumber: 100%", before);
        Assert.Contains("character Character: (-0.20, 2.50)", After(output, "screen", 2));
        Assert.Contains("text InkNumber: 92%", After(output, "screen", 2));
        Assert.Contains("line Line: 3 points", After(output, "screen", 2));
        Assert.DoesNotContain("(-0.20, 2.50)", After(output, "screen", 3));
        Assert.DoesNotContain("(2.00, 3.50)", After(output, "screen", 3));
    }

    [Fact]
    public void WinningSavesTheInkAndShowsTheDialog()
    {
        string save = NewSave();
        // Four seconds after the stroke, level 1 is won.
        string output = RunIn(save, Open(1, 1, Line, "wait 4", "screen"));

        Assert.Contains("[Audio] play win", output);
        Assert.Contains("text WinLevelText: 关卡 1", After(output, "screen"));
        Assert.Contains("image WinStar3", After(output, "screen"));
        // The record is the fraction of ink used, here between 0.01 and 0.33, which earns the 3
        // stars shown.
        Assert.InRange(float.Parse(Pref(save, "LevelUsedInk-1")), 0.01f, 0.33f);
    }

    [Fact]
    public void FallingOffTheScreenShowsTheFailDialog()
    {
        // On level 2 the same stroke lets the character fall off, which removes it from the
        // screen.
        string output = Run(Open(1, 2, Line, "wait 4", "screen"));

        Assert.Contains("[Audio] play lose", output);
        Assert.Contains("image FailRetryButton", After(output, "screen"));
        Assert.DoesNotContain("character Character", After(output, "screen"));
    }

    [Fact]
    public void AfterALevelNextRestartAndHome()
    {
        string save = NewSave();
        // Screens: 1 level 2 after NextButton, 2 the same level after RestartButton, 3 chapter 1's
        // level list after HomeButton.
        string output = RunIn(save, Open(1, 1, Line, "wait 4", "click NextButton", "screen", "click RestartButton", "screen",
            "click HomeButton", "screen", "quit"));

        Assert.Contains("text LevelLabel: 关卡 2", After(output, "screen"));
        Assert.Contains("text LevelLabel: 关卡 2", After(output, "screen", 2));
        Assert.Contains("text LevelsChapterName: 关卡1", After(output, "screen", 3));
        Assert.Contains("image Level1Passed", After(output, "screen", 3));
        Assert.Equal("0", Pref(save, "LoadStartSceneMode"));
    }

    [Fact]
    public void HintShowsTheDashesAndThePen()
    {
        // Screens: 1 before the hint, 2 0.3 s after HintButton, with dashes and pen; the pen's
        // move finishes during the last 2 s wait.
        string output = Run(Open(1, 1, "screen", "click HintButton", "wait 0.3", "screen", "wait 2"));

        Assert.DoesNotContain("sprite Dashed1", After(output, "screen"));
        Assert.Contains("sprite Dashed1: dashed", After(output, "screen", 2));
        Assert.Contains("sprite Pen: pen", After(output, "screen", 2));
        Assert.Contains("moveto finish from pen!", After(output, "wait 2"));
    }

    [Fact]
    public void RatingFromTheStartPage()
    {
        string save = NewSave();
        // Picking the fifth star and OK opens the store link and saves NeedRate as 0.
        string output = RunIn(save, "click RateButton", "screen", "click Star5", "click RatingOkButton", "screen");

        Assert.Contains("image Star5", After(output, "screen"));
        Assert.Contains("onRate 5", output);
        Assert.Contains("[OpenURL] market://details?id=com.example.drawline", output);
        Assert.DoesNotContain("image Star5", After(output, "screen", 2));
        Assert.Equal("0", Pref(save, "NeedRate"));
    }

    [Fact]
    public void AndroidBridgeReadsSwitchesAndOrders()
    {
        string save = NewSave();
        string output = RunIn(save, "wait 1", "send AndroidCall SwitchPay 1", "wait 3", "send AndroidCall mmHandle",
            "send AndroidCall OnOrderSuccess MM_PAYCODE_ITEM4", "key O", "key O", "quit");

        Assert.Contains("[Android] getAdSwitch1()", output);
        Assert.Contains("[Android] showPushAd()", After(output, "wait 3"));
        Assert.Contains("[Android] order_pay(MM_PAYCODE_ITEM1)", output);
        // After stops at the next echoed command, so this checks only what was printed in reply to
        // mmHandle.
        Assert.DoesNotContain("OnOrderSuccess", After(output, "send AndroidCall mmHandle"));
        Assert.Contains("========解锁关卡", output);
        Assert.Equal("10000", Pref(save, "TOTAL_CASH"));
    }

    [Fact]
    public void ScreenshotIsSavedAndShownInTheLists()
    {
        string save = NewSave();
        // Screens: 1 the win dialog with its screenshot preview, 2 chapter 1's level list after
        // WinHomeButton, 3 the chapter list; both lists then show the saved picture.
        string output = RunIn(save, Open(1, 1, Line, "wait 4", "screen", "click ScreenshotButton", "click WinHomeButton", "screen",
            "click ChaptersBackButton", "screen"));

        Assert.Contains("image ScreenShotContainer: - 540x960", After(output, "screen"));
        Assert.Contains("onScreenShotFinish", output);
        // The capture is written to the save folder as screenshot/Level_1.png, named by level
        // number.
        Assert.True(File.Exists(Path.Combine(save, "screenshot", "Level_1.png")));
        Assert.Contains("image Level1Image: picture 1080x1920", After(output, "screen", 2));
        Assert.Contains("image Chapter1Image: picture 1080x1920", After(output, "screen", 3));
    }

    [Fact]
    public void DemoSceneListsLevelsAndPlaysOne()
    {
        string save = NewSave();
        // The Demo scene skips the start page; clicking DemoLevel(Clone)#3 opens level 3, and a
        // different stroke wins it.
        string output = RunIn(save, "scene Demo", "screen", "click DemoLevel(Clone)#3", "screen", "wait 2.5", "draw -2,1 -1,0.8 0,1", "wait 4", "screen");

        Assert.Contains("text DemoLevelText: 12", After(output, "screen"));
        Assert.Contains("text LevelLabel: Level 3", After(output, "screen", 2));
        Assert.Contains("character Character", After(output, "screen", 2));
        // The win counts for the level played, not the saved one.
        Assert.Contains("text WinLevelText: 关卡 3", After(output, "screen", 3));
        Assert.NotNull(Pref(save, "LevelUsedInk-3"));
    }

    [Fact]
    public void LevelPiecesSpawnAndTheCharacterSteers()
    {
        // where Character prints position and scale, once before the stroke and once after holding
        // D for 0.5 s.
        string output = Run(Open(1, 1, "where Character", "screen", Line, "hold D 0.5", "where Character"));

        Assert.Contains("Character at (-0.20, 2.50) scale 1.00", output);
        Assert.Contains("mesh GreenObstacle: 2 triangles", output);
        // The pattern accepts only an x without a minus sign, such as 0.35 or 2, so the character
        // has moved right from -0.20.
        Assert.Matches(@"Character at \(([0-9]\.[0-9]+|[1-9]|[0-9]+\.[0-9]+), ", After(output, "where Character", 2));
    }
}
