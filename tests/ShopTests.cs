/*
 * Drives the game through the Play harness to check the swap item, the star-priced block shop, the
 * in-app store, options and pause, the back key, and subscription perks, ads and the leaderboard.
 * ShopSteps holds the shared steps: board taps, simulated paid purchases, subscription dates
 * written straight into saved data, and lookups for the language mark and the skin sprite. Each
 * test builds its own Play, sets saved data before calling Start or OpenStage so that start-up
 * logic reads it, and ends with AssertNoErrors. Private fields are read or written by reflection
 * where no public hook exists.
 */
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using CompleteProject;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// Shared steps for the item, store and subscription tests.
static class ShopSteps
{
    // A tap on the board block [i, j] (3x3 board): press and release on the same spot.
    public static void Pick(this Play play, int i, int j) => play.Do($"drag {260 + 100 * j} {694 - 100 * i} {260 + 100 * j} {694 - 100 * i}");

    // What the store would hand the game after a paid purchase of the product.
    public static void Paid(this Play play, string productId, string receipt = null)
    {
        // The product comes from the store controller's catalogue, so productId must be one the
        // Purchaser registered; the receipt stays null unless one is passed.
        var product = UnityPurchasing.Controller.products.WithID(productId);
        product.SetReceipt(receipt);
        // ProcessPurchase is called directly on the Purchaser under InitMain, in place of the
        // store calling it, so a purchase counts as paid only in the tests that use this step.
        play.Get<Purchaser>("InitMain").ProcessPurchase(new PurchaseEventArgs(product));
        // The short wait lets frames run before the test asserts on counters and popups.
        play.Do("wait 0.2");
    }

    /// <summary>
    /// The date is written with the current culture's short date pattern; Day(-1) is yesterday and
    /// Day(0) is today.
    /// </summary>
    public static string Day(int fromToday) => DateTime.Today.AddDays(fromToday).ToShortDateString();

    // The subscription as SubscriptionManagement stores it: running until the local expiry day,
    // perks last given on the give day.
    public static void Subscribed(this Play play, int expiresInDays, int lastGivenDaysAgo)
    {
        // All five fields are set together, so the start-up subscription check sees an active,
        // bought subscription with matching local and store expiry days.
        play.Data.SubscriptionItemOk = true;
        play.Data.BuySubscriptionValue = 1;
        play.Data.SubscriptionLocalExpiredDate = Day(expiresInDays);
        play.Data.SubscriptionExpiredDate = Day(expiresInDays);
        // The give day is stored as a past day, so lastGivenDaysAgo 0 means the perks were already
        // given today.
        play.Data.GiveSubscriptionDate = Day(-lastGivenDaysAgo);
    }

    /// <summary>
    /// A language button counts as marked only when its image colour equals this exact tint.
    /// </summary>
    public static bool Marked(this Play play, string language) =>
        play.Get<Image>("OptionPopUp/LanguageButtonObject/" + language).color.Equals(new Color(0.7f, 0.6f, 0.6f));

    /// <summary>
    /// The colour index is zero-based but the sprite names start at 1, so colour 0 of type 2 loads
    /// BlockImages/block_type_2/block_1.
    /// </summary>
    public static Sprite Skin(int type, int colour) => Resources.Load<Sprite>($"BlockImages/block_type_{type}/block_{colour + 1}");
}

