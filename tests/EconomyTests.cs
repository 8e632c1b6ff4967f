// Jobs 9-17 in the game scene: start, gold, feeding, item pages, level up, store, backgrounds, real estate, gold box.
using Xunit;

/// <summary>
/// Each test writes a save, starts 01.Game1 through Play, drives the scene with text commands
/// (wait, click, drag, press) and checks both the saved keys (Saved) and the printed screen (Screen
/// or a "screen" command). A save without Money starts at 2500, which several tests add their
/// expected gold to.
/// </summary>
public class EconomyTests
{
    // A returning player's save (tip window off unless the save says so), then 01.Game1.
    static Play Game(params (string key, int value)[] save)
    {
        Play p = new Play().Save("AutoTip", 0);
        foreach (var s in save) p.Save(s.key, s.value);
        // Start returns the same Play, so callers can open it straight in a using block and
        // dispose it when the test ends.
        return p.Start("01.Game1");
    }

    [Fact]
    public void StartShowsSavedMomosMoneyLevelItemsAndTip()
    {
        // This test builds its Play itself instead of calling Game, so AutoTip is never set to 0
        // and the tip window opens over the saved game.
        using (Play p = new Play().Save("Slime2", 1).Save("Chak2", 10).Save("Money", 12345).Save("Level", 2).Save("Exp", 900).Save("Food11", 3).Start("01.Game1"))
        {
            string s = p.Do("wait 0.5", "screen");
            Assert.Contains("(paused)", s);
            Assert.Contains("TipWindow", s);
            Assert.Contains("Image_Haha", s);
            Assert.Contains("Slime_Mimi", s);
            Assert.DoesNotContain("Image_Mimi\n", s);
            Assert.Contains("Txt_Money \"12,345\"", s);
            Assert.Contains("Txt_Level \"2\"", s);
            Assert.Contains("Sli_Exp [50]", s);
            Assert.Contains("Txt_ItemNum1 \"3\"", s);
            // Closing the tip window also has to unpause the game, which the next two asserts
            // check.
            s = p.Do("click TipController.OnClickClose", "wait 1", "screen");
            Assert.DoesNotContain("TipWindow", s);
            Assert.DoesNotContain("(paused)", s);
            // The same Play is started again after quit, so the second run reads what the first
            // one saved: the tip window stays closed.
            p.Do("quit");
            Assert.DoesNotContain("TipWindow", p.Start("01.Game1").Do("wait 0.5", "screen"));
        }
    }

    [Fact]
    public void HoldingEmptySpaceCollectsGoldFromAdultsOnly()
    {
        // Level 3 with three momos, where Chak3=10 keeps the third one from counting as an adult.
        // Two adults at (15 + 4 x 3) = 27 gold each give 54, so Money goes from 2500 to 2554.
        using (Play p = Game(("Level", 3), ("Slime2", 1), ("Slime3", 1), ("Chak3", 10)))
        {
            // The point 450, -600 is empty space. While it is held, gold objects appear and the
            // gold is paid out on release.
            Assert.Contains("Gold1_", p.Do("wait 0.5", "press 450 -600", "screen"));
            p.Do("release", "wait 1");
            Assert.Equal(2500 + (15 + 4 * 3) * 2, p.Saved("Money"));
            Assert.Contains("Txt_Money \"2,554\"", p.Screen());
            // Holding for a second pays more than three more rounds, and the total above 2500
            // stays a multiple of 54, so every payout is a full two-adult round.
            p.Do("press 450 -600", "wait 1", "release", "wait 1");
            Assert.True(p.Saved("Money") > 2554 + 54 * 3);
            Assert.Equal(0, (p.Saved("Money") - 2500) % 54);
        }
    }

    [Fact]
    public void FeedingRaisesHungerAndExpAndUsesTheFood()
    {
        // Hungry1 starts at 40, so rising above 50 shows that the food raised Haha's hunger value.
        using (Play p = Game(("Food11", 3), ("Hungry1", 40)))
        {
            // Image_Item1 is the first slot of the item bar, which holds Food11 here. One Food11
            // gives 105 exp and uses one of the three.
            string s = p.Do("wait 0.5", "drag Image_Item1 Image_Haha", "wait 0.2", "screen");
            Assert.Contains("Txt_Exp \"XP +105\"", s);
            Assert.Contains("Txt_ItemNum1 \"2\"", s);
            Assert.Equal(2, p.Saved("Food11"));
            Assert.Equal(105, p.Saved("Exp"));
            p.Do("wait 3");
            Assert.True(p.Saved("Hungry1") > 50);
        }
    }

