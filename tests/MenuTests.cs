/*
 * Drives the game player through Play to check the menu side of the game: the intro, the Play
 * button, the loading screen, the menu extras, the story list, the prologue and epilogue movies,
 * settings, share, the review popup and ads. Each test builds a fresh Play and seeds its temporary
 * prefs file with Save before Start, because Start creates the player on that file. It then sends
 * commands with Do and reads the text from Screen or from a later run's view of the prefs through
 * Saved. Timed steps use "wait", so each assertion depends on how many seconds have passed in the
 * run.
 */
using Xunit;

// Jobs 1-8 and 29: intro, menu, loading, movies, settings, share, review, ads.
public class MenuTests
{
    [Fact]
    public void IntroPlaysMainMusicThenLoadsMenu()
    {
        // The using block disposes the Play, which deletes its temporary prefs file, so no save
        // leaks into the next test.
        using (Play p = new Play().Start())
        {
            Assert.Contains("scene 01.Intro", p.Screen());
            Assert.Contains("(playing Music/Main)", p.Screen());
            // Four seconds of intro are enough for the run to move on to the menu scene.
            p.Do("wait 4");
            Assert.Contains("scene 02.Menu", p.Screen());
        }
    }

    [Fact]
    public void PlayOnNewSaveOpensPrologueAfterOneSecond()
    {
        using (Play p = new Play().Start("02.Menu"))
        {
            // Waits of 0.8 s and then 0.4 s fall on either side of the one-second delay: after 0.8
            // s the menu is still shown, and after 1.2 s the prologue is.
            p.Do("click MenuController.OnClick_Play", "wait 0.8");
            Assert.Contains("scene 02.Menu", p.Screen());
            p.Do("wait 0.4");
            Assert.Contains("scene 00.Prologue", p.Screen());
        }
    }

    /// <summary>
    /// Each row gives the saved StoryList, the scene that Play opens, the StoryList saved
    /// afterwards and the saved Stage. For example, 5 opens 05.Ch2_1, raises StoryList to 6 and
    /// saves Stage 2, while 13 opens the epilogue and saves 14.
    /// </summary>
    [Theory]
    [InlineData(2, "03.Loading", 2, 1)]
    [InlineData(5, "05.Ch2_1", 6, 2)]
    [InlineData(7, "07.Ch3_1", 8, 3)]
    [InlineData(9, "09.Ch4_1", 10, 4)]
    [InlineData(11, "11.Ch5_1", 12, 5)]
    [InlineData(13, "13.Epilogue", 14, 1)]
    public void PlayOpensTheSavedChapter(int storyList, string scene, int storyListAfter, int stage)
    {
        using (Play p = new Play().Save("StoryList", storyList).Start("02.Menu"))
        {
            p.Do("click MenuController.OnClick_Play", "wait 1.1");
            Assert.Contains("scene " + scene, p.Screen());
            Assert.Equal(storyListAfter, p.Saved("StoryList"));
            // Saved is given a default of 1, so a Stage key that was never written reads as 1, as
            // in the row for StoryList 2.
            Assert.Equal(stage, p.Saved("Stage", 1));
        }
    }

    [Fact]
    public void LoadingFillsItsSliderThenLoadsTheSavedStage()
    {
        // AutoTip 0 keeps the tip window off, and Stage 3 makes loading end in 03.Game3.
        using (Play p = new Play().Save("AutoTip", 0).Save("Stage", 3).Start("03.Loading"))
        {
            Assert.Contains("Sli_Loading [0]", p.Screen());
            p.Do("wait 0.05");
            // The pattern needs "0." followed by digits, so it fails both for a slider still at 0
            // and for one already full at 1.
            Assert.Matches(@"Sli_Loading \[0\.\d+\]", p.Screen());
            p.Do("wait 1");
            Assert.Contains("scene 03.Game3", p.Screen());
        }
    }