// The swap item, the block shop and the in-app store.
public class ShopTests
{
    [Fact]
    public void SwapItemExchangesTwoPickedBlocksSpendsAnItemAndClearsTheStage()
    {
        using var play = new Play();
        // Marking stage 3 of level 0 as complete lets OpenStage reach stage 3, which the back-key
        // test shows takes input more freely than the first stages.
        play.Data.SetCompleteStage(0, 3);
        play.OpenStage(0, 3);   // board 7 3 3 / 3 11 7 / 11 7 11, target 3 3 7 / 3 11 7 / 11 11 7

        play.Do("tap SwapItemButton");
        Assert.Equal("Tap two blocks to swap their colours.", play.Text("FeedBackMessage/MessageText"));
        // Swapping [0,0] (7) with [0,2] (3) turns row 0 from 7 3 3 into 3 3 7, which matches the
        // target's first row. The item count drops from the starting 8 to 7.
        play.Pick(0, 0); play.Pick(0, 2); play.Do("wait 1");
        Assert.Equal(3, play.Board()[0, 0]);
        Assert.Equal(7, play.Board()[0, 2]);
        Assert.Equal(7, play.Data.SwapBlockItemCount);
        Assert.Equal("7", play.Text("ItemCountText"));
        // The turn counter still reads 0, so a swap is not counted as a move.
        Assert.Equal("0", play.Text("TurnCountText"));
        Assert.False(play.Shown("SuccessWindow"));

        play.Do("tap SwapItemButton");
        // Swapping [2,1] (7) with [2,2] (11) turns row 2 into 11 11 7. That completes the target,
        // so the success window opens and the count drops to 6.
        play.Pick(2, 1); play.Pick(2, 2); play.Do("tap SwapItemButton", "wait 2");   // a press during the exchange is ignored
        Assert.True(play.Shown("SuccessWindow"));
        // The buy window stays closed because items remain.
        Assert.False(play.Shown("BuyItemWindow"));
        Assert.Equal(6, play.Data.SwapBlockItemCount);
        play.AssertNoErrors();
    }

    [Fact]
    public void SwapIsCancelledByTheSameBlockTheButtonOrTheBackKeyAndWithoutItemsTheBuyWindowOpens()
    {
        using var play = new Play();
        play.Data.SetCompleteStage(0, 3);
        play.OpenStage(0, 3);
        var board = play.Board();

        play.Do("tap SwapItemButton");
        // Picking the same block twice cancels swap mode instead of exchanging a block with
        // itself.
        play.Pick(0, 0); play.Pick(0, 0);
        Assert.False(play.Main.UseSwapItem);
        play.Pick(0, 2); play.Do("wait 1");          // a plain tap again: no exchange
        // Comparing with the snapshot taken before shows that no cancelled selection changed any
        // block.
        Assert.Equal(board, play.Board());

        play.Do("tap SwapItemButton", "tap SwapItemButton");
        Assert.False(play.Main.UseSwapItem);
        // The pause button is enabled again after the second press, so swap mode had disabled it
        // and cancelling restores it.
        Assert.True(play.Get<Button>("PauseButton").enabled);

        play.Do("tap SwapItemButton");
        play.Pick(0, 0);
        // The back key cancels swap mode first and does not open the pause view in the same press.
        play.Do("key escape");
        Assert.False(play.Main.UseSwapItem);
        Assert.False(play.Shown("PauseView"));
        play.Pick(0, 2); play.Do("wait 1");
        Assert.Equal(board, play.Board());
        // The count is still the seeded 8, because no cancelled swap spends an item.
        Assert.Equal(8, play.Data.SwapBlockItemCount);

        play.Data.SwapBlockItemCount = 0;
        // With no items left the button opens the buy window and disables PlayMain instead of
        // entering swap mode; closing the window enables it again.
        play.Do("tap SwapItemButton");
        Assert.True(play.Shown("BuyItemWindow"));
        Assert.False(play.Main.enabled);
        Assert.False(play.Main.UseSwapItem);
        play.Do("tap BuyItemCloseButton");
        Assert.True(play.Main.enabled);
        play.AssertNoErrors();
    }