    [Fact]
    public void FoodThatTheMomoDislikesGivesHalfExpAndASickMomoDoesNotEat()
    {
        // Haha dislikes snacks (Food31): 70 x 0.5 exp. Mimi is sick: she takes no food.
        using (Play p = Game(("Food31", 2), ("Slime2", 1), ("Disease2", 1)))
        {
            // 35 exp is the snack's 70 halved because Haha dislikes it.
            p.Do("wait 0.5", "drag Image_Item1 Image_Haha", "wait 0.2");
            Assert.Equal(35, p.Saved("Exp"));
            // Mimi is sick, so the second drag leaves the snack count at 1 and Exp at 35.
            p.Do("wait 3", "drag Image_Item1 Image_Mimi", "wait 0.2");
            Assert.Equal(1, p.Saved("Food31"));
            Assert.Equal(35, p.Saved("Exp"));
        }
    }

    [Fact]
    public void MedkitCuresOnlyASickMomo()
    {
        using (Play p = Game(("Medkit", 2), ("Slime2", 1), ("Disease2", 1), ("Level", 2), ("Exp", 400)))
        {
            // A healthy momo does not use the medkit, so the count stays at 2.
            p.Do("wait 0.5", "drag Image_Item1 Image_Haha", "wait 0.2");
            Assert.Equal(2, p.Saved("Medkit"));
            p.Do("drag Image_Item1 Image_Mimi", "wait 0.2");
            // On the sick momo the medkit clears Disease2, uses one kit and adds 100 exp.
            Assert.Equal(0, p.Saved("Disease2"));
            Assert.Equal(1, p.Saved("Medkit"));
            Assert.Equal(400 + 100, p.Saved("Exp"));
        }
    }

    [Fact]
    public void ItemBarPagesThroughThreeKindsAtATime()
    {
        using (Play p = Game(("Food11", 1), ("Food12", 2), ("Food21", 3), ("Food31", 4), ("Medkit", 5)))
        {
            // Five item kinds fill more than one page of three slots. After two Next clicks the
            // snack (count 4) and the medkit (count 5) fill slots 1 and 2, and slot 3 is not
            // shown.
            string s = p.Do("wait 0.5", "click GameController.OnClickItemNext", "click GameController.OnClickItemNext", "screen");
            Assert.Contains("Image_Item1 <Img_UI/UI_6>\n      Txt_ItemNum1 \"4\"", s);
            Assert.Contains("Image_Item2 <Img_UI/UI_9>\n      Txt_ItemNum2 \"5\"", s);
            Assert.DoesNotContain("Image_Item3", s);
            // Two Prev clicks return to the first page: Food11 in slot 1 with 1 and Food21 in slot
            // 3 with 3.
            s = p.Do("click GameController.OnClickItemPrev", "click GameController.OnClickItemPrev", "screen");
            Assert.Contains("Txt_ItemNum1 \"1\"", s);
            Assert.Contains("Txt_ItemNum3 \"3\"", s);
            // On the second page the first icon is the snack.
            p.Do("click GameController.OnClickItemNext", "drag Image_Item1 Image_Haha", "wait 0.2");
            // The snack count drops from 4 to 3, so slot 1 on that page really feeds the snack.
            Assert.Equal(3, p.Saved("Food31"));
        }
    }

    [Fact]
    public void EnoughExpLevelsUpWithEffectAndPopup()
    {
        // 1390 + 105 from one Food11 makes 1495 exp, which the asserts expect to reach level 3.
        using (Play p = Game(("Level", 2), ("Exp", 1390), ("Food11", 1)))
        {
            string s = p.Do("wait 0.5", "drag Image_Item1 Image_Haha", "wait 0.2", "screen");
            Assert.Equal(3, p.Saved("Level"));
            Assert.Contains("LevelUpEffect", s);
            s = p.Do("wait 2", "screen");
            Assert.DoesNotContain("LevelUpEffect", s);
            Assert.Contains("Txt_Level \"3\"", s);
            // The level-up popup names the new voice command and pauses the game until it is
            // closed.
            Assert.Contains("[ Level Up ]", s);
            Assert.Contains("Added a voice command : Jump", s);
            Assert.Contains("(paused)", s);
        }
    }

