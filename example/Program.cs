/*
 * Runs the game without a screen. Each input line becomes a set of held keys and a frame count,
 * the engine is stepped that many frames, and one summary line is printed from the scene's handles
 * and the game's singletons. Invariant culture keeps decimal points as dots in that line. A line
 * with any word that is not a key name is reported on standard error and nothing is stepped, so
 * time does not advance for it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Loads the scene, then reads standard input one line a step: the names of the keys held (an empty
// line holds none), optionally ending in xN to hold them for N frames. After each line it prints
// what the screen shows and the speakers play.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
var scene = Scene.Load();
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
    int frames = 1;
    // For "W x30" frames becomes 30 and only W stays. "x0" and "x-2" also parse, so no frame runs
    // but the line still prints. A lone "x" fails to parse and stays as a word.
    if (words.Count > 0 && words[^1].StartsWith('x') && int.TryParse(words[^1][1..], out int count))
    {
        frames = count;
        words.RemoveAt(words.Count - 1);
    }
    var keys = new List<KeyCode>();
    foreach (var word in words)
    {
        // The letter check stops Enum.TryParse from taking a number such as "3" as a key value.
        if (char.IsLetter(word[0]) && Enum.TryParse(word, out KeyCode key)) { keys.Add(key); }
    }
    if (keys.Count < words.Count)
    {
        Console.Error.WriteLine($"not a key name: {line}");
        continue;
    }
    var clips = new List<string>();
    for (int i = 0; i < frames; i++)
    {
        // The same keys are held in every frame, so GetKeyDown is true only in the first frame of
        // a line. It is not true at all for a key also held on the line before.
        Engine.Step(keys.ToArray());
        clips.AddRange(Engine.played.Select(clip => clip.name));
    }
    Console.WriteLine(Describe(scene, clips));
}

static string Describe(Scene scene, List<string> clips)
{
    var player = Player.inst;
    var bar = scene.energy_bar;
    var text = WordBattle.inst.playertext;
    var people = PersonSpawner.inst.parent.transform.GetComponentsInChildren<Converser>();
    var toggled = new List<GameObject> { scene.house, scene.outside, scene.sofa, scene.bed, scene.rug, scene.hat,
        scene.sitting_pose, scene.sleeping_pose, scene.model, player.home_pointer };
    toggled.AddRange(StoreManager.inst.sold_out_signs);
    var shows = toggled.Where(o => o.activeInHierarchy).Select(o => o.name).ToList();
    if (people.Any(p => p.emoter.image.gameObject.activeInHierarchy && p.emoter.image.transform.localScale.magnitude > 0))
    {
        shows.Add("Bubble");
    }
    var music = scene.music;
    return $"t={Time.time:0.00} {GameFlow.inst.GetState()} {(player.at_home ? "home" : "outside")}{(player.IsUpstairs() ? " upstairs" : "")}"
        + $" pos={player.transform.position} camera={scene.camera.position}"
        + $" energy={player.GetEnergyLevel():0.000} bar={bar.bar_mid_img.sprite.name} height={bar.bar_mid.sizeDelta.y:0}"
        + $" bar_x={bar.transform.localPosition.x:0} bar_scale={bar.transform.localScale.x:0.00} face={bar.mood_img.sprite.name}"
        + $" saved={scene.saved.text} held={scene.held.text}"
        + (text.gameObject.activeInHierarchy ? $" text=\"{text.text}\"" : "")
        + (WordBattle.inst.kb_timestwo.activeInHierarchy ? " x2" : "")
        + $" people={people.Length} shows=[{string.Join(" ", shows)}] blackout={BlackOut.GetAmount():0.00}"
        + $" music={music.inside_music.volume:0.00}/{music.outside_music.volume:0.00} lowpass={music.lowpass.cutoffFrequency:0}"
        + $" store_y={StoreManager.inst.transform.localPosition.y:0} row_x={StoreManager.inst.row.transform.localPosition.x:0}"
        + $" sfx=[{string.Join(" ", clips)}]";
}