    [Fact]
    public void BlockShopSellsASkinForStarsAndTheChosenSkinReskinsTheBoardAndIsKept()
    {
        using var play = new Play();
        play.ToTitle();
        // The title screen here shows 55 stars, five more than the 50 a first start seeds.
        Assert.Equal(55, play.Data.EarnStar);
        play.Do("tap TitleBlockShopButton");
        Assert.Equal("55", play.Text("StarCount"));
        play.Do("tap ShopBlock2");                    // 40 stars
        // ShopBlock2 costs 40 stars, so 55 − 40 = 15 remain and the skin type becomes 2 at once.
        Assert.Equal(15, play.Data.EarnStar);
        Assert.Equal("15", play.Text("StarCount"));
        Assert.False(play.Shown("ShopBlock2/LockImage"));
        Assert.True(play.Shown("ShopBlock2/check"));
        Assert.Equal(2, play.Data.CurrentBlockType);

        play.Start();
        // Start reloads from saved data, so type 2 surviving the restart shows the choice was
        // saved.
        Assert.Equal(2, play.Data.CurrentBlockType);
        play.OpenStage(0, 0);
        // The board's colour value picks the expected sprite. Assert.Same needs the renderer to
        // hold the very object Resources.Load returns.
        Assert.Same(ShopSteps.Skin(2, play.Board()[0, 0]), BlockSprite(play, 0, 0));

        play.Do("tap ShopButton");
        Assert.False(play.Shown("ShopBlock2/LockImage"));
        // Choosing the owned default skin during a stage re-skins the live board and charges no
        // stars, so the count stays at 15.
        play.Do("tap ShopBlock0", "tap BlockShopPrevButton");
        Assert.Same(ShopSteps.Skin(0, play.Board()[0, 0]), BlockSprite(play, 0, 0));
        Assert.Equal(0, play.Data.CurrentBlockType);
        Assert.Equal(15, play.Data.EarnStar);

        // Chosen on the title after the stage is left: kept, no board to re-skin.
        play.Do("tap GamePrevButton", "tap StagePrevButton", "tap LevelPrevButton", "tap TitleBlockShopButton", "tap ShopBlock2");
        Assert.Equal(2, play.Data.CurrentBlockType);
        play.AssertNoErrors();
    }

