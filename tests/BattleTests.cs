using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

// Jobs 24-26, 28, 30: UFO / thief battles, quest monster and boss, enemy items, in-app purchase, saved progress.
// The game runs on seed 1, so which enemy comes and which momo it picks are fixed for a given save.
public class BattleTests
{
    // A returning player's game: "Key=value ..." saved, the tip window off, then 01.Game1.
    internal static Play Game(string save)
    {
        // The save's own keys are written after these defaults. Shoes 5 sets the 250 damage a hit
        // that the UFO test counts on.
        Play p = new Play().Save("AutoTip", 0).Save("Money", 50000).Save("Shoes", 5);
        // Each space-separated token must be Key=integer, so an empty save or a double space makes
        // int.Parse throw.
        foreach (string kv in save.Split(' ')) p.Save(kv.Split('=')[0], int.Parse(kv.Split('=')[1]));
        return p.Start("01.Game1");
    }

    // n fed adult momos (Haha first), the chapter by StoryList, the level.
    internal static string Adults(int n, int storyList, int level)
    {
        // Adults(2, 4, 2) gives "Slime1=1 Hungry1=100 Slime2=1 Hungry2=100 StoryList=4 Level=2".
        return string.Join(" ", Enumerable.Range(1, n).Select(i => "Slime" + i + "=1 Hungry" + i + "=100")) + " StoryList=" + storyList + " Level=" + level;
    }

    // Plays on until the screen shows the sign. Below the chapter's level cap a quest comes every 30-40 s; an active
    // player answers it at once (any voice command), else it stops the 50-60 s count to the enemy.
    internal static void Await(Play p, string sign, double step = 1)
    {
        // This waits at most 200 steps: 200 s of game time at the default step, 20 s at 0.1.
        for (int i = 0; i < 200; i++)
        {
            string s = p.Screen();
            if (s.Contains(sign)) return;
            // A quest is answered only at steps of 1 s or more. Fine-stepped waits leave it
            // standing.
            if (step >= 1 && s.Contains("GO_Quest")) p.Do("click GameController.OnClickVC", "click GameController.OnClickVCButton 1");
            p.Do("wait " + step.ToString(CultureInfo.InvariantCulture));
        }
        Assert.Fail(sign + " never came");
    }

    static float[] Where(Play p, string name)
    {
        // The first word of the reply is dropped, and the rest is read as x, y. The invariant
        // culture keeps the decimal point readable in any locale.
        return p.Do("where " + name).Split(' ').Skip(1).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
    }

    static string At(float x, float y) { return x.ToString(CultureInfo.InvariantCulture) + " " + y.ToString(CultureInfo.InvariantCulture); }

