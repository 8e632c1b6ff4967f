/*
 * Checks what the momos do in the game scene: reviving a lost momo, voice commands and quests,
 * status and goodbye, the album, the next chapter, travel, and growth as well as shrinking back
 * into a slime. Game starts each run as a returning player, and the pairs given to it overwrite
 * the default keys. Shows matches object names against whole lines of the screen, and Sees polls
 * the screen half a second at a time until an object appears or goes away. Timed events are
 * awaited through Sees rather than with fixed waits, and the results are read back from the prefs
 * through Saved.
 */
using System;
using Xunit;

// The momos' own jobs in the game scene: revive (18), voice commands and quests (19), status and goodbye (20),
// album (21), next chapter (22), travel (23), growth (27).
public class MomoTests
{
    // A returning player at chapter 100 (StoryList 14) with the tip window off, plus the given save.
    static Play Game(params (string key, int value)[] save)
    {
        // The default keys are written first, so a pair passed in can replace them, as StoryList 5
        // does in the roaming store test.
        Play p = new Play().Save("AutoTip", 0).Save("StoryList", 14);
        foreach (var s in save) p.Save(s.key, s.value);
        return p.Start("01.Game1");
    }

    // Whether the screen lists the object (a line of its own, maybe followed by its text), or has the text "(...)".
    static bool Shows(string screen, string name)
    {
        // Sound and music notes in parentheses, as well as scene names, can match anywhere on the
        // screen.
        if (name.StartsWith("(") || name.StartsWith("scene")) return screen.Contains(name);
        // Any other name must fill a whole trimmed line or be followed by a space, so "GO_Lock1"
        // does not match a line that starts with "GO_Lock12".
        return Array.Exists(screen.Split('\n'), l => l.Trim() == name || l.TrimStart().StartsWith(name + " "));
    }

    // Runs the game half a second at a time, up to the seconds given, until the screen shows the object (or not).
    static bool Sees(Play p, string name, int seconds, bool shown = true)
    {
        // A budget of 40 seconds allows up to 80 half-second waits, and the loop stops as soon as
        // the screen matches. With shown set to false, it waits for the object to disappear
        // instead.
        for (int i = 0; i < seconds * 2 && Shows(p.Screen(), name) != shown; i++) p.Do("wait 0.5");
        return Shows(p.Screen(), name) == shown;
    }

    [Fact]
    public void RoamingStoreRevivesALostMomoAsASlimeForATenthOfTheMoney()
    {
        using (Play p = Game(("Money", 50000), ("Slime2", 1), ("Disappeared2", 1)))
        {
            // The roaming store is given up to 40 seconds to appear.
            Assert.True(Sees(p, "GO_RStore", 40));
            p.Do("click GameController.OnClickRStore", "wait 0.5");
            string store = p.Screen();
            Assert.Contains("GO_Price2", store);
            // With 50,000 money, the price to revive Mimi is a tenth of that, 5,000, and the
            // balance afterwards is 45,000.
            Assert.Contains("Txt_Price2 \"5,000\"", store);
            // Only the lost momo has a price, so Haha's price object is absent.
            Assert.DoesNotContain("GO_Price1", store);
            p.Do("click RStoreController.OnClickSlime2", "click RStoreController.OnClickClose", "wait 1");
            string screen = p.Screen();
            Assert.Contains("Slime_Mimi", screen);
            Assert.Contains("Txt_Money \"45,000\"", screen);
            Assert.DoesNotContain("(paused)", screen);
            Assert.Equal(45000, p.Saved("Money"));
            Assert.Equal(0, p.Saved("Disappeared2"));
            // Mimi comes back as a slime, no longer lost, with Chak 20.
            Assert.Equal(20, p.Saved("Chak2"));
        }
    }