    static Sprite BlockSprite(Play play, int i, int j)
    {
        // GameBoard is a private field of PlayMain, read by reflection; renaming it or changing
        // its type makes this cast or lookup fail.
        var board = (GameObject[,])typeof(PlayMain).GetField("GameBoard", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(play.Main);
        return board[i, j].GetComponent<SpriteRenderer>().sprite;
    }

    [Fact]
    public void ASkinIsSoldOnlyForEnoughStars()
    {
        using var play = new Play();
        play.ToTitle();
        play.Data.EarnStar = 39;
        // At 39 stars the 40-star skin is refused and the free ShopBlock1 leaves the type at 0, so
        // no tap changes the saved data.
        play.Do("tap TitleBlockShopButton", "tap ShopBlock2", "tap ShopBlock1");
        Assert.Equal(39, play.Data.EarnStar);
        Assert.True(play.Shown("ShopBlock2/LockImage"));
        Assert.Equal(0, play.Data.CurrentBlockType);
        Assert.False(play.Data.CheckBuyItem("ShopBlock2"));

        play.Data.EarnStar = 40;
        play.Do("tap ShopBlock2");
        // Exactly 40 stars is enough: 40 − 40 leaves 0, and CheckBuyItem then reports ShopBlock2
        // as owned.
        Assert.Equal(0, play.Data.EarnStar);
        Assert.True(play.Data.CheckBuyItem("ShopBlock2"));
        play.AssertNoErrors();
    }

    [Fact]
    public void StoreShowsItsPricesAnswersUnpaidAndAPaidMovePackIsGranted()
    {
        using var play = new Play();
        play.ToTitle();
        play.Do("tap TitleInAppShopButton");
        Assert.Equal("$0.99", play.Text("BuyMove250Button/PriceText"));
        Assert.Equal("$0.99", play.Text("BuySwapItem5Button/PriceText"));

        // Tapping buy or restore while the store doesn't complete a purchase grants nothing: moves
        // stay at 100 and no info popup opens.
        play.Do("tap BuyMove250Button", "tap BuyMove2000Button", "tap RestoreButton");
        Assert.Equal(100, play.Data.TurnCount);
        Assert.False(play.Shown("PurchaseInfoPopUp"));

        play.Paid(Purchaser.productId1);
        // A paid move pack adds 250 to the 100 moves, giving 350, and the store's counter text
        // updates too.
        Assert.Equal(350, play.Data.TurnCount);
        Assert.Equal("350", play.Text("InAppShopMoveCountText"));
        Assert.True(play.Shown("PurchaseInfoPopUp"));
        play.AssertNoErrors();
    }

    [Fact]
    public void EachProductKindIsRefusedByTheStoreAndGrantedByAPaidPurchase()
    {
        using var play = new Play();
        play.ToTitle();
        // A locked level's unlock button only asks the store, so the cell still reads LOCK until a
        // paid purchase arrives.
        play.Do("tap PlayButton", "tap LevelCell1/UnlockButton");
        Assert.Equal("LOCK", play.Text("LevelCell1/UnLockText"));
        play.Paid(Purchaser.Level2_OpenItem);
        Assert.Equal("0/4", play.Text("LevelCell1/UnLockText"));
        Assert.False(play.Shown("LevelCell1/UnlockButton"));
        // After a paid unlock the level's complete-stage value is −2, and the cell shows 0 of 4
        // stages cleared.
        Assert.Equal(-2, play.Data.GetCompleteStage(1));

        play.Data.SwapBlockItemCount = 0;
        // Escape returns to the title. Neither store button grants anything without payment, so
        // the window stays open and both values are unchanged.
        play.Do("key escape", "tap TitleInAppShopButton", "tap BuySwapItem5Button", "tap BuySubscriptionWeekButton");
        Assert.True(play.Shown("InAppShopWindow"));
        Assert.Equal(0, play.Data.SwapBlockItemCount);
        Assert.False(play.Data.SubscriptionItemOk);
        play.Paid(Purchaser.productId5);
        Assert.Equal(5, play.Data.SwapBlockItemCount);

        // The subscription purchase carries a receipt built for a one-week product bought now.
        play.Paid(Purchaser.SubsscriptionId1, StandInReceipt.Create(Purchaser.SubsscriptionId1, DateTime.Now, true, "P1W"));
        Assert.True(play.Data.SubscriptionItemOk);
        // The purchase also gives the first daily perks at once: one swap item (5 to 6) and 100
        // moves (100 to 200), with the gift popup. The banner is hidden as well.
        Assert.Equal(6, play.Data.SwapBlockItemCount);
        Assert.Equal(200, play.Data.TurnCount);
        Assert.True(play.Shown("GiveSubscriptionItemPopUp"));
        Assert.False(AdLog.BannerVisible);
        play.AssertNoErrors();
    }
}

// Options, pause and the back key.
public class OptionAndPauseTests
{
    [Fact]
    public void OptionsTurnSoundAndMusicOffAcrossStartsAndChangeTheLanguageOfEveryText()
    {
        using var play = new Play();
        play.ToTitle();
        // The second AudioSource on SoundManager is the one whose one-shot list records sound
        // effects.
        var effects = play.Get<SoundManager>("SoundManager").GetComponents<AudioSource>()[1].OneShots;
        play.Do("tap OptionButton");
        Assert.Equal("ButtonClick", effects.Last());
        Assert.True(play.Marked("English"));
        play.Do("tap OptionSoundButton", "tap OptionMusicButton");
        Assert.Equal("sound_off", play.Get<Image>("OptionSoundButton").sprite.name);
        int played = effects.Count;
        play.Do("tap OptionButton");
        // With sound off, the option tap plays no effect, so the one-shot count stays where it
        // was.
        Assert.Equal(played, effects.Count);
        // The harness screen text begins with the current music track; with music off it reads
        // (none).
        Assert.StartsWith("music: (none)", play.Screen);

        play.Do("tap OptionPopUp/LanguageButtonObject/Korean");
        Assert.True(play.Marked("Korean"));
        Assert.False(play.Marked("English"));
        // A new language applies at once to texts already on screen, not only to ones opened
        // later.
        Assert.Equal("플레이", play.Text("PlayButton"));
        Assert.Equal("옵션", play.Text("OptionButton"));

        // Start and ToTitle reload saved data, so sound off, music off and Korean must all come
        // back from storage.
        play.Start();
        play.ToTitle();
        Assert.False(play.Data.SoundOnOff);
        Assert.StartsWith("music: (none)", play.Screen);
        Assert.Equal("플레이", play.Text("PlayButton"));
        play.Do("tap OptionButton");
        Assert.True(play.Marked("Korean"));
        Assert.Equal("music_off", play.Get<Image>("OptionMusicButton").sprite.name);
        play.Do("tap OptionMusicButton");
        // Turning music back on restarts the intro track.
        Assert.StartsWith("music: intro_music", play.Screen);
        play.Get<LevelClearEndingView>("LevelClearEndingView").ShowLevelClearEndingView(0);
        // Texts set later by code, such as the ending text and the thanks message, also use the
        // saved language.
        Assert.Equal("첫 번째 색깔들에 질서를 되찾아 주었어요. 잘했어요!", play.Text("EndingText"));
        play.Get<FeedBackMessage>("FeedBackMessage").BuyItemMessage();
        Assert.Equal("구매해 주셔서 감사합니다!", play.Text("FeedBackMessage/MessageText"));
        play.AssertNoErrors();
    }