    [Fact]
    public void LevelStopsAtTheChaptersMaximum()
    {
        // Chapter 11 (StoryList 2) ends at level 2: food gives no more exp.
        using (Play p = Game(("StoryList", 2), ("Level", 2), ("Exp", 1390), ("Food11", 1)))
        {
            // The food is still used up (Food11 goes to 0) even though the chapter's cap blocks
            // the exp.
            p.Do("wait 0.5", "drag Image_Item1 Image_Haha", "wait 2");
            Assert.Equal(2, p.Saved("Level"));
            Assert.Equal(1390, p.Saved("Exp"));
            Assert.Equal(0, p.Saved("Food11"));
        }
    }

    [Fact]
    public void StoreSellsFoodUntilTheMoneyRunsOut()
    {
        using (Play p = Game(("Money", 1000)))
        {
            // Food11 costs 400, so two buys take 1000 down to 200 and a third is refused.
            p.Do("wait 0.5", "click GameController.OnClickStore", "click StoreController.OnClickFood11", "click StoreController.OnClickFood11");
            Assert.Equal(200, p.Saved("Money"));
            Assert.Equal(2, p.Saved("Food11"));
            Assert.Contains("Txt_Money \"200\"", p.Screen());
            string s = p.Do("click StoreController.OnClickFood11", "screen");
            Assert.Contains("You do not have enough money.", s);
            Assert.Equal(2, p.Saved("Food11"));
            s = p.Do("click InfoController.OnClickClose", "click StoreController.OnClickClose", "wait 1", "screen");
            Assert.DoesNotContain("StoreWindow", s);
            Assert.DoesNotContain("(paused)", s);
            Assert.Contains("Txt_ItemNum1 \"2\"", s);
        }
    }

    [Fact]
    public void StoreRefusesPastTheMaximumAndSellsMedkitCharmAndShoes()
    {
        using (Play p = Game(("StoryList", 8), ("Level", 5), ("Money", 50000), ("Food11", 99)))
        {
            // 99 is the count at which Food11 is refused with the maximum message.
            Assert.Contains("You have reached the maximum.", p.Do("wait 0.5", "click GameController.OnClickStore", "click StoreController.OnClickFood11", "screen"));
            Assert.Equal(99, p.Saved("Food11"));
            p.Do("click InfoController.OnClickClose", "wait 1", "click StoreController.OnTabItem");
            Assert.Contains("Txt_Medkit \"10,000\"", p.Screen());
            // Medkit, charm and shoes together cost exactly the 50000 held. The medkit is 10000,
            // and charm and shoes each go up one grade, from 1 to 2.
            string s = p.Do("click StoreController.OnClickMedkit", "click StoreController.OnClickCharm", "click StoreController.OnClickShoes", "screen");
            Assert.Equal(1, p.Saved("Medkit"));
            Assert.Equal(2, p.Saved("Charm"));
            Assert.Equal(2, p.Saved("Shoes"));
            Assert.Equal(0, p.Saved("Money"));
            Assert.Contains("Txt_Money \"0\"", s);
            Assert.Contains("Txt_CharmGrade \"2\"", s);
            Assert.Contains("Txt_ShoesGrade \"2\"", s);
            Assert.Contains("GO_UpgradeEffect2", s);
            // The upgrade effect is gone two seconds later.
            Assert.DoesNotContain("GO_UpgradeEffect", p.Do("wait 2", "screen"));
        }
        // Charm 5 is refused as the highest level, and the money is left unchanged.
        using (Play p = Game(("StoryList", 4), ("Charm", 5), ("Money", 900000)))
        {
            Assert.Contains("You have reached the highest level.", p.Do("wait 0.5", "click GameController.OnClickStore", "click StoreController.OnTabItem", "click StoreController.OnClickCharm", "screen"));
            Assert.Equal(900000, p.Saved("Money"));
        }
    }

    [Fact]
    public void BackgroundUpgradeChangesItAndStartsTheGoldBox()
    {
        // At StoryList 4 the first background can be upgraded. The step from grade 1 to 2 costs
        // 30000 (50000 down to 20000) and starts the gold box.
        using (Play p = Game(("StoryList", 4), ("Money", 50000)))
        {
            string s = p.Do("wait 0.5", "screen");
            Assert.Contains("<Img_Background/Theme1/BG_11>", s);
            Assert.DoesNotContain("GO_MomoBox", s);
            s = p.Do("click GameController.OnClickBuild", "click BuildController.OnClickUpgrade1", "screen");
            Assert.Equal(2, p.Saved("Background1"));
            Assert.Equal(20000, p.Saved("Money"));
            Assert.Contains("<Img_Background/Theme1/BG_12>", s);
            Assert.Contains("GO_MomoBox", s);
            Assert.Contains("Txt_Grade1 \"2\"", s);
            Assert.Contains("Txt_Price \"60,000\"", s);
            // The next grade costs 60000, more than the 20000 left, so it is refused and
            // Background1 stays at 2.
            s = p.Do("click BuildController.OnClickUpgrade1", "screen");
            Assert.Contains("You do not have enough money.", s);
            Assert.Equal(2, p.Saved("Background1"));
        }
    }