    [Fact]
    public void NoRoamingStoreUpToChapterTwentyOrWithNoMomoLost()
    {
        // A lost momo at StoryList 5 gets no store within 45 seconds.
        using (Play p = Game(("StoryList", 5), ("Slime2", 1), ("Disappeared2", 1)))
            Assert.False(Sees(p, "GO_RStore", 45));
        // The second run has nobody lost, and again no store appears.
        using (Play p = Game(("Slime2", 1)))
            Assert.False(Sees(p, "GO_RStore", 45));
    }

    [Fact]
    public void VoiceCommandMakesMomosActUntilTheirActionEnds()
    {
        // Haha is sick and does not act; Mimi does.
        using (Play p = Game(("Disease1", 1), ("Slime2", 1)))
        {
            p.Do("click GameController.OnClickVC", "wait 0.5");
            string window = p.Screen();
            // Shows is used here so that the check for GO_Lock1 cannot be satisfied by a longer
            // name.
            Assert.Contains("GO_Lock2", window);
            Assert.False(Shows(window, "GO_Lock1"));
            p.Do("click GameController.OnClickVCButton 1");
            Assert.True(Sees(p, "(sound Sounds/Hi)", 3));
            Assert.DoesNotContain("VCWindow", p.Screen());
            // The action's clip ends in MomoBaseAni.PlayIdle: the momo takes the next command.
            p.Do("wait 4", "click GameController.OnClickVC", "click GameController.OnClickVCButton 1");
            // After the first action's clip has ended, the same command makes Mimi greet again.
            Assert.True(Sees(p, "(sound Sounds/Hi)", 3));
        }
    }

    [Fact]
    public void QuestIgnoredIsIncorrectAndQuestAnsweredGivesExp()
    {
        using (Play p = Game(("Hungry1", 100)))
        {
            // Hungry1 100 allows a quest to appear within 45 seconds.
            Assert.True(Sees(p, "GO_Quest", 45));
            // A quest left unanswered ends as incorrect and adds no experience.
            Assert.True(Sees(p, "GO_Incorrect", 15));
            Assert.Equal(0, p.Saved("Exp"));
            // The old quest must leave the screen before the next one is awaited, so the second
            // Sees cannot match the first quest.
            Assert.True(Sees(p, "GO_Quest", 2, false));
            Assert.True(Sees(p, "GO_Quest", 45));
            // The next quest is answered with command 1 after 1.5 s, and it is marked correct and
            // pays experience.
            p.Do("wait 1.5", "click GameController.OnClickVC", "click GameController.OnClickVCButton 1");
            Assert.True(Sees(p, "GO_Correct", 3));
            Assert.True(Sees(p, "GO_VoiceExp", 2));
            Assert.Contains("Txt_VoiceExp \"XP +", p.Screen());
            Assert.True(p.Saved("Exp") > 0);
        }
    }

    [Fact]
    public void TappingAMomoShowsItsStatus()
    {
        // Hungry 20 shows the text "Hungry" on the status window, and Chak 45 appears as the
        // slider value.
        using (Play p = Game(("Hungry1", 20), ("Chak1", 45)))
        {
            p.Do("tap Image_Haha");
            string screen = p.Screen();
            Assert.Contains("(paused)", screen);
            Assert.Contains("Txt_Name \"HAHA\"", screen);
            Assert.Contains("GO_Img_Momo1", screen);
            Assert.Contains("Sli_Chak [45]", screen);
            Assert.Contains("Sli_Hungry [20]", screen);
            Assert.Contains("Txt_Hungry \"Hungry\"", screen);
            // Haha is not sick, so no sickness text appears.
            Assert.DoesNotContain("Txt_Sick", screen);
            Assert.Contains("GO_Bye", screen);
        }
    }