    [Fact]
    public void AnUnknownDeviceLanguageFallsBackToEnglishAndAKnownOneIsUsed()
    {
        using var play = new Play();
        try
        {
            foreach (var (device, expected, label) in new[] { (SystemLanguage.Arabic, SystemLanguage.English, "Play"), (SystemLanguage.Korean, SystemLanguage.Korean, "플레이") })
            {
                // Resetting the host and deleting the data folder makes each pass a true first
                // start, where the device language is read.
                EngineHost.Reset();
                Directory.Delete(play.DataDir, true);
                EngineHost.Language = device;
                play.Start();
                // CountryCode stores the SystemLanguage value: Arabic falls back to English, and
                // Korean is kept.
                Assert.Equal((int)expected, play.Data.CountryCode);
                play.Do("wait 0.2");
                Assert.Equal(label, play.Text("PlayButton"));
            }
        }
        finally { EngineHost.Language = SystemLanguage.English; }
        play.AssertNoErrors();
    }

    [Fact]
    public void PauseStopsPlayResumeContinuesAndPauseHomeReloadsTheScene()
    {
        using var play = new Play();
        play.Data.SetCompleteStage(0, 3);
        play.OpenStage(0, 3);
        var board = play.Board();
        play.Do("tap PauseButton");
        Assert.True(play.Shown("PauseView"));
        Assert.False(play.Main.enabled);
        // This drag goes from row 1 to row 0 in column 0, by the Pick formula. While paused,
        // PlayMain is disabled and the board must not change.
        play.Do("drag 260 594 260 694", "wait 1");
        Assert.Equal(board, play.Board());

        play.Do("tap ResumeButton", "drag 260 594 260 694", "wait 1");
        Assert.False(play.Shown("PauseView"));
        // The same drag after resuming moves blocks, so the board now differs from the snapshot.
        Assert.NotEqual(board, play.Board());

        var oldMain = play.Main;
        play.Do("tap PauseButton", "tap PauseHomeButton");
        // Going home from pause reloads the scene, so the harness finds a new PlayMain.
        Assert.NotSame(oldMain, play.Main);
        Assert.True(play.Shown("InitialView"));
        Assert.False(play.Shown("GameView"));
        Assert.False(play.Shown("PauseView"));

        // The new scene's Purchaser initializes the store again and is its listener.
        play.Do("tap TitleInAppShopButton");
        Assert.Equal("$0.99", play.Text("BuyMove250Button/PriceText"));
        play.Paid(Purchaser.productId1);
        // Paid is sent to the new scene's Purchaser, so the counter updating shows that this
        // Purchaser received it.
        Assert.Equal(play.Data.TurnCount.ToString(), play.Text("InAppShopMoveCountText"));
        play.AssertNoErrors();
    }

