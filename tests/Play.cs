using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The scripts keep their singletons in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the scene of example/ with a fixed seed and plays it as a player would.</summary>
public abstract class Play
{
    protected readonly Scene scene;

    protected Play()
    {
        Random.InitState(7);
        scene = Scene.Load();
        Engine.Step();
    }

    /// <summary>Steps the frames holding the keys and returns the names of the clips played.</summary>
    protected static List<string> Hold(int frames, params KeyCode[] keys)
    {
        var clips = new List<string>();
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(keys);
            clips.AddRange(Engine.played.Select(clip => clip.name));
        }
        return clips;
    }

    protected static List<string> Press(KeyCode key) => Hold(1, key).Concat(Hold(1)).ToList();

    protected static List<string> Type(string text) =>
        text.Where(c => c >= 'A' && c <= 'Z').SelectMany(c => Press(KeyCode.A + (c - 'A'))).ToList();

    protected static string Text => WordBattle.inst.playertext.text;
    protected static string Shown => Regex.Replace(Text, "<[^>]*>", "");
    /// <summary>The letters shown as typed, in the colour before the cursor.</summary>
    protected static string Typed => Regex.Match(Text, "^<color=(#00ff00|#ff0000)>([^<]*)</color>").Groups[2].Value;
    protected static bool TextShows => WordBattle.inst.playertext.gameObject.activeSelf;
    protected static float Energy => Player.inst.GetEnergyLevel();
    protected static Vector3 Position => Player.inst.transform.position;
    protected static Converser[] People => PersonSpawner.inst.parent.transform.GetComponentsInChildren<Converser>();

    /// <summary>Walks out through the door and stops just outside.</summary>
    protected static void GoOut() => Hold(40, KeyCode.S).AddRange(Hold(1));

    /// <summary>Waits outdoors until a person's line shows in the text box, and returns it.</summary>
    protected static string WaitForLine()
    {
        Hold(1);
        for (int i = 0; i < 5000 && !TextShows; i++) { Hold(1); }
        Assert.True(TextShows);
        return Shown;
    }

    /// <summary>Plays on outdoors until the frames have passed outside a chat, typing each line that shows.</summary>
    protected static List<string> Chat(int frames)
    {
        var lines = new List<string>();
        for (int guard = 0; frames > 0 && guard < 10000; guard++)
        {
            if (TextShows) { lines.Add(Shown); Type(Shown); continue; }
            if (GameFlow.inst.GetState() != GameState.Conversing) { frames--; }
            Hold(1);
        }
        return lines;
    }

    /// <summary>Walks back in through the door, typing each line that shows, and returns the points held on arrival.</summary>
    protected static int WalkHome()
    {
        int held = 0;
        for (int guard = 0; guard < 5000 && !Player.inst.at_home; guard++)
        {
            held = Player.inst.self_care_pts_held;
            if (TextShows) { Hold(1); Type(Shown); } else { Hold(1, KeyCode.W); }
        }
        return held;
    }

    /// <summary>Walks from the start into the laptop's trigger and types its prompt.</summary>
    protected static void GoOnline()
    {
        Hold(20, KeyCode.W);
        Type("GO ONLINE");
        Hold(1);
        Assert.Equal(GameState.Online, GameFlow.inst.GetState());
    }
}