    [Fact]
    public void GoodbyeLetsTheMomoLeaveAndUnlocksItsIllustration()
    {
        using (Play p = Game(("Slime2", 1), ("Chak2", 75)))
        {
            p.Do("tap Image_Mimi", "click StatusController.OnClickBye", "wait 0.5");
            Assert.Contains("ByeWindow", p.Screen());
            // Answering no closes only the goodbye window, and the momo stays.
            p.Do("click ByeController.OnClickNo", "wait 0.5");
            Assert.DoesNotContain("ByeWindow", p.Screen());
            // Answering yes lets Mimi leave: illustration 5 is unlocked and marked new, and the
            // status window closes.
            p.Do("click StatusController.OnClickBye", "click ByeController.OnClickYes", "wait 2");
            string adult = p.Screen();
            Assert.Contains("GO_MomoIllur5", adult);
            Assert.Contains("Txt_Explation \"Red Dragon Mimi\"", adult);
            Assert.Contains("GO_New", adult);
            Assert.DoesNotContain("StatusWindow", adult);
            p.Do("click AdultController.OnClickClose", "wait 1");
            string screen = p.Screen();
            Assert.False(Shows(screen, "Image_Mimi"));
            Assert.Contains("Image_Haha", screen);
            Assert.DoesNotContain("(paused)", screen);
            // Mimi2 records the unlocked illustration, and Disappeared2 marks Mimi as gone.
            Assert.Equal(1, p.Saved("Mimi2"));
            Assert.Equal(1, p.Saved("Disappeared2"));
        }
    }

    [Fact]
    public void TheLastMomoCannotLeaveAndNoGoodbyeBeforeTheEnd()
    {
        using (Play p = Game())
        {
            // With only Haha present, goodbye shows a notice instead of the goodbye window, and
            // Haha is not marked as gone.
            p.Do("tap Image_Haha", "click StatusController.OnClickBye", "wait 0.5");
            string screen = p.Screen();
            Assert.Contains("Txt_Info \"There must be at least one Momo.\"", screen);
            Assert.DoesNotContain("ByeWindow", screen);
            Assert.Equal(0, p.Saved("Disappeared1"));
        }
        // At StoryList 13 the goodbye button is missing even though a second momo is present.
        using (Play p = Game(("StoryList", 13), ("Slime2", 1)))
        {
            p.Do("tap Image_Haha");
            Assert.DoesNotContain("GO_Bye", p.Screen());
        }
    }

    [Fact]
    public void AlbumShowsEachMomosUnlockedIllustrations()
    {
        // Only Haha's first illustration and Mimi's third are unlocked.
        using (Play p = Game(("Haha1", 1), ("Mimi3", 1)))
        {
            p.Do("click GameController.OnClickAlbum", "wait 0.5");
            string page = p.Screen();
            Assert.Contains("Txt_Haha \"HAHA\"", page);
            Assert.Contains("GO_Haha1", page);
            Assert.DoesNotContain("GO_Haha2", page);
            Assert.DoesNotContain("GO_Mimi", page);
            p.Do("click AlbumController.OnClickNext");
            page = p.Screen();
            Assert.Contains("GO_Mimi3", page);
            Assert.DoesNotContain("GO_Mimi1", page);
            Assert.DoesNotContain("GO_Haha", page);
            // Two Prev presses from Mimi's page still end on Haha's page.
            p.Do("click AlbumController.OnClickPrev", "click AlbumController.OnClickPrev");
            Assert.Contains("GO_Haha1", p.Screen());
            // Eight Next presses from the first page reach Kiki's page.
            for (int i = 0; i < 8; i++) p.Do("click AlbumController.OnClickNext");
            Assert.Contains("Txt_Kiki \"KIKI\"", p.Screen());
        }
    }

    [Fact]
    public void NextChapterListsItsConditionsThenLoadsTheStory()
    {
        // Level 2 meets the single condition listed for StoryList 2, so the next button is
        // offered.
        using (Play p = Game(("StoryList", 2), ("Level", 2), ("Exp", 400)))
        {
            Assert.Contains("GO_Next", p.Screen());
            p.Do("click GameController.OnClickNext", "wait 0.5");
            string info = p.Screen();
            Assert.Contains("Txt_Condition1 \"Please achieve level 2.\"", info);
            Assert.Contains("GO_C1", info);
            Assert.Contains("GO_BtnNext", info);
            Assert.DoesNotContain("Txt_Condition2", info);
            // a second tap while the window closes counts once
            p.Do("click InfoController.OnClickNext", "click InfoController.OnClickNext", "wait 2");
            // The story chapter loads once: StoryList goes up by exactly one, from 2 to 3, and
            // Mimi is saved as a slime.
            Assert.Contains("scene 02.Ch1_2", p.Screen());
            Assert.Equal(3, p.Saved("StoryList"));
            Assert.Equal(1, p.Saved("Slime2"));
        }
    }