    [Fact]
    public void BackKeyClosesTheFrontPopupLeavesListsAndOpensTheExitPopupOnTheTitle()
    {
        using var play = new Play();
        play.Data.SetCompleteStage(0, 3);
        // Stage 1 of level 0 is one of the first stages, where escape does nothing. Stage 4,
        // opened next, takes escape as pause.
        play.OpenStage(0, 1);                          // the back key is ignored on the first stages
        play.Do("key escape");
        Assert.False(play.Shown("PauseView"));
        play.Do("tap GamePrevButton", "tap StageCell_4", "key escape");
        Assert.True(play.Shown("PauseView"));
        Assert.False(play.Main.enabled);
        play.Do("key escape");
        Assert.False(play.Shown("PauseView"));
        Assert.True(play.Main.enabled);
        // Escape closes whichever shop window is in front and enables PlayMain again without
        // pausing.
        play.Do("tap ShopButton", "key escape");
        Assert.False(play.Shown("BlockShopWindow"));
        Assert.True(play.Main.enabled);
        play.Do("tap InAppShopButton", "key escape");
        Assert.False(play.Shown("InAppShopWindow"));
        Assert.True(play.Main.enabled);

        // Each escape goes back one screen: stage list, level list, title, then the exit popup. A
        // further escape closes that popup.
        play.Do("tap GamePrevButton", "key escape");
        Assert.True(play.Shown("LevelView"));
        Assert.False(play.Shown("StageView"));
        play.Do("key escape");
        Assert.True(play.Shown("InitialView"));
        Assert.False(play.Shown("LevelView"));
        play.Do("key escape");
        Assert.True(play.Shown("ExitPopUp"));
        play.Do("key escape");
        Assert.False(play.Shown("ExitPopUp"));
        // On the title, escape closes an open options popup first instead of opening the exit
        // popup.
        play.Do("tap OptionButton", "key escape");
        Assert.False(play.Shown("OptionPopUp"));
        Assert.False(play.Shown("ExitPopUp"));
        play.AssertNoErrors();
    }
}

// Subscription perks, ads, sign-in and leaderboard.
public class SubscriptionAdTests
{
    [Fact]
    public void RunningSubscriptionPaysItsPerksOnceADayAndAnExpiredOneIsResetWithTheMessage()
    {
        using var play = new Play();
        play.ToTitle();
        // The subscription is set up before Start, so the start-up check gives one day's perks:
        // moves 100 + 100 = 200, swap items 8 + 1 = 9, and the gift popup.
        play.Subscribed(expiresInDays: 7, lastGivenDaysAgo: 1);
        play.Start();
        Assert.Equal(200, play.Data.TurnCount);
        Assert.Equal(9, play.Data.SwapBlockItemCount);
        Assert.True(play.Shown("GiveSubscriptionItemPopUp"));
        Assert.Equal("100 moves and 1 swap items", play.Text("GiveItemText"));

        // The second start is on the same day, so the give date is already today: no second
        // payment and no popup.
        play.Start();
        Assert.Equal(200, play.Data.TurnCount);
        Assert.False(play.Shown("GiveSubscriptionItemPopUp"));

        // Setting the local expiry to yesterday makes the next start reset the subscription, leave
        // moves at 200 and show the expired message.
        play.Data.SubscriptionLocalExpiredDate = ShopSteps.Day(-1);
        play.Start();
        Assert.False(play.Data.SubscriptionItemOk);
        Assert.Equal(200, play.Data.TurnCount);
        Assert.True(play.Shown("SubscriptionInfoPopUp"));
        Assert.Equal("Your subscription has expired.", play.Text("InfoText"));
        play.AssertNoErrors();
    }

