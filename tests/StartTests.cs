/*
 * Checks the first start of a fresh data folder: seeded defaults (100 moves, 50 stars, skin 0, 8
 * swap items, level 0 with no stage cleared), the title with reward view and intro music, and the
 * story typed out with no interstitial over it. A later Start must keep changed saved values and
 * skip the intro.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartSeedsDefaultsShowsTitleStoryAndRewardAndASecondStartKeepsThem()
    {
        using var play = new Play();
        Assert.Equal(100, play.Data.TurnCount);
        Assert.Equal(50, play.Data.EarnStar);
        Assert.Equal(0, play.Data.CurrentBlockType);
        Assert.Equal(8, play.Data.SwapBlockItemCount);
        Assert.Equal(-1, play.Data.GetCompleteStage(0));
        Assert.True(play.Shown("InitialView"));
        Assert.True(play.Shown("RewardView"));
        Assert.Equal("intro_music", play.Get<SoundManager>("SoundManager").GetComponent<UnityEngine.AudioSource>().clip.name);
        // The story text is typed out over time, so after four seconds it should be complete and
        // the close button showing.
        play.Do("wait 4");
        Assert.Equal("The colour blocks have lost their order.\nSlide the rows and columns.\nMake the board match the target.\nBring the colours home!\n",
            play.Text("StoryText"));
        Assert.True(play.Shown("IntroCloseButton"));
        Assert.DoesNotContain("interstitial", AdLog.Shown);   // not over the story

        // Changing a saved value before restarting shows that a second start loads saved data
        // instead of seeding defaults again.
        play.Data.TurnCount = 77;
        play.Start();
        Assert.Equal(77, play.Data.TurnCount);
        Assert.False(play.Shown("IntroView"));
        play.AssertNoErrors();
    }
}