    // Touches the momo in its attack form, drags down (the arrow), aims by dragging sideways (7 degrees a step, left
    // aims right), releases: the momo flies at the target where it is now (and the player watches it fly).
    internal static void Fire(Play p, string momo, string target)
    {
        float[] m = Where(p, "Image_" + momo + "_Attack"), e = Where(p, target);
        // This is the angle of the target off the vertical, in 7 degree steps. An offset of 100
        // sideways and 100 along gives 45 degrees, so Round(6.43) = 6 steps.
        int steps = (int)Math.Round(Math.Atan2(e[0] - m[0], e[1] - m[1]) * 180 / Math.PI / 7);
        p.Do("press " + At(m[0], m[1]), "move " + At(m[0], m[1] - 50));
        // Each step shifts the finger 1 unit, against the aim's sign. Zero steps means no sideways
        // move at all.
        for (int i = 1; i <= Math.Abs(steps); i++) p.Do("move " + At(m[0] - Math.Sign(steps) * i, m[1] - 50));
        // The pause lets the momo reach the target before the next shot or check.
        p.Do("release", "wait 0.8");
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void UfoCapturesAMomoAndShootingItDownBringsItBack(bool shoot)
    {
        using (Play p = Game(Adults(3, 6, 2)))
        {
            Await(p, "GO_Beam1");
            Assert.Contains("Image_Haha_Attack", p.Screen());
            // UFO type 0 at level 2: 260 HP, 250 a hit with shoes 5. The beam takes Haha after 3 s.
            if (shoot) Fire(p, "Mimi", "Enemy01");
            // Both branches run past the 3 s beam: 0.8 s of the shot plus 2.5 s, or 3.3 s alone.
            // So Haha is taken either way.
            p.Do(shoot ? "wait 2.5" : "wait 3.3");
            Assert.DoesNotContain("Image_Haha", p.Screen());
            Assert.Equal(1, p.Saved("Disappeared1"));
            if (shoot) Fire(p, "Kaka", "Enemy01");
            p.Do("wait 0.5");
            Assert.Equal(shoot, p.Screen().Contains("Txt_Enemy_Exp \"XP +400\""));
            p.Do("wait 6");
            Assert.DoesNotContain("Enemy01", p.Screen());
            // The trailing newline matches Haha's own line only, not Image_Haha_Attack.
            Assert.Equal(shoot, p.Screen().Contains("Image_Haha\n"));
            Assert.Equal(shoot ? 0 : 1, p.Saved("Disappeared1"));
            Assert.Equal(shoot ? 800 : 400, p.Saved("Exp"));
        }
    }

    [Fact]
    public void ThiefStealsTenPercentAndShootingItDownReturnsIt()
    {
        using (Play p = Game(Adults(4, 8, 2)))
        {
            Await(p, "Enemy02");
            // The fine step starts the shots as soon as the theft sound plays.
            Await(p, "Sounds/Thief", 0.1);
            // Thief type 1 at level 2: 560 HP. Two hits while it steals, the third after.
            Fire(p, "Haha", "Enemy02");
            Fire(p, "Mimi", "Enemy02");
            // 50,000 less ten percent.
            Await(p, "Txt_Money \"45,000\"", 0.1);
            Assert.Equal(45000, p.Saved("Money"));
            Fire(p, "Kaka", "Enemy02");
            Assert.Contains("Txt_Enemy_Exp \"XP +600\"", p.Screen());
            p.Do("wait 3");
            // Shooting the thief down brings back the 5,000 it took.
            Assert.Contains("Txt_Money \"50,000\"", p.Screen());
            Assert.Equal(50000, p.Saved("Money"));
            Assert.DoesNotContain("Enemy02", p.Screen());
        }
    }

    [Fact]
    public void ThiefShotDownOnItsWayToTheMoneyStealsNothing()
    {
        using (Play p = Game(Adults(4, 8, 2)))
        {
            Await(p, "Enemy02");
            p.Do("wait 5");
            Fire(p, "Haha", "Enemy02");
            Fire(p, "Mimi", "Enemy02");
            // It ends its search with a 2-3 s move up to the money (y 500), above where it searched (y 300-460).
            for (int i = 0; i < 100 && Where(p, "Enemy02")[1] <= 460; i++) p.Do("wait 0.1");
            // Error output is captured to prove this shot writes none. It is restored in finally,
            // even if Fire throws.
            TextWriter console = Console.Error;
            StringWriter errors = new StringWriter();
            Console.SetError(errors);
            string shot;
            try
            {
                Fire(p, "Kaka", "Enemy02");
                // The screen is read before the 8 s wait clears the XP text.
                shot = p.Screen();
                p.Do("wait 8");
            }
            finally { Console.SetError(console); }
            Assert.Contains("Txt_Enemy_Exp \"XP +600\"", shot);
            Assert.Equal(50000, p.Saved("Money"));
            Assert.Equal("", errors.ToString());
        }
    }

    [Fact]
    public void ThiefStealsFromTheBalanceLeftAfterAPurchase()
    {
        using (Play p = Game(Adults(4, 8, 2)))
        {
            Await(p, "Enemy02");
            p.Do("click GameController.OnClickStore", "click StoreController.OnClickFood11", "click StoreController.OnClickClose", "wait 1");
            Await(p, "Txt_Money \"44,640\"");
            // Food11 costs 400 here: (50,000 - 400) x 9 / 10 = 44,640.
            Assert.Equal((50000 - 400) * 9 / 10, p.Saved("Money"));
        }
    }

    [Theory]
    [InlineData(4, 5, "", true)]
    [InlineData(3, 4, "", false)]        // chapter 12
    [InlineData(4, 5, " Chak2=20", false)] // Mimi a slime: one adult
    public void EnemyComesAfter50To60SecondsWithTwoAdultsPastChapter12(int storyList, int levelCap, string save, bool comes)
    {
        // At the chapter's level cap no quest comes between.
        using (Play p = Game("Slime2=1 Hungry1=100 Hungry2=100 StoryList=" + storyList + " Level=" + levelCap + save))
        {
            // Nothing by 49 s, and a warning by 61 s, brackets the 50-60 s window.
            p.Do("wait 49");
            Assert.DoesNotContain("GO_Warning", p.Screen());
            p.Do("wait 12");
            Assert.Equal(comes, p.Screen().Contains("GO_Warning"));
        }
    }

    [Theory]
    [InlineData(5, 0, true)]
    [InlineData(1, 0, false)]
    [InlineData(1, 200, false)] // enemy item 3 running: its attack hurts no one
    public void QuestMonsterTakes50TimesCharmATapElseHurtsAMomoAndEscapes(int charm, int item3, bool win)
    {
        // Chapter 13, two adults: the small quest monster, 620 HP at level 2.
        using (Play p = Game(Adults(2, 4, 2) + " Chak1=60 Chak2=60 Charm=" + charm + " Item3=" + item3))
        {
            Await(p, "Image_QEnemy01");
            // At 50 x charm a tap, charm 5 gives 3 x 250 = 750, which beats 620 HP. Charm 1 gives
            // only 450.
            for (int i = 0; i < 3; i++) p.Do("tap Image_QEnemy01");
            p.Do("wait 1");
            Assert.Equal(win, p.Screen().Contains("Txt_Enemy_Exp \"XP +300\""));
            p.Do("wait 5");
            Assert.DoesNotContain("Image_QEnemy01", p.Screen());
            Assert.Equal(win ? 700 : 400, p.Saved("Exp"));
            // The sum counts whichever momo was hurt.
            Assert.Equal(win || item3 > 0 ? 0 : 1, p.Saved("Disease1") + p.Saved("Disease2"));
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)] // shot down 3.7 s into the 4 s between its ghosts and their attack: nobody is hurt
    public void BossFallsAtThe56thTapWithCharm5(bool afterItsGhosts)
    {
        // Chapter 31 with the third background upgrade and five adults: the ghost boss, 14,000 HP.
        using (Play p = Game(Adults(5, 8, 11) + " BgUpgrade3=1 Charm=5"))
        {
            Await(p, "Image_QEnemy03");
            if (afterItsGhosts)
            {
                Await(p, "GO_GhostEffectLeft", 0.1);
                p.Do("wait 0.9"); // 56 taps take 2.8 s
            }
            // 55 taps x 250 = 13,750, short of 14,000. The 56th tap reaches it.
            for (int i = 0; i < 55; i++) p.Do("tap Image_QEnemy03");
            Assert.DoesNotContain("GO_ExplosionQEffect", p.Screen());
            p.Do("tap Image_QEnemy03");
            Assert.Contains("GO_ExplosionQEffect", p.Screen());
            p.Do("wait 5");
            Assert.DoesNotContain("Image_QEnemy03", p.Screen());
            Assert.Contains("Image_Haha\n", p.Screen());
        }
    }

    [Fact]
    public void WonBattleDropsAnItemWhoseEffectRunsOnATimer()
    {
        using (Play p = Game(Adults(5, 8, 2)))
        {
            Await(p, "GO_Beam1");
            Fire(p, "Haha", "Enemy01");
            Fire(p, "Mimi", "Enemy01");
            Assert.Contains("GO_EnemyItem <Img_UI/UI_66>", p.Screen());
            p.Do("wait 2");
            Assert.Contains("GO_EnemyItemIcon4", p.Screen());
            p.Do("wait 3");
            Assert.InRange(p.Saved("Item4"), 170, 179);
            // Item 4 doubles the gold: (15 + 4 x level 2) x 5 adults x 2.
            p.Do("press 500 900", "release", "wait 3");
            Assert.Contains("Txt_Money \"50,230\"", p.Screen());
        }
    }

    [Fact]
    public void ItemIconBlinksOutWhenItsTimeEnds()
    {
        // Item1=6 leaves six seconds on the timer, so the 7 s wait outlasts it.
        using (Play p = Game("Item1=6 StoryList=4"))
        {
            Assert.Contains("GO_EnemyItemIcon1", p.Screen());
            p.Do("wait 7");
            Assert.DoesNotContain("GO_EnemyItemIcon1", p.Screen());
            Assert.Equal(0, p.Saved("Item1"));
        }
    }

    [Fact]
    public void InAppShowsPricesDeclinesAndDeliversOnlyThroughTheTestsCall()
    {
        using (Play p = Game("StoryList=4"))
        {
            p.Do("click GameController.OnClickInApp");
            Assert.Contains("Txt_InAppCash1 \"$0.99\"", p.Screen());
            Assert.Contains("Txt_InAppCash2 \"$1.99\"", p.Screen());
            // Nothing has been queued for delivery yet, so this first buy is declined.
            p.Do("click InAppController.OnClickBuyProduct 0");
            Assert.Contains("Txt_Info \"Purchase failed.\\n\\nPaymentDeclined\"", p.Screen());
            Assert.Equal(0, p.Saved("NoAds"));
            p.Do("click InfoController.OnClickClose", "wait 1");
            // Queued here, the delivery lets the next buy go through.
            UnityEngine.Purchasing.StandardPurchasingModule.DeliverForTest(InAppController.sProductId1);
            Assert.Contains("ad banner hidden", p.Do("click InAppController.OnClickBuyProduct 0"));
            Assert.Contains("Txt_InAppCash1 \"Purchased\"", p.Screen());
            Assert.Equal(1, p.Saved("NoAds"));
            p.Do("quit");
            // Only the output after the quit is checked, so the banner shown in the first run does
            // not count.
            Assert.DoesNotContain("ad banner shown", p.Start("01.Game1").output.Split("quit").Last());
            p.Do("click GameController.OnClickInApp");
            Assert.Contains("Txt_InAppCash1 \"Purchased\"", p.Screen());
        }
    }

    [Fact]
    public void QuitAndStartAgainKeepsMoneyLevelItemsAndMomos()
    {
        using (Play p = Game("StoryList=4 Level=3 Exp=3400 Slime2=1 Chak2=20 Food11=2"))
        {
            p.Do("click GameController.OnClickStore", "click StoreController.OnClickFood11", "click StoreController.OnClickClose", "wait 1");
            string[] kept = { "Txt_Money \"49,600\"", "Txt_Level \"3\"", "Txt_ItemNum1 \"3\"", "Image_Haha\n", "Slime_Mimi\n" };
            foreach (string k in kept) Assert.Contains(k, p.Screen());
            p.Do("quit");
            // Start with no scene opens the menu. Play leads back into the game.
            p.Start().Do("wait 4", "click MenuController.OnClick_Play", "wait 5");
            foreach (string k in kept) Assert.Contains(k, p.Screen());
        }
    }
}
