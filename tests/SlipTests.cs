using Xunit;

// The slips mended in the game's scripts, each seen through the game scene.
public class SlipTests
{
    [Fact]
    public void BackgroundSevenAtGradeThreePaysItsBonusOncePerRound()
    {
        using (Play p = new Play().Save("StoryList", 8).Save("Background7", 3).Save("AutoTip", 0).Start("01.Game1"))
        {
            p.Do("wait 46");
            Assert.Equal(2500 + 5000, p.Saved("Money"));
        }
    }

    [Fact]
    public void ChakOfThirtyIsAnAdultOnceSoGoldIsPaidOnce()
    {
        using (Play p = new Play().Save("Chak1", 30).Save("AutoTip", 0).Start("01.Game1"))
        {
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
            Assert.Contains("Txt_Food22 \"3,300\"", screen);
            Assert.Contains("Txt_Food23 \"26,000\"", screen);
            Assert.Contains("Txt_Food32 \"3,500\"", screen);
            Assert.Contains("Txt_Food33 \"27,000\"", screen);
        }
    }
}