    /// <summary>
    /// The cases mark the edges: expiry today still counts as running, and a give day of today
    /// blocks a second payment. Moves are 100 plus 100 when perks are paid.
    /// </summary>
    [Theory]
    [InlineData(-1, 1, false, 100)]   // expired yesterday: reset, nothing paid
    [InlineData(0, 1, true, 200)]     // expires today: still running, paid
    [InlineData(1, 1, true, 200)]     // expires tomorrow: paid
    [InlineData(1, 0, true, 100)]     // already paid today: not again
    public void SubscriptionExpiryDayAndPerksOnceADay(int expiresInDays, int lastGivenDaysAgo, bool running, int moves)
    {
        using var play = new Play();
        play.ToTitle();
        play.Subscribed(expiresInDays, lastGivenDaysAgo);
        play.Start();
        Assert.Equal(running, play.Data.SubscriptionItemOk);
        Assert.Equal(moves, play.Data.TurnCount);
        play.AssertNoErrors();
    }

    [Fact]
    public void InterstitialFollowsAClearFromLevelOneUnlessSubscribedOrAdsOff()
    {
        using var play = new Play();
        play.OpenStage(0, 0);
        // Clearing level 0's first stage shows no interstitial on Next.
        play.Solve(0, 0);
        AdLog.Shown.Clear();
        play.Do("tap NextButton");
        Assert.DoesNotContain("interstitial", AdLog.Shown);   // level 0: AdRule says no

        // Level 1 is unlocked and the game restarted, so clearing its first stage shows an
        // interstitial.
        play.Data.UnLockLevel(1);
        play.Start();
        play.OpenStage(1, 0);
        play.Solve(1, 0);
        AdLog.Shown.Clear();
        play.Do("tap NextButton");
        Assert.Contains("interstitial", AdLog.Shown);

        // Each pass turns ads off a different way: a running subscription or the StageAdsOff flag.
        // The stage is first reset to −2 and both flags cleared, so only one cause applies in each
        // pass.
        foreach (var off in new Action[] { () => play.Subscribed(7, 0), () => play.Data.StageAdsOff = true })
        {
            play.Data.SetCompleteStage(1, -2);
            play.Data.SubscriptionItemOk = false;
            play.Data.StageAdsOff = false;
            off();
            play.Start();
            play.OpenStage(1, 0);
            play.Solve(1, 0);
            AdLog.Shown.Clear();
            play.Do("tap NextButton");
            Assert.DoesNotContain("interstitial", AdLog.Shown);
        }
        play.AssertNoErrors();
    }

    [Fact]
    public void RewardedAdButtonsShowTheAdAndWaitOutTheirCoolDown()
    {
        using var play = new Play();
        play.ToTitle();
        play.Do("tap TitleBlockShopButton");
        var button = play.Get<Button>("ViewAdButton");
        Assert.True(button.enabled);
        AdLog.Shown.Clear();
        // The call runs DisableAdButton on the cooldown object, starting the cooldown once the ad
        // has played. The button is then disabled, its sprite is off, and the countdown begins
        // under five minutes.
        play.Do("tap ViewAdButton", "call BlockShopViewAdTime ViewAdRule.DisableAdButton");
        Assert.Equal(new[] { "rewarded video (success window)" }, AdLog.Shown);
        Assert.False(button.enabled);
        Assert.Equal("ad_off", play.Get<Image>("ViewAdButton").sprite.name);
        Assert.StartsWith("00:04:", play.Text("CoolTimeText"));
        // Moving the private start time back 61 minutes ends the cooldown. Within a 0.2 s wait the
        // button is enabled again and the countdown shows all zeros.
        Back(play.Get<ViewAdRule>("BlockShopViewAdTime"), "StartDate", 61);   // over an hour counts whole
        play.Do("wait 0.2");
        Assert.True(button.enabled);
        Assert.Equal("00:00:00", play.Text("CoolTimeText"));

        play.Do("tap BlockShopPrevButton");
        play.OpenStage(0, 0);
        play.Solve(0, 0);
        // Right after a stage clear the reward button is hidden. Moving VideoReward's private
        // start time back 60 minutes makes it show.
        Assert.False(play.Shown("AdRewardButton"));
        Back(play.Get<VideoReward>("VideoRewardObject"), "_StartDate", 60);
        play.Do("wait 0.2");
        Assert.True(play.Shown("AdRewardButton"));
        AdLog.Shown.Clear();
        play.Do("tap AdRewardButton");
        Assert.Equal(new[] { "rewarded video (success window)" }, AdLog.Shown);
        Assert.False(play.Shown("AdRewardButton"));

        // Calling the popup directly with 30 shows "X 30" and fires the MoveReward animator
        // trigger; the close button hides it.
        play.Do("call AdRewardPopUp AdRewardPopUp.RewardAdMovePopUp 30");
        Assert.Equal("X 30", play.Text("MoveRewardText"));
        Assert.Contains("MoveReward", play.Get<Animator>("AdRewardPopUp").Triggers);
        play.Do("tap AdRewardCloseButton");
        Assert.False(play.Shown("AdRewardPopUp"));
        play.AssertNoErrors();
    }

