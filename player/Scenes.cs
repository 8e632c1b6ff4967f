// The scene builders, one for each scene that holds this game's scripts. A story scene holds none: it loads empty.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    // The loaded scene's button objects, by handler (see Build.buttons).
    public static Dictionary<string, GameObject[]> buttons = new Dictionary<string, GameObject[]>();

    public static void Make(string name)
    {
        Build b = new Build(name);
        if (name == "01.Intro") Intro(b);
        else if (name == "02.Menu") Menu(b);
        else if (name == "03.Loading") Loading(b);
        else if (name == "00.Prologue" || name == "13.Epilogue") Movie(b);
        else if (name.Length == 8 && name.Substring(2) == ".Game" + name[1]) Game(b);
        else UnityEngine.Application.report("story scene " + name + " (no script of this game: it loads empty)");
        b.Wire();
        buttons = b.buttons;
    }
}
