/*
 * Drives the game through Play with text commands (tap, drag, call, wait, key, show) and checks
 * what happens around the board. It covers the events recorded by FirebaseAnalytics and
 * Kochava.Tracker, GIF recording and sharing through Megacool, the tutorial animation steps, the
 * picture guide, difficulty requests and their feedback mail, the title popups, ending pictures,
 * the HUD offset, ads and the developer tools. Each test opens its own Play in a using block so it
 * is disposed when the test ends, and most finish with AssertNoErrors. Opened URLs and Android
 * calls are read from captured console text through Output.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using CompleteProject;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// Analytics, GIF share, tutorial, difficulty feedback.
public class PlayExtrasTests
{
    /// <summary>
    /// Fb, Ko and FbCount search the recorded event lists by name or type. Last throws
    /// InvalidOperationException when nothing matches, so a missing event fails the test at the
    /// lookup rather than at the assertion after it.
    /// </summary>
    static LoggedEvent Fb(string name) => FirebaseAnalytics.LoggedEvents.Last(e => e.Name == name);
    static Kochava.Event Ko(string type) => Kochava.Tracker.SentEvents.Last(e => e.EventTypeName == type);
    static int FbCount(string name) => FirebaseAnalytics.LoggedEvents.Count(e => e.Name == name);

    // What the commands print (Application.OpenURL is printed, not recorded).
    internal static string Output(Action action)
    {
        // The previous writer is put back in finally, so an action that throws cannot leave later
        // output going into this StringWriter. In that case the exception propagates and no text
        // is returned.
        var saved = Console.Out;
        var sw = new StringWriter();
        Console.SetOut(sw);
        try { action(); } finally { Console.SetOut(saved); }
        return sw.ToString();
    }

    /// <summary>
    /// Level 0 is seeded with 4 completed stages, so stage 4 is its last one (total_stage 5).
    /// Solving it sends both the first-clear stage events and the level-end events. A purchase and
    /// an ad click are then checked in both trackers.
    /// </summary>
    [Fact]
    public void StageStartClearLevelCompletePurchaseAndAdClickReachKochavaAndFirebase()
    {
        using var play = new Play();
        play.Data.SetCompleteStage(0, 4);
        play.OpenStage(0, 4);
        var start = Fb("stage_start");
        // Event parameters are read back as long, so the expected tuple uses long literals; an int
        // would not compare equal.
        Assert.Equal((0L, 4L, 5L), ((long)start["level"], (long)start["stage"], (long)start["total_stage"]));

        play.Solve(0, 4);
        Assert.Equal(4L, Fb("stage_clear_first")["stage"]);
        // The Kochava name packs the level, the stage, the stage count and the kind of clear into
        // one string, as in Lv0_Stage4/5_FirstClear.
        Assert.Equal("Lv0_Stage4/5_FirstClear", Ko("TutorialComplete").name);
        Assert.Equal(0L, Fb("level_end")["level"]);
        Assert.Equal("0Level", Ko("LevelComplete").level);

        // Paid completes a purchase of productId1. The Kochava event carries the product id, the
        // price and the currency, and the Firebase event carries the same price.
        play.Paid(Purchaser.productId1);
        var bought = Ko("Purchase");
        Assert.Equal((Purchaser.productId1, 0.99, "USD"), (bought.name, bought.price, bought.currency));
        Assert.Equal(0.99, (double)Fb("PurchasedMoveItem250")["price"]);

        // The AdView event's quantity is the player's current TurnCount, converted to double to
        // match the field.
        play.Do("call GameMain KochavaManager.AdClick RewardVideo");
        var ad = Ko("AdView");
        Assert.Equal(("RewardVideo", "Level 1", (double)play.Data.TurnCount), (ad.name, ad.level, ad.quantity));
        play.AssertNoErrors();
    }

    /// <summary>
    /// The first clear is reported with its move count. A replay is reported only when it beats the
    /// stored best. level_start is sent once for the level, while stage_start is sent on every
    /// opening.
    /// </summary>
    [Fact]
    public void ClearEventsGoOnlyForAFirstOrBetterClearAndLevelStartOnlyForAFreshLevel()
    {
        using var play = new Play();
        play.OpenStage(0, 0);
        // These two extra drags make the first clear take 3 moves, which leaves room for a replay
        // to do better with 1.
        play.Do("drag 460 594 460 694", "drag 460 694 460 594");   // a detour: column 3 up and back
        play.Solve(0, 0);
        Assert.Equal(3L, Fb("stage_clear_first")["move"]);

        // After Replay, the tutorial stage is restarted through its PlayTutorialStage callback
        // before the board is solved again.
        play.Do("tap ReplayButton", "call GameMain TutorialManager.PlayTutorialStage");
        play.Solve(0, 0);
        Assert.Equal(1L, Fb("stage_clear_again")["move"]);
        Assert.Equal("Lv0_Stage0/5_AgainClear", Ko("TutorialComplete").name);

        play.Do("tap ReplayButton", "call GameMain TutorialManager.PlayTutorialStage");
        play.Solve(0, 0);   // no better than the best: nothing sent
        // The two TutorialComplete events are the first clear and the better replay; the equal
        // replay adds none.
        Assert.Equal(2, Kochava.Tracker.SentEvents.Count(e => e.EventTypeName == "TutorialComplete"));
        Assert.Equal(1, FbCount("stage_clear_again"));
        // One OpenStage and two replays give three stage_start events but only one level_start.
        Assert.Equal((1, 3), (FbCount("level_start"), FbCount("stage_start")));
        play.AssertNoErrors();
    }

    /// <summary>
    /// Recording starts when a stage opens, and the success window previews the clip. Share stops
    /// the recording, Next starts it again, and leaving for the stage list stops both the preview
    /// and the recording.
    /// </summary>
    [Fact]
    public void AStageIsRecordedTheSuccessWindowPreviewsItAndShareNamesLevelAndStage()
    {
        using var play = new Play();
        play.OpenStage(0, 0);
        Assert.Equal("start recording", Megacool.Log.Last());
        play.Solve(0, 0);
        var preview = play.Get<MegacoolGifPreview>("GifPreview");
        Assert.True(preview.IsPreviewing);

        play.Do("tap ShareButton");
        // The share text uses the level name and a 1-based stage number, so stage index 0 appears
        // as Stage1. It ends with the fallback image.
        Assert.Equal("share It's funny!! \nFirst Steps/Stage1. \nThis is how I solved it...\n [fallback share.png]", Megacool.Log.Last());
        Assert.False(Megacool.Instance.IsRecording);

        play.Do("tap NextButton");
        Assert.False(preview.IsPreviewing);
        Assert.True(Megacool.Instance.IsRecording);

        // Stage index 1 is also a tutorial stage, so it is started through the same callback
        // before it is solved.
        play.Do("call GameMain TutorialManager.PlayTutorialStage");
        play.Solve(0, 1);
        play.Do("tap StageListButton");
        Assert.False(preview.IsPreviewing || Megacool.Instance.IsRecording);
        play.AssertNoErrors();
    }

    /// <summary>
    /// The hint texts in the order tutorial steps 2 to 5 reveal them. Hint joins the names of the
    /// visible hints with commas, so a single visible hint equals its own name and no hint gives an
    /// empty string.
    /// </summary>
    static readonly string[] Hints = { "MiniBlockDescription", "PlayBlockDescription", "ActionDescriptionText1", "ActionDescriptionText2", "EnjoyPlayText" };

    /// <summary>
    /// Builds the call command that fires one tutorial step on the SubGameView object.
    /// </summary>
    static string Step(string name) => "call SubGameView PlayTutorial." + name;   // an animation event

    static string Hint(Play play) => string.Join(",", Hints.Where(play.Shown));

    /// <summary>
    /// Opening stage 1 from the list starts Tutorial1. Each step callback changes the view, and
    /// solving the stage undoes all of it.
    /// </summary>
    [Fact]
    public void TutorialStepsDimTheViewShowHintsArrowAndFingerAndGivePlayBack()
    {
        using var play = new Play();
        play.ToTitle();
        play.Do("tap PlayButton", "tap LevelCell0", "tap StageCell_1");
        var animator = play.Get<Animator>("SubGameView");
        // Opening the first stage fires the Tutorial1 trigger and no other.
        Assert.Equal(new[] { "Tutorial1" }, animator.TriggerHistory);
        var background = play.Get<SpriteRenderer>("Background");

        play.Do(Step("Tutorial1Action1"));
        // Step 1 dims the background to alpha 0.75 and disables the pause button. A drag made
        // while dimmed leaves the board unchanged.
        Assert.Equal(0.75f, background.color.a);
        Assert.False(play.Get<Button>("PauseButton").enabled);
        var board = play.Board();
        play.Do("drag 260 594 260 694");
        Assert.Equal(board, play.Board());   // no play while dimmed

        // Steps 2 to 5 each show exactly one hint, Hints[step - 2]: step 2 shows
        // MiniBlockDescription and step 5 shows EnjoyPlayText. The up-down arrow is showing after
        // step 5.
        for (int step = 2; step <= 5; step++)
        {
            play.Do(Step("Tutorial1Action" + step));
            Assert.Equal(Hints[step - 2], Hint(play));
        }
        Assert.True(play.Shown("BlockArrowUpDown"));
        play.Do(Step("Tutorial1Action6"));
        Assert.True(play.Shown("FingerAnimation1"));

        play.Do(Step("Tutorial1Action7"));
        // Solving after step 7 restores full alpha, hides the hints, the arrow and the finger,
        // fires Stop, and leaves the HUD under GameTopBackImage.
        play.Solve(0, 0);
        Assert.True(play.Shown("SuccessWindow"));
        Assert.Equal(1f, background.color.a);
        Assert.Equal("", Hint(play));
        Assert.False(play.Shown("BlockArrowUpDown") || play.Shown("FingerAnimation1"));
        Assert.Contains("Stop", animator.Triggers);
        Assert.Equal("GameTopBackImage", play.Obj("MainHudObject").transform.parent.name);
        play.AssertNoErrors();
    }

    /// <summary>
    /// Stage index 1 runs Tutorial2 with the sideways arrow and finger. Stage index 2 runs
    /// Tutorial3, which disables play until its last step. Stage index 3 fires no tutorial trigger.
    /// </summary>
    [Fact]
    public void Stages1And2TeachSlideSidewaysAndEnjoyThenStage3HasNoTutorial()
    {
        using var play = new Play();
        play.OpenStage(0, 0);
        play.Solve(0, 0);
        play.Do("tap NextButton", Step("Tutorial2Action1"), Step("Tutorial2Action2"));
        var animator = play.Get<Animator>("SubGameView");
        Assert.Equal("Tutorial2", animator.TriggerHistory.Last());
        // Tutorial2 steps 1 and 2 show no hint text.
        Assert.Equal("", Hint(play));
        play.Do(Step("Tutorial2Action5"), Step("Tutorial2Action6"));
        Assert.True(play.Shown("BlockArrowRightLeft") && play.Shown("FingerAnimation2"));
        play.Do(Step("Tutorial2Action7"));
        play.Solve(0, 1);

        play.Do("tap NextButton", Step("Tutorial3Action1"));
        Assert.Equal("Tutorial3", animator.TriggerHistory.Last());
        // Tutorial3 keeps the Main controller disabled until step 4, which restores full alpha and
        // enables it again.
        Assert.False(play.Main.enabled);
        play.Do(Step("Tutorial3Action2"));
        Assert.Equal("EnjoyPlayText", Hint(play));
        play.Do(Step("Tutorial3Action3"), Step("Tutorial3Action4"));
        Assert.Equal(1f, play.Get<SpriteRenderer>("Background").color.a);
        Assert.True(play.Main.enabled);
        play.Solve(0, 2);

        // Counting the triggers before Next shows that opening stage index 3 adds none.
        int triggers = animator.TriggerHistory.Count;
        play.Do("tap NextButton");
        Assert.Equal(triggers, animator.TriggerHistory.Count);
        Assert.True(play.Main.enabled);
        play.AssertNoErrors();
    }

    /// <summary>
    /// The guide shows exactly one of three images. Page uses Single, which throws if none or
    /// several are shown. Prev on page 1 does nothing, and neither Next nor a left swipe goes past
    /// page 3.
    /// </summary>
    [Fact]
    public void PictureGuidePagesByButtonsAndSwipesAndStopsAtBothEnds()
    {
        using var play = new Play();
        play.ToTitle();
        play.Do("tap TutorialButton");
        int Page() => Enumerable.Range(1, 3).Single(i => play.Shown("TutorialImage" + i));
        Assert.Equal(1, Page());
        play.Do("tap TutorialPrevButton");
        Assert.Equal(1, Page());
        play.Do("tap TutorialNextButton");
        Assert.Equal(2, Page());
        play.Do("drag 600 640 200 640");   // left swipe: next
        Assert.Equal(3, Page());
        // On the last page, Next, a left swipe and a vertical drag all leave it on page 3; a
        // vertical drag is not a swipe.
        play.Do("tap TutorialNextButton", "drag 600 640 200 640", "drag 360 300 360 900");
        Assert.Equal(3, Page());
        play.Do("drag 200 640 600 640");   // right swipe: back
        Assert.Equal(2, Page());
        play.AssertNoErrors();
    }

    /// <summary>
    /// Difficulty choices are stored per stage in Save.dat, reloaded by Start, and listed in the
    /// feedback mail body with one line per stage.
    /// </summary>
    [Fact]
    public void DifficultyRequestsKeepOnePerStageSurviveARestartAndGoInTheMail()
    {
        using var play = new Play();
        play.OpenStage(0, 0);
        play.Solve(0, 0);
        // Button 3 and then button 1 on the same stage keep only the later choice.
        play.Do("tap DifficultyButton3", "tap DifficultyButton1", "tap SuccessHomeButton");
        Assert.True(File.Exists(Path.Combine(play.DataDir, "Save.dat")));

        play.Start();
        play.OpenStage(0, 1);
        play.Solve(0, 1);
        play.Do("tap DifficultyButton2");
        // URL-decoded, the body holds two lines ending in a newline: First Steps|0|1 for stage 0
        // with choice 1, and First Steps|1|2 for stage 1 with choice 2. Each line also carries the
        // name's prefix.
        Assert.Equal("OpenURL: mailto:feedback@studio.example?subject=Modfy%20LEVEL%2FSTAGE&body=3X3_First%20Steps%7C0%7C1%0A3X3_First%20Steps%7C1%7C2%0A",
            Output(() => play.Do("tap EmailUsButton")).Trim());
        play.AssertNoErrors();
    }

    /// <summary>
    /// Save.dat is written here as valid Base64 whose text is not JSON. It loads as an empty list,
    /// so the mail body is empty and no error is logged.
    /// </summary>
    [Fact]
    public void ASaveFileHoldingNoListLoadsAsNoRequests()
    {
        using var play = new Play();
        File.WriteAllText(Path.Combine(play.DataDir, "Save.dat"), Convert.ToBase64String(Encoding.UTF8.GetBytes("not json")));
        play.OpenStage(0, 0);
        play.Solve(0, 0);
        Assert.EndsWith("&body=", Output(() => play.Do("tap EmailUsButton")).Trim());
        play.AssertNoErrors();
    }
}

// Title popups, ending pictures, small parts.
public class TitleExtrasTests
{
    /// <summary>
    /// Reuses the console capture from PlayExtrasTests.
    /// </summary>
    static string Output(Action action) => PlayExtrasTests.Output(action);

    /// <summary>
    /// Yes on the first review popup leads to the store page and sets OpenReview to 0. No leads to
    /// the support mail. The viral popup, accepted on both pages, grants moves once, and the button
    /// opens nothing afterwards.
    /// </summary>
    [Fact]
    public void ReviewLeadsToTheStorePageOrSupportMailAndViralGivesFiftyMoves()
    {
        using var play = new Play();
        play.ToTitle();
        play.Do("tap ReviewButton");
        Assert.True(play.Shown("ReviewPopUp1"));
        play.Do("tap Review1YesButton");
        Assert.True(play.Shown("ReviewPopUp3") && !play.Shown("ReviewPopUp1"));
        Assert.Contains("OpenURL: market://details?id=com.example.slidematch", Output(() => play.Do("tap Review3YesButton")));
        Assert.False(play.Shown("ReviewWindow"));
        Assert.Equal(0, play.Data.OpenReview);

        play.Do("tap ReviewButton", "tap Review1NoButton");
        Assert.True(play.Shown("ReviewPopUp2"));
        Assert.Contains("OpenURL: mailto:support@mail.example?subject=--%20SlideMatch%20--&body=", Output(() => play.Do("tap Review2YesButton")));
        Assert.False(play.Shown("ReviewWindow"));

        play.Do("tap ViralButton", "tap Viral1YesButton");
        Assert.True(play.Shown("ViralPopUp2"));
        play.Do("tap Viral2YesButton");
        // 150 is the starting 100 moves plus the 50 granted, and the level view text shows the new
        // count at once.
        Assert.Equal(150, play.Data.TurnCount);
        Assert.Equal("150", play.Text("LevelViewTurnCountText"));
        Assert.Equal(0, play.Data.OpenViral);
        Assert.False(play.Shown("ViralView"));
        play.Do("tap ViralButton");
        Assert.False(play.Shown("ViralView"));   // taken once
        play.AssertNoErrors();
    }

    /// <summary>
    /// Declining at the store step sets OpenReview to 2 and stores today's date. Declining both
    /// later popups opens no URL and sets OpenReview to 0. Declining the viral popup leaves the
    /// moves at 100.
    /// </summary>
    [Fact]
    public void DecliningReviewAsksAgainLaterAndDecliningViralGivesNothing()
    {
        using var play = new Play();
        play.ToTitle();
        play.Do("tap ReviewButton", "tap Review1YesButton", "tap Review3NoButton");
        // ReviewDate is kept in the current culture's short date format, so the expected value is
        // built the same way.
        Assert.Equal((2, DateTime.Today.ToShortDateString()), (play.Data.OpenReview, play.Data.ReviewDate));
        Assert.Equal("", Output(() => play.Do("tap ReviewButton", "tap Review1NoButton", "tap Review2NoButton")));
        Assert.Equal(0, play.Data.OpenReview);
        play.Do("tap ViralButton", "tap Viral1NoButton");
        Assert.False(play.Shown("ViralView"));
        Assert.Equal(100, play.Data.TurnCount);
        play.AssertNoErrors();
    }

    /// <summary>
    /// Level 0 cleared at 5 of 5 shows its ending picture button, while level 1 at 0 does not. The
    /// check button toggles SelectInitialImageNum between 1 and 0.
    /// </summary>
    [Fact]
    public void AClearedLevelShowsItsEndingPictureAndTheCheckPicksTheTitlePicture()
    {
        using var play = new Play();
        play.Data.SetCompleteStage(0, 5);
        play.Data.SetCompleteStage(1, 0);
        play.ToTitle();
        play.Do("tap PlayButton");
        Assert.False(play.Shown("LevelCell1/LevelClearEmotionPictureOpenButton"));
        play.Do("tap LevelCell0/LevelClearEmotionPictureOpenButton");
        Assert.True(play.Shown("LevelClearEndingView"));
        Assert.Equal("ending_0", play.Get<Image>("LevelClearEndingView/Background").sprite.name);
        Assert.Equal("You brought order to the first colours. Well done!", play.Text("EndingText"));
        Assert.False(play.Shown("CheckImage"));

        play.Do("tap SelectCheckButton");
        Assert.True(play.Shown("CheckImage"));
        Assert.Equal(1, play.Data.SelectInitialImageNum);
        // Close only fires the Ending trigger. The view hides when its CloseEndingView callback
        // runs, and an ending opened from the list shows no new-level message.
        play.Do("tap EndingCloseButton");
        Assert.Contains("Ending", play.Get<Animator>("LevelClearEndingView").Triggers);
        play.Do("call LevelClearEndingView LevelClearEndingView.CloseEndingView");
        Assert.False(play.Shown("LevelClearEndingView") || play.Shown("FeedBackMessage"));

        // The check state is still set when the ending is reopened, and a second tap clears it
        // back to 0.
        play.Do("tap LevelCell0/LevelClearEmotionPictureOpenButton");
        Assert.True(play.Shown("CheckImage"));
        play.Do("tap SelectCheckButton");
        Assert.Equal(0, play.Data.SelectInitialImageNum);
        play.AssertNoErrors();
    }

    /// <summary>
    /// The top bars sit at y -43 on the default screen. After a restart with the notched size taken
    /// from GAME_SCREEN, they sit at -94.
    /// </summary>
    [Fact]
    public void HudOffsetEventBannerBadgesInterstitialPollingAndExitPopup()
    {
        using var play = new Play();
        play.ToTitle();
        foreach (var top in new[] { "LevelTopBackImage", "StageTopBackImage", "GameTopBackImage", "InAppShopTopBackImage", "BlockShopTopBackImage" })
            Assert.Equal(new Vector2(0, -43), play.Obj(top).GetComponent<RectTransform>().anchoredPosition);
        Environment.SetEnvironmentVariable("GAME_SCREEN", "1125x2436");   // a notched screen
        // The variable is cleared in finally so later tests start with the default screen size.
        try { play.Start(); }
        finally { Environment.SetEnvironmentVariable("GAME_SCREEN", null); }
        Assert.StartsWith("LevelTopBackImage {Image} at (0,-94)", play.Do("show LevelTopBackImage"));
        play.ToTitle();
        Assert.False(play.Shown("EventBanner"));   // ended 2018-12-31

        Assert.False(play.Shown("TitleBlockShopButton/BadgeImage") || play.Shown("TitleInAppShopButton/BadgeImage"));
        // With 200 stars, both shop badges appear once the title view is re-entered.
        play.Data.EarnStar = 200;
        play.Do("tap PlayButton", "tap LevelPrevButton");
        Assert.True(play.Shown("TitleBlockShopButton/BadgeImage") && play.Shown("TitleInAppShopButton/BadgeImage"));

        // Entering the title shows the interstitial only once level 2 has stage progress, and only
        // after a one-second wait. InitialView then disables itself.
        AdLog.Shown.Clear();
        play.Do("call InitialView InitialView.EnableInitialView");
        Assert.Empty(AdLog.Shown);   // level 2 not started
        play.Data.SetCompleteStage(2, 1);
        play.Do("call InitialView InitialView.EnableInitialView", "wait 1");
        Assert.Equal(new[] { "interstitial" }, AdLog.Shown);
        Assert.False(play.Get<InitialView>("InitialView").enabled);

        // Escape opens the exit popup. Each of its three link buttons prints one http URL, and OK
        // prints the Android calls that move the task to the back.
        play.Do("key escape");
        Assert.True(play.Shown("ExitPopUp"));
        var links = Output(() => play.Do("tap GuidelinesButton", "tap TermsButton", "tap PrivacyButton"));
        Assert.Equal(3, links.Split('\n').Count(l => l.StartsWith("OpenURL: http")));
        var ok = Output(() => play.Do("tap ExitOkButton"));
        Assert.Contains("Android: com.unity3d.player.UnityPlayer.currentActivity", ok);
        Assert.Contains("Android: com.unity3d.player.UnityPlayer.currentActivity.moveTaskToBack", ok);
        play.Do("tap ExitNoButton");
        Assert.False(play.Shown("ExitPopUp"));
        play.AssertNoErrors();
    }

    /// <summary>
    /// Level 1 stage 1 is limited by time and stage 3 by moves. Each opening shows the mode effect
    /// with its own text.
    /// </summary>
    [Fact]
    public void TimeAndMoveLimitedStagesAnnounceTheirMode()
    {
        using var play = new Play();
        play.Data.SetCompleteStage(0, 5);
        play.Data.SetCompleteStage(1, 2);
        play.OpenStage(1, 1);
        Assert.True(play.Shown("GameModeEffect"));
        Assert.Equal("LIMIT TIME!!", play.Text("EffectText"));
        play.Do("call GameModeEffect GameModeEffect.EffectEnd", "tap GamePrevButton");
        play.Do("tap StageCell_3");
        Assert.Equal("LIMIT MOVE!!", play.Text("EffectText"));
        play.AssertNoErrors();
    }
}

// Developer tools.
public class DevToolsTests
{
    [Fact]
    public void TestToolButtonsChangeMovesModesLevelsRewardDateAndData()
    {
        using var play = new Play();
        play.ToTitle();
        // Add raises the starting 100 moves to 200.
        play.Do("tap AddTestTurnButton");
        Assert.Equal("200", play.Text("LevelViewTurnCountText"));
        play.Do("tap SubTestTurnButton", "tap SubTestTurnButton", "tap SubTestTurnButton");
        // Three subtractions from 200 end at 0, not below it, so the count is clamped at zero.
        Assert.Equal(0, play.Data.TurnCount);   // not below zero

        // Turning test mode on also sets StageAdsOff and hides the banner. After turning it off
        // and tapping AdsOff, StageAdsOff is still true.
        play.Do("tap TestModeButton");
        Assert.Equal(("TestOn", true, true, false), (play.Text("TestModeButton/Text"), play.Data.TestMode, play.Data.StageAdsOff, AdLog.BannerVisible));
        play.Do("tap TestModeButton", "tap AdsOffButton");
        Assert.Equal(("TestOff", false, true), (play.Text("TestModeButton/Text"), play.Data.TestMode, play.Data.StageAdsOff));

        play.Do("tap PlayButton", "tap LevelPrevButton", "tap OpenAllLevelsButton");   // it counts the levels the list has loaded
        // Levels 0 and 1 are set to their full stage counts, 5 and 4.
        Assert.Equal((5, 4), (play.Data.GetCompleteStage(0), play.Data.GetCompleteStage(1)));

        play.Do("tap SubscriptionCheckButton", "tap ShowDebugTextButton");
        Assert.True(play.Shown("DebugText"));
        Assert.StartsWith("\nSubscripItemOk = False", play.Text("DebugText"));

        // The daily reward test button makes the next Start show the reward view again.
        play.Do("tap DailyRewardTestButton");
        play.Start();
        Assert.True(play.Shown("RewardView"));

        // Deleted, then quit from the host: the emptied prefs are saved on the way out.
        var host = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, Environment = { ["GAME_DATA_PATH"] = play.DataDir },
        });
        // A separate host process runs the same commands from stdin against this test's data path.
        // Stdin is closed and stdout read to the end before WaitForExit, so the child cannot block
        // on a full pipe.
        host.StandardInput.Write("tap DeleteAllButton\nquit\n");
        host.StandardInput.Close();
        host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        play.Start();
        // After the wipe, Start loads the defaults: 100 moves, 50 stars and level 0 at -1.
        Assert.Equal((100, 50, -1), (play.Data.TurnCount, play.Data.EarnStar, play.Data.GetCompleteStage(0)));
        play.AssertNoErrors();
    }

    /// <summary>
    /// call is refused for a property setter and for UnLockLevel, and neither changes the data.
    /// </summary>
    [Fact]
    public void CallRefusesWhatIsNoEventCallbackOrDevScript()
    {
        using var play = new Play();
        Assert.StartsWith("refused: GameDataPlayControl.set_SubscriptionItemOk", play.Do("call GameDataPlayControl GameDataPlayControl.set_SubscriptionItemOk true"));
        Assert.StartsWith("refused: GameDataPlayControl.UnLockLevel", play.Do("call GameDataPlayControl GameDataPlayControl.UnLockLevel 1"));
        Assert.Equal((false, -3), (play.Data.SubscriptionItemOk, play.Data.GetCompleteStage(1)));   // level 1 still locked
        play.AssertNoErrors();
    }

    /// <summary>
    /// DevTools scripts write prefs, clone prefabs, append items and save turn files. InitBlock and
    /// UiBlock move one cell per call.
    /// </summary>
    [Fact]
    public void DevToolScriptsRunAndWriteTheirDataAndBlocksMoveOneCell()
    {
        using var play = new Play();
        play.ToTitle();
        play.Do("tap DevToolsButton");
        Assert.Contains("\"block2\"", PlayerPrefs.GetString("saveFile2"));   // JsonTest
        int Clones() => EngineHost.Objects.Count(o => o.name == "BlockPrefab(Clone)");
        Assert.Equal(17, Clones());   // PrefabsTest's board and its spare block
        // Changing the block type and reinitialising leaves 2 clones of the 17.
        play.Do("call DevTools PrefabsTest.BlockTypeChange", "call DevTools PrefabsTest.BlocksInit");
        Assert.Equal(2, Clones());

        play.Do("call DevTools JsonTest.AddItem", "call DevTools GamePlayDataTest.AppendItem", "call DevTools jsonListTest.CheckBlockSize");
        // The item appended through the scripts counts as bought.
        Assert.True(play.Data.CheckBuyItem("block2"));

        // The turn file is deleted before and after the test, so no earlier run changes the
        // expected text.
        var turns = Path.Combine(Application.dataPath, "Resources", "SaveTurnCount", "Level0.txt");
        File.Delete(turns);
        play.Do("call DevTools SavePlayGameData.SaveTurnData 0 1 12", "call DevTools SavePlayGameData.SaveTurnData 0 2 9", "call DevTools SavePlayGameData.SaveTurnData 0 1 7");
        // Saving stage 1 again with 7 replaces its 12 in place, giving 1:7 and then 2:9.
        Assert.Equal("1:7\n2:9", File.ReadAllText(turns));
        File.Delete(turns);

        // From the origin, RIGHT adds 1 to x and UP then adds 1 to y.
        play.Do("call InitBlock InitBlock.OneMoveBlock RIGHT");
        Assert.Equal(new Vector3(1, 0, 0), play.Obj("InitBlock").transform.position);
        play.Do("call InitBlock InitBlock.OneMoveBlock UP");
        Assert.Equal(new Vector3(1, 1, 0), play.Obj("InitBlock").transform.position);

        play.Do("call UiBlock UiBlock.SetBlockScale", "call UiBlock UiBlock.OneMoveBlock LEFT");
        var ui = play.Get<UiBlock>("UiBlock");
        // UiBlock does not jump to the new cell. It enters MOVE with its end position one cell
        // left of its start.
        Assert.Equal((BlockStatus.MOVE, ui.StartPosition - new Vector2(1, 0)), (ui.CurrentStatus, ui.EndPosition));
        play.AssertNoErrors();
    }
}