    static void Back(object rule, string field, int minutes)
    {
        var f = rule.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
        // The field is found only if it is a private instance field named exactly as given.
        // Without it, f is null and SetValue throws.
        f.SetValue(rule, DateTime.Now.AddMinutes(-minutes));
    }

    [Fact]
    public void OutOfMovesAdButtonIsOffUntilTurnedOnAndTheEndingViewHidesTheBanner()
    {
        using var play = new Play();
        play.ToTitle();
        // The warning window is activated by hand to check the default state of its ad button: it
        // starts disabled until TurnBuyViewAdButtonOnOff(true) turns it on.
        play.Obj("TurnCountWarningWindow").SetActive(true);
        play.Do("wait 0.2");
        Assert.False(play.Get<Button>("TurnBuyViewAdButton").enabled);
        play.Do("call TurnCountWarningWindow TurnWarningWindow.TurnBuyViewAdButtonOnOff true");
        Assert.Equal("ad_on", play.Get<Image>("TurnBuyViewAdButton").sprite.name);
        AdLog.Shown.Clear();
        play.Do("tap TurnBuyViewAdButton");
        Assert.Equal(new[] { "rewarded video (success window)" }, AdLog.Shown);
        play.Do("tap WarningPrevButton");

        // The ending view hides the banner while it is shown, and CloseEndingView shows it again.
        play.Get<LevelClearEndingView>("LevelClearEndingView").ShowLevelClearEndingView(0);
        Assert.False(AdLog.BannerVisible);
        play.Do("call LevelClearEndingView LevelClearEndingView.CloseEndingView");
        Assert.True(AdLog.BannerVisible);
        play.AssertNoErrors();
    }

    [Fact]
    public void SignInAtStartTheLeaderboardShowsBestScoresAndAClearReportsTheTotalStars()
    {
        // Best scores live in a static dictionary, so they are cleared before the new Play so that
        // only this test's submissions count.
        GooglePlayGames.PlayGamesPlatform.BestScores.Clear();
        using var play = new Play();
        // Exactly one registration event must have been sent during start-up, and it must be
        // marked completed.
        var registration = Assert.Single(Kochava.Tracker.SentEvents, e => e.EventTypeName == "RegistrationComplete");
        Assert.True(registration.completed);

        play.OpenStage(0, 0);
        play.Solve(0, 0);
        Assert.True(play.Data.TotalStarScoreCount > 0);
        // A stage clear reports the total star count to the leaderboard as the best score.
        Assert.Equal(play.Data.TotalStarScoreCount, GooglePlayGames.PlayGamesPlatform.BestScores["LEADERBOARD_ID_PLACEHOLDER"]);

        var console = Console.Out;
        var output = new StringWriter();
        // Console output is captured only around the taps that open the leaderboard, because the
        // leaderboard view writes its text there. The original writer is restored in finally.
        Console.SetOut(output);
        try { play.Do("tap SuccessHomeButton", "tap RankingButton"); }
        finally { Console.SetOut(console); }
        Assert.Contains("GooglePlayGames: leaderboard LEADERBOARD_ID_PLACEHOLDER best " + play.Data.TotalStarScoreCount, output.ToString());
        play.AssertNoErrors();
    }
}