    [Fact]
    public void NextChapterWithAConditionUnmetOffersOnlyClose()
    {
        // No Level is saved, so the level condition is unmet and only close is offered.
        using (Play p = Game(("StoryList", 2)))
        {
            p.Do("click GameController.OnClickNext", "wait 0.5");
            string info = p.Screen();
            Assert.Contains("All conditions must be met", info);
            Assert.DoesNotContain("GO_C1", info);
            Assert.DoesNotContain("GO_BtnNext", info);
            Assert.Contains("GO_BtnClose", info);
        }
    }

    [Fact]
    public void TravelSavesTheStageAndLoadsItThroughLoading()
    {
        using (Play p = Game())
        {
            p.Do("click GameController.OnClickTravel", "wait 0.5");
            string window = p.Screen();
            Assert.Contains("GO_Ep1Lock", window);
            Assert.Contains("GO_Ep2Lock", window);
            Assert.DoesNotContain("GO_Ep1Button", window);
            // Background 7 cannot be clicked here, and the refused click leaves StoryList at 14.
            Assert.Contains("not on screen", p.Do("click TravelController.OnClickBackground7"));
            Assert.Equal(14, p.Saved("StoryList"));
            // Picking background 3 saves Stage 3, and the game then reaches 03.Game3.
            p.Do("click TravelController.OnClickBackground3", "wait 1");
            Assert.Equal(3, p.Saved("Stage"));
            Assert.True(Sees(p, "scene 03.Game3", 5));
        }
    }

    [Fact]
    public void FinishedEpisodeOneOpensEpisodeTwoOnly()
    {
        // Ep1Complete unlocks the episode 2 button while episode 1 stays locked.
        using (Play p = Game(("Ep1Complete", 1)))
        {
            p.Do("click GameController.OnClickTravel", "wait 0.5");
            string window = p.Screen();
            Assert.Contains("GO_Ep2Button", window);
            Assert.DoesNotContain("GO_Ep2Lock", window);
            Assert.Contains("GO_Ep1Lock", window);
        }
    }

    [Fact]
    public void SlimeGrowsIntoAMomoAtChakThirty()
    {
        // Haha starts as a slime with Chak 29, one below the growth point, and Mimi starts with
        // Chak 69.
        using (Play p = Game(("Chak1", 29), ("Slime2", 1), ("Chak2", 69)))
        {
            Assert.Contains("Slime_Haha", p.Screen());
            Assert.True(Sees(p, "TransAdult_Haha", 22));
            p.Do("wait 1.5");
            string screen = p.Screen();
            Assert.Contains("Image_Haha", screen);
            Assert.False(Shows(screen, "Slime_Haha"));
            // After growing, Haha's Chak is saved as 40.
            Assert.Equal(40, p.Saved("Chak1"));
            // Below level 17 chak stops at 69; a grown momo gets hungry.
            Assert.Equal(69, p.Saved("Chak2"));
            Assert.True(p.Saved("Hungry2") < 50);
        }
    }

    [Fact]
    public void HungryMomoLosesChakAndTurnsBackIntoASlime()
    {
        // Chak 31 and Hungry 29 make Haha shrink back into a slime within 8 seconds, which leaves
        // Chak 20 and Hungry 50.
        using (Play p = Game(("Chak1", 31), ("Hungry1", 29)))
        {
            Assert.True(Sees(p, "Slime_Haha", 8));
            Assert.False(Shows(p.Screen(), "Image_Haha"));
            Assert.Equal(20, p.Saved("Chak1"));
            Assert.Equal(50, p.Saved("Hungry1"));
        }
    }
}
