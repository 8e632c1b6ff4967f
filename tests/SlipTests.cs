/*
 * Checks exact money, experience and loss counts in the game scene, where a payout or a quest
 * could count twice or on the wrong screen. Each run starts from saved keys, lets time pass or
 * presses controls, then reads the totals back through Saved. The last test builds its run through
 * BattleTests.Game and waits for objects with BattleTests.Await.
 */
using System.Linq;
using Xunit;

// The slips mended in the game's scripts, each seen through the game scene.
public class SlipTests
{
    [Fact]
    public void BackgroundSevenAtGradeThreePaysItsBonusOncePerRound()
    {
        using (Play p = new Play().Save("StoryList", 8).Save("Background7", 3).Save("AutoTip", 0).Start("01.Game1"))
        {
            // Over 46 seconds the Background7 bonus of 5000 is added once on top of 2500, not once
            // per tick.
            p.Do("wait 46");
            Assert.Equal(2500 + 5000, p.Saved("Money"));
        }
    }

    [Fact]
    public void ChakOfThirtyIsAnAdultOnceSoGoldIsPaidOnce()
    {
        using (Play p = new Play().Save("Chak1", 30).Save("AutoTip", 0).Start("01.Game1"))
        {
            // The press at 450, -600 and its release pay gold once for the adult Haha: 2500 + 15 +
            // 4.
            p.Do("wait 6", "press 450 -600", "release", "wait 1");
            Assert.Equal(2500 + 15 + 4, p.Saved("Money"));
        }
    }

    [Fact]
    public void StoreShowsTheFoodPricesItCharges()
    {
        using (Play p = new Play().Save("AutoTip", 0).Start("01.Game1"))
        {
            p.Do("click GameController.OnClickStore", "wait 1");
            string screen = p.Screen();
            // The prices shown in the store are compared with the amounts the game charges.
            Assert.Contains("Txt_Food22 \"3,300\"", screen);
            Assert.Contains("Txt_Food23 \"26,000\"", screen);
            Assert.Contains("Txt_Food32 \"3,500\"", screen);
            Assert.Contains("Txt_Food33 \"27,000\"", screen);
        }
    }

    [Fact]
    public void QuestAnsweredByHahaAloneGivesTheExpOfOneMomo()
    {
        using (Play p = new Play().Save("StoryList", 14).Save("Hungry1", 100).Save("AutoTip", 0).Start("01.Game1"))
        {
            BattleTests.Await(p, "GO_Quest");
            p.Do("wait 1.5", "click GameController.OnClickVC", "click GameController.OnClickVCButton 1", "wait 4");
            // With Haha the only momo, the quest pays the experience of one momo, 20, both on
            // screen and in the save.
            Assert.Contains("Txt_VoiceExp \"XP +20\"", p.Screen());
            Assert.Equal(20, p.Saved("Exp"));
        }
    }

    [Fact]
    public void QuestIsCancelledWhenTheOnlyMomoIsSick()
    {
        using (Play p = new Play().Save("StoryList", 14).Save("Hungry1", 100).Save("Disease1", 1).Save("Chak1", 100).Save("AutoTip", 0).Start("01.Game1"))
        {
            BattleTests.Await(p, "GO_Quest");
            // Do returns the text of "screen" after the two-second wait, so the quest must already
            // be gone by then.
            Assert.DoesNotContain("GO_Quest", p.Do("wait 2", "screen"));
        }
    }

    [Theory]
    [InlineData(1, 0)]
    [InlineData(2, 1000 + 50)]
    public void UpgradingTheJunglePaysOnlyAGoldBoxInTheRoomOnScreen(int livingRoom, int gold)
    {
        // Money 150000 goes on the jungle upgrade. The balance ends at 0 when Background1 is 1,
        // and at 1000 + 50 when Background1 is 2 and a gold box is paid.
        using (Play p = new Play().Save("StoryList", 6).Save("Background1", livingRoom).Save("Money", 150000).Save("AutoTip", 0).Start("01.Game1"))
        {
            p.Do("click GameController.OnClickBuild", "click BuildController.OnTabBackground", "click BuildController.OnClickUpgrade2", "click BuildController.OnClickClose", "wait 45");
            Assert.Equal(2, p.Saved("Background2"));
            Assert.Equal(gold, p.Saved("Money"));
        }
    }

    [Fact]
    public void RoamingStoreComesForAMomoLostAfterABattleThatTookNobody()
    {
        // Chapter 21 at its level cap, four adults that stay adults (Huhu sick): a UFO shot down, then a UFO that takes one.
        using (Play p = BattleTests.Game(BattleTests.Adults(4, 6, 8) + " Disease4=1 Chak1=100 Chak2=100 Chak3=100 Chak4=100"))
        {
            BattleTests.Await(p, "GO_Beam1");
            BattleTests.Fire(p, "Haha", "Enemy01");
            BattleTests.Fire(p, "Kaka", "Enemy01");
            p.Do("wait 8");
            BattleTests.Await(p, "GO_Beam1", 2);
            p.Do("wait 8");
            // Summing Disappeared1 to Disappeared4 proves that exactly one momo was taken over
            // both UFOs.
            Assert.Equal(1, Enumerable.Range(1, 4).Sum(i => p.Saved("Disappeared" + i)));
            // The roaming store then turns up within 31 more seconds.
            Assert.Contains("GO_RStore", p.Do("wait 31", "screen"));
        }
    }
}