    [Fact]
    public void MenuExtrasOpenStorePageStoryListAndQuit()
    {
        using (Play p = new Play().Start("02.Menu"))
        {
            // The url is read from the text the click printed, which Do returns, rather than from
            // the screen.
            Assert.Contains("open url: https://play.google.com/store/apps/dev?id=6606197575519776775", p.Do("click MenuController.OnClickAdsList"));
            p.Do("click MenuController.OnClickStoryList");
            Assert.Contains("scene 02.Menu (paused)", p.Screen());
            Assert.Contains("StoryListWindow", p.Screen());
            // With no StoryList saved, the button for the first story is reported as not on
            // screen.
            Assert.Contains("not on screen", p.Do("click StoryListController.OnClickStory 0"));
            // While the story list is open, escape closes the window and unpauses the menu instead
            // of quitting.
            Assert.DoesNotContain("quit", p.Do("key escape", "wait 1"));
            Assert.DoesNotContain("StoryListWindow", p.Screen());
            Assert.DoesNotContain("(paused)", p.Screen());
            Assert.Contains("quit", p.Do("click MenuController.OnClick_Exit"));
        }
        // In a fresh run with no window open, escape quits.
        using (Play p = new Play().Start("02.Menu"))
            Assert.Contains("quit", p.Do("wait 1", "key escape"));
    }

    [Fact]
    public void StoryListReplaysAStoryReachedBackToTheMenuAndLocksTheOthers()
    {
        using (Play p = new Play().Save("StoryList", 14).Start("02.Menu"))
        {
            p.Do("click MenuController.OnClickStoryList");
            // Even at StoryList 14, the button with index 14 is not on screen.
            Assert.Contains("not on screen", p.Do("click StoryListController.OnClickStory 14"));
            p.Do("click StoryListController.OnClickStory 0", "wait 1");
            Assert.Contains("scene 00.Prologue", p.Screen());
            // A replayed prologue ends back at the menu after its five taps, not at chapter one,
            // and StoryList stays at 14 rather than dropping to the 2 that a first playthrough
            // saves.
            p.Do("wait 6");
            for (int i = 0; i < 5; i++) p.Do("click MoiveController.OnClickScreen", "wait 1.1");
            Assert.Contains("scene 02.Menu", p.Screen());
            Assert.Equal(14, p.Saved("StoryList"));
            // Once the replay is over, Play still follows StoryList 14 and goes to loading.
            p.Do("click MenuController.OnClickStoryList", "click StoryListController.OnClickClose", "wait 1", "click MenuController.OnClick_Play", "wait 1.1");
            Assert.Contains("scene 03.Loading", p.Screen());
        }
    }

    [Fact]
    public void PrologueTypesTitleThenShowsFiveIllustrationsThenChapterOne()
    {
        using (Play p = new Play().Start("00.Prologue"))
        {
            p.Do("wait 3.5");
            // After 3.5 s the title shows four letters, and the typing sound has played four
            // times, once per letter.
            Assert.Contains("Txt_Title \"Prol\"", p.Screen());
            Assert.Contains("(sound Sounds/Typing x4)", p.Screen());
            // A tap completes the title at once, giving eight letters and eight typing sounds.
            p.Do("wait 0.5", "click MoiveController.OnClickScreen");
            Assert.Contains("Txt_Title \"Prologue\"", p.Screen());
            Assert.Contains("(sound Sounds/Typing x8)", p.Screen());
            Assert.Contains("GO_Illur1", p.Screen());
            p.Do("wait 3.5");
            Assert.DoesNotContain("Txt_Title", p.Screen());
            Assert.Contains("(playing Music/Prologue)", p.Screen());
            // Each tap followed by 1.1 s swaps illustration i-1 for illustration i, up to the
            // fifth.
            for (int i = 2; i <= 5; i++)
            {
                p.Do("click MoiveController.OnClickScreen", "wait 1.1");
                Assert.Contains("GO_Illur" + i, p.Screen());
                Assert.DoesNotContain("GO_Illur" + (i - 1), p.Screen());
            }
            // A tap on the fifth illustration loads chapter one and saves StoryList 2.
            p.Do("click MoiveController.OnClickScreen");
            Assert.Contains("scene 01.Ch1_1", p.Screen());
            Assert.Equal(2, p.Saved("StoryList"));
        }
    }

    [Fact]
    public void EpilogueEndsInLoading()
    {
        using (Play p = new Play().Save("StoryList", 14).Start("13.Epilogue"))
        {
            p.Do("wait 4.1");
            Assert.Contains("Txt_Title \"Epilogue\"", p.Screen());
            p.Do("wait 3");
            // Four taps and then a fifth take the epilogue through its illustrations to loading,
            // and StoryList stays at 14.
            for (int i = 0; i < 4; i++) p.Do("click MoiveController.OnClickScreen", "wait 1.1");
            p.Do("click MoiveController.OnClickScreen");
            Assert.Contains("scene 03.Loading", p.Screen());
            Assert.Equal(14, p.Saved("StoryList"));
        }
    }

