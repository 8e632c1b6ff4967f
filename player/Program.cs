// Starts the player: dotnet run --project player [--scene NAME] [--prefs FILE] [--language English|Korean|Japanese] [--seed N]
// then typed commands, one a line (see the README).
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        string scene = "01.Intro", prefs = "mymomo.prefs", language = "English";
        int seed = Environment.TickCount;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--scene") scene = args[i + 1];
            else if (args[i] == "--prefs") prefs = args[i + 1];
            else if (args[i] == "--language") language = args[i + 1];
            else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
        }
        Player player = new Player(prefs, language, seed);
        Console.Write(player.Start(scene));
        string line;
        while (!player.Quit && (line = Console.ReadLine()) != null)
        {
            try { Console.Write(player.Do(line)); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
        }
        return 0;
    }
}
