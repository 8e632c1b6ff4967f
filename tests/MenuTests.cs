using Xunit;

public class MenuTests
{
    [Fact]
    public void IntroPlaysMainMusicThenLoadsMenu()
    {
        using (Play p = new Play().Start())
        {
            Assert.Contains("scene 01.Intro", p.Screen());
            Assert.Contains("(playing Music/Main)", p.Screen());
            p.Do("wait 4");
            Assert.Contains("scene 02.Menu", p.Screen());
        }
    }
}