    [Fact]
    public void BackgroundsStayLockedInTheFirstChapters()
    {
        // StoryList 3 still shows the lock and no upgrade button, while StoryList 4 in the test
        // above can upgrade.
        using (Play p = Game(("StoryList", 3), ("Money", 100000)))
        {
            string s = p.Do("wait 0.5", "click GameController.OnClickBuild", "screen");
            Assert.Contains("GO_BackgroundLock1", s);
            Assert.DoesNotContain("GO_Upgrade1", s);
        }
    }

    [Fact]
    public void BuildingBoughtEarnsIncome()
    {
        using (Play p = Game(("StoryList", 8), ("Level", 5), ("Money", 150000)))
        {
            // The first building, Cottage, costs 100000. Property 3 stays locked at this chapter
            // and level.
            string s = p.Do("wait 0.5", "click GameController.OnClickBuild", "click BuildController.OnTabProperty", "click BuildController.OnClickBuilding1", "screen");
            Assert.Contains("Txt_Name \"Cottage\"", s);
            Assert.Contains("Txt_Price \"100,000\"", s);
            Assert.Contains("GO_PropertyLock3", s);
            s = p.Do("click BuyController.OnClickBuy", "wait 0.5", "screen");
            Assert.Equal(1, p.Saved("Property1"));
            Assert.Equal(50000, p.Saved("Money"));
            Assert.DoesNotContain("BuyWindow", s);
            Assert.DoesNotContain("GO_PropertyOff1", s);
            // the income shows outside a quest: the player answers the quest that comes first
            p.Do("click BuildController.OnClickClose");
            // The shared Await answers any quest that comes up, so the loop waits until the income
            // text shows, and 1000 is added to Money.
            BattleTests.Await(p, "Txt_BuildingMoney \"+ 1,000G\"");
            Assert.Equal(51000, p.Saved("Money"));
        }
    }

    [Fact]
    public void BuildingNotSoldWithoutMoneyNorTwice()
    {
        // 99999 is one short of the cottage's 100000. Property2 is saved as already owned.
        using (Play p = Game(("StoryList", 8), ("Money", 99999), ("Property2", 1)))
        {
            string s = p.Do("wait 0.5", "click GameController.OnClickBuild", "click BuildController.OnTabProperty", "click BuildController.OnClickBuilding1", "click BuyController.OnClickBuy", "screen");
            Assert.Contains("You do not have enough money.", s);
            Assert.Equal(0, p.Saved("Property1"));
            s = p.Do("click InfoController.OnClickClose", "wait 1", "click BuyController.OnClickClose", "wait 1", "click BuildController.OnClickBuilding2", "screen");
            Assert.Contains("Txt_Price \"Owned\"", s);
            // Buying an owned building changes nothing, so Money stays at 99999.
            p.Do("click BuyController.OnClickBuy", "wait 1");
            Assert.Equal(99999, p.Saved("Money"));
        }
    }

    /// <summary>
    /// With Level 3 in the save, grade 2 pays 1000 + 50 x 3 = 1150 and grade 3 pays 2000 + 100 x 3
    /// = 2300, each on top of the starting 2500.
    /// </summary>
    [Theory]
    [InlineData(2, "GO_Goldbar1", 1000 + 50 * 3)]
    [InlineData(3, "GO_Goldbar2", 2000 + 100 * 3)]
    public void GoldBoxGivesGoldByGrade(int grade, string bar, int gold)
    {
        using (Play p = Game(("Level", 3), ("Exp", 1400), ("Background1", grade)))
        {
            bool seen = false;
            // Polls in half-second steps for up to 90 tries (45 s) until the grade's gold bar
            // shows, and stops at the first screen that has it.
            for (int i = 0; i < 90 && !seen; i++) seen = p.Do("wait 0.5", "screen").Contains(bar);
            Assert.True(seen);
            // Four more seconds let the shown gold reach Money before it is checked.
            p.Do("wait 4");
            Assert.Equal(2500 + gold, p.Saved("Money"));
        }
    }
}
