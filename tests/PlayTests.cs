/*
 * Plays the game as a user would through Play commands, and checks screens, saved data and board
 * contents. PlayFlowTests follows the main flows in order. PlayRuleTests pins down the rules
 * behind them: wrapping slides, star scoring, the states of stage and level cells, and the
 * seven-day reward cycle. Boards are compared as int[,] colour grids indexed [row, column].
 * Progress is seeded with SetCompleteStage before Start or before a stage is opened, and a value
 * equal to a level's stage count marks that level as cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The game as a player drives it: daily reward, level list, stage list, play, stage clear, level clear,
// limited stages.
public class PlayFlowTests
{
    /// <summary>
    /// Page reads the level list's horizontal scroll. It is 0 with level 0 in view and -720 with
    /// level 1.
    /// </summary>
    internal static float Page(Play play) => play.Obj("LevelViewContent").GetComponent<RectTransform>().anchoredPosition.x;

    [Fact]
    public void DailyRewardGrantsTodayMarksItClosesAndNotAgainTheSameDay()
    {
        using var play = new Play();
        Assert.False(play.Shown("DailyCell1/Clear"));
        // The second tap grants nothing more.
        play.Do("wait 1", "tap RewardView/RewardStarEffect/DailyReward2Button", "tap RewardView/RewardStarEffect/DailyReward2Button");
        // 60 is the 50 starting stars plus the doubled reward of 10. The moves stay at 100.
        Assert.Equal((60, 100), (play.Data.EarnStar, play.Data.TurnCount));   // day 1, doubled: 2 x 5 stars; once
        Assert.True(play.Shown("DailyCell1/Clear"));
        Assert.Equal(DateTime.Today.ToShortDateString(), PlayerPrefs.GetString("REWARDDATE"));
        // The view closes by itself 2.5 seconds after the reward is taken; a restart on the same
        // day neither shows it nor grants again.
        play.Do("wait 2.5");
        Assert.False(play.Shown("RewardView"));

        play.Start();
        play.Do("wait 1");
        Assert.False(play.Shown("RewardView"));
        Assert.Equal(60, play.Data.EarnStar);
        play.AssertNoErrors();
    }

    /// <summary>
    /// Level 0 shows 0/5 and its name, level 1 shows LOCK, and the list starts at page 0. Back
    /// returns to the title.
    /// </summary>
    [Fact]
    public void LevelListShowsProgressLockAndNamesAndBackReturnsToTitle()
    {
        using var play = new Play();
        play.ToTitle();
        play.Do("tap PlayButton");
        Assert.False(play.Shown("InitialView"));
        Assert.Equal(("0/5", "First Steps"), (play.Text("LevelCell0/UnLockText"), play.Text("LevelCell0/LevelNameText")));
        Assert.Equal(("LOCK", "Color Rush"), (play.Text("LevelCell1/UnLockText"), play.Text("LevelCell1/LevelNameText")));
        Assert.Equal(0, Page(play));
        play.Do("tap LevelPrevButton");
        Assert.True(play.Shown("InitialView"));
        Assert.False(play.Shown("LevelView"));
        play.AssertNoErrors();
    }

    /// <summary>
    /// Tapping locked level 1 opens nothing. Opening level 0 twice still gives 5 cells.
    /// </summary>
    [Fact]
    public void StageListBuildsOneCellPerStageOfAnOpenLevelAndALockedLevelDoesNothing()
    {
        using var play = new Play();
        play.ToTitle();
        play.Do("tap PlayButton", "tap LevelCell1");
        Assert.False(play.Shown("StageView"));
        play.Do("tap LevelCell0", "tap StagePrevButton", "tap LevelCell0");
        Assert.False(play.Shown("LevelView"));
        Assert.Equal(5, play.Obj("StageViewContent").transform.childCount);   // rebuilt, not added to
        Assert.Equal("5", play.Text("StageCell_5/StageCountText"));
        // A visible StageCellFront marks a locked stage, so tapping StageCell_2 opens no game and
        // only stage 1 does.
        Assert.False(play.Shown("StageCell_1/StageCellFront"));
        Assert.True(play.Shown("StageCell_2/StageCellFront"));
        play.Do("tap StageCell_2");
        Assert.False(play.Shown("GameView"));
        play.Do("tap StageCell_1");
        Assert.True(play.Shown("GameView"));
        play.AssertNoErrors();
    }

    /// <summary>
    /// Level 1 stage 0 always starts from the same shuffled board. A row drag slides with wrap and
    /// costs one move, Replay restores the board, and with no moves left a drag is refused.
    /// </summary>
    [Fact]
    public void PlaySlidesALineCountsMovesRefusesWithoutMovesAndReplayRebuilds()
    {
        using var play = new Play();
        play.Data.SetCompleteStage(1, -1);
        play.OpenStage(1, 0);
        int[,] shuffled = { { 7, 8, 9 }, { 7, 1, 8 }, { 7, 9, 8 } };
        Assert.Equal(shuffled, play.Board());
        var mini = play.Main.MiniBoard;
        // The mini board is read cell by cell as mini[n / 3, n % 3], so n = 5 is mini[1, 2].
        Assert.Equal(new[] { 7, 7, 8, 7, 1, 8, 9, 9, 8 }, Enumerable.Range(0, 9).Select(n => (int)mini[n / 3, n % 3].GetComponent<Block>().CurrentColor));

        // Dragging right at y 694 slides row 0 one cell with wrap: 7, 8, 9 becomes 9, 7, 8.
        play.Do("drag 360 694 460 694", "wait 1");
        Assert.Equal(new[,] { { 9, 7, 8 }, { 7, 1, 8 }, { 7, 9, 8 } }, play.Board());
        // One move is used: the stage counter reads 1, and the saved moves fall from 100 to 99.
        Assert.Equal(("1", "99", 99), (play.Text("TurnCountText"), play.Text("GameViewTurnCountText"), play.Data.TurnCount));

        play.Do("tap ReplyButton", "wait 1");
        Assert.Equal(shuffled, play.Board());
        Assert.Equal("0", play.Text("TurnCountText"));

        // With TurnCount at 0, the drag shows the warning window and leaves both the board and the
        // counter unchanged.
        play.Data.TurnCount = 0;
        play.Do("drag 360 694 460 694", "wait 1");
        Assert.True(play.Shown("TurnCountWarningWindow"));
        Assert.Equal(shuffled, play.Board());
        Assert.Equal(("0", 0), (play.Text("TurnCountText"), play.Data.TurnCount));
        play.AssertNoErrors();
    }

    /// <summary>
    /// Solving level 1 stage 0 within its 2-move target gives 3 stars. It saves a best of 2 under
    /// CLEARMOVEDATA1_0, adds 3 stars, marks one stage complete and posts 3 as the best score.
    /// </summary>
    [Fact]
    public void StageClearSavesBestRewardsReportsUnlocksAndItsButtonsWork()
    {
        using var play = new Play();
        GooglePlayGames.PlayGamesPlatform.BestScores.Clear();
        play.Data.SetCompleteStage(1, -1);
        play.OpenStage(1, 0);
        int stars = play.Data.EarnStar;
        play.Solve(1, 0);
        Assert.Equal(("Move 2", "Target 2"), (play.Text("SuccessWindow/TurnCountText"), play.Text("SuccessWindow/TargetMoveCountText")));
        Assert.True(play.Shown("ScoreStar3"));
        Assert.Equal((2, stars + 3, 1), (PlayerPrefs.GetInt("CLEARMOVEDATA1_0"), play.Data.EarnStar, play.Data.GetCompleteStage(1)));
        Assert.Equal(3, GooglePlayGames.PlayGamesPlatform.BestScores["LEADERBOARD_ID_PLACEHOLDER"]);
        Assert.Contains(Kochava.Tracker.SentEvents, e => e.name == "Lv1_Stage0/4_FirstClear" && e.duration == 3);
        Assert.Contains(Firebase.Analytics.FirebaseAnalytics.LoggedEvents, e => e.Name == "stage_clear_first" && Convert.ToInt64(e["star"]) == 3);

        // Replay rebuilds the starting board. After later solves, the list, Next and home buttons
        // each leave the success window.
        play.Do("tap ReplayButton", "wait 1");
        Assert.False(play.Shown("SuccessWindow"));
        Assert.Equal(new[,] { { 7, 8, 9 }, { 7, 1, 8 }, { 7, 9, 8 } }, play.Board());
        play.Solve(1, 0);
        play.Do("tap StageListButton");
        Assert.True(play.Shown("StageView"));
        Assert.True(play.Shown("StageCell_1/Star3"));
        Assert.False(play.Shown("StageCell_2/StageCellFront"));

        play.Do("tap StageCell_1");
        play.Solve(1, 0);
        play.Do("tap NextButton");
        // Next opens stage index 1, which is labelled Stage 2 and has a time limit.
        Assert.Equal(("<size=28>Stage</size> 2", "Limit Time:"), (play.Text("StageCountText"), play.Text("ModeText")));

        play.Do("tap GamePrevButton", "tap StageCell_1");
        play.Solve(1, 0);
        play.Do("tap SuccessHomeButton");
        Assert.True(play.Shown("InitialView"));
        Assert.False(play.Shown("SuccessWindow") || play.Shown("GameView"));
        play.AssertNoErrors();
    }

    /// <summary>
    /// Clearing level 0's last stage sets it to 5/5 and opens level 1 at 0. Then come the move
    /// reward, the ending, the new-level message and the scroll to level 1.
    /// </summary>
    [Fact]
    public void LevelClearOpensNextLevelWithRewardEndingAndMessageAndLastLevelNextGoesHome()
    {
        using var play = new Play();
        play.Data.SetCompleteStage(0, 4);
        play.OpenStage(0, 4);
        play.Solve(0, 4);
        Assert.Equal((5, 0), (play.Data.GetCompleteStage(0), play.Data.GetCompleteStage(1)));
        // 100 starting moves, minus the 3 used for the solve, plus the 50 reward.
        Assert.Equal(100 - 3 + 50, play.Data.TurnCount);
        Assert.True(play.Shown("LevelClearEffect"));
        Assert.Equal(("X 50", "First Steps"), (play.Text("RewardMoveCountText"), play.Text("ClearTextObject1/ColRowText")));

        // The effect's end callback closes the success window and returns to the level list
        // showing the ending text.
        play.Do("call Level_ClearAni LevelClearEffect.LevelClearEffectOff");
        Assert.False(play.Shown("SuccessWindow"));
        Assert.True(play.Shown("LevelView"));
        Assert.Equal("You brought order to the first colours. Well done!", play.Text("EndingText"));
        play.Do("tap EndingCloseButton");
        Assert.Contains("Ending", play.Get<Animator>("LevelClearEndingView").Triggers);
        play.Do("call LevelClearEndingView LevelClearEndingView.CloseEndingView");
        Assert.False(play.Shown("LevelClearEndingView"));
        Assert.True(play.Shown("FeedBackMessage"));
        Assert.Equal("A new level is open!", play.Text("MessageText"));
        play.Do("tap FeedBackMessage");
        Assert.False(play.Shown("FeedBackMessage"));
        Assert.Equal(-720, Page(play));
        Assert.Equal(("5/5", "0/4"), (play.Text("LevelCell0/UnLockText"), play.Text("LevelCell1/UnLockText")));

        // With level 1 at 3 of 4, solving stage 3 clears the last level and Next goes home.
        // Replaying an earlier stage of a cleared level shows no level-clear effect.
        play.Data.SetCompleteStage(1, 3);
        play.Start();
        play.OpenStage(1, 3);
        play.Solve(1, 3);
        Assert.Equal(4, play.Data.GetCompleteStage(1));
        play.Do("tap NextButton");
        Assert.True(play.Shown("InitialView"));
        Assert.False(play.Shown("SuccessWindow"));
        play.OpenStage(1, 0);
        play.Solve(1, 0);
        Assert.False(play.Shown("LevelClearEffect"));
        play.AssertNoErrors();
    }

    /// <summary>
    /// The 30-second limit holds during the mode effect, runs after EffectEnd, starts over on
    /// Replay and, at 0, replaces the game view with the failure window.
    /// </summary>
    [Fact]
    public void LimitedStagesFailWhenTimeOrMovesRunOutAndFailureButtonsWork()
    {
        using var play = new Play();
        play.Data.SetCompleteStage(1, 3);
        play.OpenStage(1, 1);
        Assert.Equal(("LIMIT TIME!!", "30"), (play.Text("EffectText"), play.Text("ModeValueText")));
        play.Do("wait 5");
        Assert.Equal("30", play.Text("ModeValueText"));
        play.Do("call GameModeEffect GameModeEffect.EffectEnd", "wait 10");
        Assert.False(play.Shown("GameModeEffect"));
        Assert.Equal("19", play.Text("ModeValueText"));
        play.Do("tap ReplyButton", "wait 3");
        Assert.Equal("30", play.Text("ModeValueText"));   // the clock waits for the mode effect again
        play.Do("call GameModeEffect GameModeEffect.EffectEnd", "wait 31");
        Assert.Equal("0", play.Text("ModeValueText"));
        Assert.True(play.Shown("FailureWindow"));
        Assert.False(play.Shown("GameView"));

        play.Do("tap FailureReplayButton");
        Assert.False(play.Shown("FailureWindow"));
        Assert.True(play.Shown("GameView"));
        Assert.Equal("30", play.Text("ModeValueText"));

        // Stage index 3 allows 5 moves. Four drags, each followed by a wait so the slide finishes,
        // leave 1 move without a failure.
        play.Do("tap GamePrevButton", "tap StageCell_3", "call GameModeEffect GameModeEffect.EffectEnd");
        Assert.Equal(("Limit Move:", "5"), (play.Text("ModeText"), play.Text("ModeValueText")));
        for (int i = 0; i < 4; i++) play.Do("drag 260 494 360 494", "wait 0.6");
        Assert.Equal("1", play.Text("ModeValueText"));
        Assert.False(play.Shown("FailureWindow"));
        play.Do("drag 260 494 360 494", "tap ReplyButton", "wait 1.2");   // buttons off until the window
        Assert.True(play.Shown("FailureWindow"));
        // The failure text reports all 5 moves spent.
        Assert.Equal("MOVE 5", play.Text("FailureWindow/TurnCountText"));

        play.Do("tap FailureHomeButton");
        Assert.True(play.Shown("InitialView"));
        Assert.False(play.Shown("FailureWindow") || play.Shown("GameView"));
        play.AssertNoErrors();
    }
}

// The rules those flows rest on, related cases grouped.
public class PlayRuleTests
{
    /// <summary>
    /// Level 1 stage 0 is slid in each direction with wrap. The counter turns grey past the target,
    /// and only a fully matching board opens the success window.
    /// </summary>
    [Fact]
    public void SlidesWrapInAllFourDirectionsAndOnlyAMatchingBoardClears()
    {
        using var play = new Play();
        play.Data.SetCompleteStage(1, 3);
        play.OpenStage(1, 0);   // { 7, 8, 9 }, { 7, 1, 8 }, { 7, 9, 8 }
        // In 3x3, y 694, 594 and 494 pick rows 0, 1 and 2, and x 260, 360 and 460 pick columns 0,
        // 1 and 2. Dragging up shifts a column toward row 0, so column 1 goes from 8, 1, 9 to 1,
        // 9, 8.
        var steps = new (string drag, int[,] board)[]
        {
            ("360 594 360 694", new[,] { { 7, 1, 9 }, { 7, 9, 8 }, { 7, 8, 8 } }),   // column 1 up
            ("460 594 460 494", new[,] { { 7, 1, 8 }, { 7, 9, 9 }, { 7, 8, 8 } }),   // column 2 down
            ("360 594 260 594", new[,] { { 7, 1, 8 }, { 9, 9, 7 }, { 7, 8, 8 } }),   // row 1 left
            ("360 494 460 494", new[,] { { 7, 1, 8 }, { 9, 9, 7 }, { 8, 7, 8 } }),   // row 2 right
        };
        foreach (var (drag, board) in steps)
        {
            play.Do("drag " + drag, "wait 1");
            Assert.Equal(board, play.Board());
        }
        Assert.Equal("<color=#B7B7B7>4</color>", play.Text("TurnCountText"));   // past the target: grey

        // Two cells off is no clear; the matching board is.
        play.Do("tap ReplyButton", "wait 1", "drag 360 694 460 694", "wait 2");
        // The row drag alone does not clear. Adding the column-0 up drag completes the 2-move
        // solve and shows the success window.
        Assert.False(play.Shown("SuccessWindow"));
        play.Do("drag 260 594 260 694", "wait 2");
        Assert.True(play.Shown("SuccessWindow"));

        // 4x4: row 0 left, then column 2 down.
        play.Do("tap StageListButton", "tap StageCell_4", "wait 1");
        // Stage index 3 is 4x4. Here x 210 is column 0, x 410 is column 2, y 723 is row 0 and y
        // 423 is row 3, at 100 pixels per cell.
        Assert.Equal(new[,] { { 12, 9, 2, 12 }, { 2, 2, 11, 12 }, { 11, 8, 9, 11 }, { 9, 11, 8, 8 } }, play.Board());
        play.Do("drag 210 723 110 723", "wait 1", "drag 410 423 410 323", "wait 1");
        Assert.Equal(new[,] { { 9, 2, 8, 12 }, { 2, 2, 12, 12 }, { 11, 8, 11, 11 }, { 9, 11, 9, 8 } }, play.Board());

        // Boards of one-block lines (3x1, 1x3): a slide across such a line puts the block back.
        foreach (var (columns, rows, drags, middle) in new[] { (3, 1, "360 593 460 593|360 593 260 593", "9@360,593"), (1, 3, "360 595 360 695|360 595 360 495", "9@360,595") })
        {
            // Three blocks with colours 7, 8 and 9 are laid in one column or one row. Replacing
            // LevelDatas[3] makes the next Replay load this board into the open stage.
            var blocks = Enumerable.Range(0, 3).Select(i => new SaveBlock { column = i / rows, row = i % rows, color = 7 + i }).ToList();
            play.Get<StageViewController>("StageView").LevelDatas[3] = new Level { column = columns, row = rows, blockData = blocks, shuffleColorData = new List<int> { 8, 9, 7 } };
            play.Do("tap ReplyButton", "wait 1");
            var shuffled = play.Board();
            // Each drag across a one-block line wraps that block onto itself, so the board stays
            // as shuffled while each drag still counts as a move.
            foreach (var drag in drags.Split('|')) play.Do("drag " + drag, "wait 1");
            Assert.Equal(shuffled, play.Board());
            // The rendered screen shows colour 9 at the drag point.
            Assert.Contains(middle, play.Screen);
            Assert.Equal("<color=#B7B7B7>2</color>", play.Text("TurnCountText"));   // two moves, target 0
        }
        play.AssertNoErrors();
    }

    [Fact]
    public void BestMovesAndStarsFollowStarScoreRuleForFirstClearBetterAndWorseReplay()
    {
        // StarScoreRule.Calculate with target 2: 0 moves gives 0 stars, 1 or 2 give 3, 3 or 4 give
        // 2, and 5 gives 1.
        Assert.Equal(new[] { 0, 3, 3, 2, 2, 1 }, Enumerable.Range(0, 6).Select(played => StarScoreRule.Calculate(2, played)));

        using var play = new Play();
        play.Data.SetCompleteStage(1, -1);
        play.OpenStage(1, 0);   // target 2 moves
        // pair adds two moves that cancel and turn adds one. Three turns of a 3-cell row return it
        // to its start, so turn + turn + turn + solve takes 5 moves and earns 1 star.
        const string pair = "drag 260 494 360 494|drag 360 494 260 494|", solve = "drag 360 694 460 694|drag 260 594 260 694";
        const string turn = "drag 260 494 360 494|";
        var clears = new (string drags, int stars, int earned, int best)[]
        {
            (pair + pair + solve, 1, 1, 6),        // first clear in 6: 1 star
            (pair + solve, 2, 1, 4),               // better: 1 -> 2 stars, one more
            (turn + turn + turn + solve, 1, 0, 4), // worse: nothing
            (solve, 3, 1, 2),                      // better: 2 -> 3 stars, one more
        };
        foreach (var (drags, stars, earned, best) in clears)
        {
            int before = play.Data.EarnStar, total = play.Data.TotalStarScoreCount;
            // After a clear, the success window is left and stage 1 reopened before the next
            // attempt.
            if (play.Shown("SuccessWindow")) play.Do("tap StageListButton", "tap StageCell_1", "wait 1");
            // The final wait lets the success window appear before the checks.
            play.Do(drags.Split('|').Append("wait 2").ToArray());
            // A clear earns only the stars above the stored best, and a worse replay earns none.
            Assert.Equal((before + earned, total + earned), (play.Data.EarnStar, play.Data.TotalStarScoreCount));
            Assert.Equal(before.ToString(), play.Text("Reward_Count"));   // stars held before this clear's reward
            Assert.Equal(best, PlayerPrefs.GetInt("CLEARMOVEDATA1_0"));
            // Only the star image matching this clear's count is shown.
            Assert.Equal(Enumerable.Range(1, 3).Select(n => n == stars), Enumerable.Range(1, 3).Select(n => play.Shown("ScoreStar" + n)));
        }
        // The reports are the first clear and the two better replays; the worse replay sends
        // nothing.
        Assert.Equal(new[] { "Lv1_Stage0/4_FirstClear", "Lv1_Stage0/4_AgainClear", "Lv1_Stage0/4_AgainClear" },
            Kochava.Tracker.SentEvents.Where(e => e.name != null && e.name.StartsWith("Lv1_")).Select(e => e.name));
        play.AssertNoErrors();
    }

    [Fact]
    public void StageCellsFollowStoredProgressBestMovesAndModes()
    {
        using var play = new Play();
        play.ToTitle();
        // Stored progress of -2, -1 or 0 each leave only stage 1 open, with no stars.
        foreach (int value in new[] { -2, -1, 0 })
        {
            play.Data.SetCompleteStage(1, value);
            play.Do("tap PlayButton", "tap LevelCell1");
            Assert.Equal(new[] { false, true, true, true }, Enumerable.Range(1, 4).Select(n => play.Shown("StageCell_" + n + "/StageCellFront")));
            Assert.False(play.Shown("StageCell_1/Star1"));
            play.Do("tap StagePrevButton", "tap LevelPrevButton");
        }

        // Progress 2 opens stages 1 to 3. Stage 3 has no stored best, so it shows no star and an
        // empty move text.
        play.Data.SetCompleteStage(1, 2);
        PlayerPrefs.SetInt("CLEARMOVEDATA1_0", 2);   // target 2: 3 stars
        PlayerPrefs.SetInt("CLEARMOVEDATA1_1", 7);   // target 3: over twice, 1 star
        PlayerPrefs.Save();
        play.Do("tap PlayButton", "tap LevelCell1");
        Assert.Equal(new[] { false, false, false, true }, Enumerable.Range(1, 4).Select(n => play.Shown("StageCell_" + n + "/StageCellFront")));
        Assert.True(play.Shown("StageCell_1/Star3"));
        Assert.Equal((true, false, false), (play.Shown("StageCell_2/Star1"), play.Shown("StageCell_2/Star2"), play.Shown("StageCell_3/Star1")));
        Assert.Equal(new[] { "2", "7", "" }, Enumerable.Range(1, 3).Select(n => play.Text("StageCell_" + n + "/MoveCounteText")));
        Assert.False(play.Shown("StageCell_1/GameModeText"));
        Assert.Equal(("LIMIT TIME", "LIMIT MOVE"), (play.Text("StageCell_2/GameModeText"), play.Text("StageCell_3/GameModeText")));
        // Stage 4 is still locked, while stage 3 opens.
        play.Do("tap StageCell_4");
        Assert.False(play.Shown("GameView"));
        play.Do("tap StageCell_3");
        Assert.True(play.Shown("GameView"));
        play.AssertNoErrors();
    }

    /// <summary>
    /// Level cells take their progress text, clear mark and lock from stored values, and Start
    /// scrolls to the level in play.
    /// </summary>
    [Fact]
    public void LevelListStatesFollowStoredProgressAndScrollToTheCurrentLevel()
    {
        using var play = new Play();
        play.Data.SetCompleteStage(0, 5);
        play.Data.SetCompleteStage(1, -2);
        play.Start();
        play.ToTitle();
        play.Do("tap PlayButton");
        Assert.Equal("5/5", play.Text("LevelCell0/UnLockText"));
        Assert.True(play.Shown("LevelCell0/LevelClearMark") && play.Shown("LevelCell0/CompleteText"));
        Assert.Equal("0/4", play.Text("LevelCell1/UnLockText"));
        Assert.False(play.Shown("LevelCell1/UnlockButton") || play.Shown("LevelCell1/LevelClearMark"));
        Assert.Equal("LOCK", play.Text("LevelCell2/UnLockText"));
        Assert.True(play.Shown("LevelCell2/UnlockButton"));
        Assert.Equal(0, PlayFlowTests.Page(play));

        // A level counts as complete only at its full stage count: 4/4 completes level 1, while
        // 4/5 leaves level 0 open.
        foreach (var (level, value, text, complete) in new[] { (0, 1, "1/5", false), (0, 4, "4/5", false), (1, 2, "2/4", false), (1, 4, "4/4", true) })
        {
            play.Data.SetCompleteStage(level, value);
            // Leaving and re-entering the list rebuilds the cells from the new values.
            play.Do("tap LevelPrevButton", "tap PlayButton");
            Assert.Equal(text, play.Text("LevelCell" + level + "/UnLockText"));
            Assert.Equal(complete, play.Shown("LevelCell" + level + "/CompleteText"));
        }
        Assert.True(play.Shown("LevelCell1/LevelClearMark"));

        // A start scrolls to the level in play; the last level ("The End") opens nothing.
        play.Data.SetCompleteStage(1, 2);
        play.Data.SetCompleteStage(2, -1);
        play.Start();
        play.ToTitle();
        play.Do("tap PlayButton");
        // The list opens scrolled to level 1, the level in play.
        Assert.Equal(-720, PlayFlowTests.Page(play));
        // Tapping level 2 keeps the level list and opens no stage list.
        play.Do("tap LevelCell2");
        Assert.True(play.Shown("LevelView"));
        Assert.False(play.Shown("StageView"));
        play.AssertNoErrors();
    }

    /// <summary>
    /// For each row, the test seeds the count with yesterday's date, restarts, checks the marked
    /// cells, takes the reward and checks the new count.
    /// </summary>
    [Fact]
    public void DailyRewardDaysZeroOneSixAndTheCycleReset()
    {
        using var play = new Play();
        // stored count, button, stars, moves, swap items added, days marked on opening, today's cell
        var days = new (int count, string button, int stars, int moves, int swaps, int marked, int today)[]
        {
            (0, "DailyReward1", 5, 0, 0, 0, 1),
            (1, "DailyReward1", 5, 25, 0, 1, 2),
            (6, "DailyReward2", 0, 0, 2, 6, 7),
            (7, "DailyReward1", 5, 0, 0, 0, 1),   // a full week starts over
        };
        foreach (var d in days)
        {
            PlayerPrefs.SetInt("REWARDCOUNT", d.count);
            // Yesterday's date makes today's reward due again on Start.
            PlayerPrefs.SetString("REWARDDATE", DateTime.Today.AddDays(-1).ToShortDateString());
            PlayerPrefs.Save();
            play.Start();
            int stars = play.Data.EarnStar, moves = play.Data.TurnCount, swaps = play.Data.SwapBlockItemCount;
            Assert.True(play.Shown("RewardView"));
            Assert.Equal(d.marked, Enumerable.Range(1, 7).Count(n => play.Shown("DailyCell" + n + "/Clear")));
            // Count 6 is the seventh day, and its second button adds 2 swap items. Count 7 starts
            // the cycle over at day 1 with nothing marked.
            play.Do("wait 1", "tap " + d.button + "Button");
            Assert.Equal((stars + d.stars, moves + d.moves, swaps + d.swaps), (play.Data.EarnStar, play.Data.TurnCount, play.Data.SwapBlockItemCount));
            Assert.True(play.Shown("DailyCell" + d.today + "/Clear"));
            // REWARDCOUNT becomes the number of the cell taken today.
            Assert.Equal(d.today, PlayerPrefs.GetInt("REWARDCOUNT"));
            play.Do("wait 2.5");
            Assert.False(play.Shown("RewardView"));
        }
        play.AssertNoErrors();
    }
}