    [Fact]
    public void SettingsPauseApplyAndKeepVolumesThenMainMenu()
    {
        using (Play p = new Play().Save("AutoTip", 0).Start("01.Game1"))
        {
            // The settings window opens after one second, and the two sliders are set to 0.3 and
            // 0.6.
            p.Do("wait 1", "click GameController.OnClickSettings", "slide S_MusicVolume 0.3", "slide S_SoundVolume 0.6");
            Assert.Contains("scene 01.Game1 (paused)", p.Screen());
            Assert.Contains("S_MusicVolume [0.3]", p.Screen());
            p.Do("click SettingController.OnClickClose", "wait 1");
            Assert.DoesNotContain("(paused)", p.Screen());
            Assert.DoesNotContain("SettingWindow", p.Screen());
            p.Do("key escape");
            Assert.Contains("SettingWindow", p.Screen());
            p.Do("click SettingController.OnClickMainMenu", "wait 1");
            // Stripping carriage returns and requiring a newline right after the scene name rules
            // out a " (paused)" suffix.
            Assert.Contains("scene 02.Menu\n", p.Screen().Replace("\r", ""));
            Assert.Contains("(playing Music/Main at volume 0.3)", p.Screen());
            // After "quit", Start runs again on the same prefs file, so the volumes heard in the
            // new run prove that they were saved.
            p.Do("quit");
            p.Start("02.Menu").Do("wait 1.5");
            Assert.Contains("(playing Music/Main at volume 0.3)", p.Screen());
            Assert.Contains("(sound Sounds/Bounce at volume 0.6)", p.Screen());
        }
    }

    [Fact]
    public void ShareSendsTheGameNameWithItsLink()
    {
        using (Play p = new Play().Save("AutoTip", 0).Start("01.Game1"))
        {
            p.Do("wait 1", "click GameController.OnClickSettings", "click SettingController.OnClickShare");
            Assert.Contains("share (Share): \"My Momo\" https://goo.gl/pudpJP", p.Do("wait 1"));
            Assert.DoesNotContain("SettingWindow", p.Screen());
        }
    }

    [Theory]
    [InlineData("OnClickReview", true)]
    [InlineData("OnClickClose", false)]
    public void ReviewPopupOpensMarketOrJustCloses(string button, bool market)
    {
        using (Play p = new Play().Start("02.Menu"))
        {
            // The review popup is already up when the menu starts.
            Assert.Contains("ReviewWindow", p.Screen());
            string said = p.Do("click ReviewController." + button, "wait 1");
            Assert.Equal(market, said.Contains("open url: market://details?id=com.syveria.mymomo"));
            Assert.DoesNotContain("ReviewWindow", p.Screen());
        }
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void BannerInGameOnlyInterstitialOnLaterGameScenesNoneWithNoAds(int noAds)
    {
        // NoAds is the only value that changes between rows, and StoryList 2 lets Play return to
        // 01.Game1.
        using (Play p = new Play().Save("AutoTip", 0).Save("StoryList", 2).Save("NoAds", noAds).Start("01.Game1"))
        {
            // output holds everything that Start printed, which is the ad text from the first
            // entry into the game.
            string first = p.output;
            string menu = p.Do("wait 1", "click GameController.OnClickSettings", "click SettingController.OnClickMainMenu", "wait 1");
            string again = p.Do("click MenuController.OnClick_Play", "wait 3");
            Assert.Contains("scene 01.Game1", p.Screen());
            // With NoAds 1, no ad line appears anywhere in the whole run, and the test stops
            // there.
            if (noAds == 1) { Assert.DoesNotMatch("ad (banner|interstitial)", p.output); return; }
            Assert.Contains("ad banner shown", first);
            Assert.DoesNotContain("interstitial", first);
            Assert.Contains("ad banner hidden", menu);
            // Coming back to the game from the menu shows an interstitial as well as the banner,
            // unlike the first entry.
            Assert.Contains("ad interstitial shown", again);
            Assert.Contains("ad banner shown", again);
        }
    }
}
