/*
 * Each test plays the seeded scene frame by frame through the Play helpers, driving it only with
 * held or pressed keys, then asserts on game state, HUD text and sprites, energy, positions and
 * the names of the clips played. Energy expectations are per-frame rates times frame counts:
 * outdoors drains 0.0003 per frame, home regains 0.0002, and each Press steps two frames. The
 * tests share singleton statics, so each one relies on the constructor's fresh load rather than on
 * any earlier test.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>One test a job of ../shared/jobs.md, played through the scene.</summary>
public class JobTests : Play
{
    [Fact]
    public void J1_StartFadesInAtHome()
    {
        Assert.Equal(GameState.Idle, GameFlow.inst.GetState());
        Assert.True(Player.inst.at_home);
        Assert.True(scene.house.activeSelf);
        Assert.False(scene.outside.activeSelf);
        // The constructor has already stepped one frame, so the fade has only just begun; 90 more
        // frames leave it above 0, and 11 after that clear it.
        Assert.InRange(BlackOut.GetAmount(), 0.98f, 0.995f);
        Hold(90);
        Assert.True(BlackOut.GetAmount() > 0);
        Hold(11);
        Assert.Equal(0, BlackOut.GetAmount());
        Assert.True(scene.music.inside_music.volume > 0.8f);
        Assert.Equal(0, scene.music.outside_music.volume);
        Assert.Equal("0", scene.saved.text);
        Assert.Equal("0", scene.held.text);
        Assert.Equal(200, scene.energy_bar.bar_mid.sizeDelta.y);
        Assert.Equal("green_mid", scene.energy_bar.bar_mid_img.sprite.name);
        Assert.Equal("happy", scene.energy_bar.mood_img.sprite.name);
    }

    [Fact]
    public void J2_WalkAndClimbTheStairs()
    {
        var legs = Player.inst.GetComponent<MovementAnimator>().legl;
        // Twenty-five held frames are expected to move the player only 24 steps of 0.12, so one of
        // the held frames does not move them.
        var clips = Hold(25, KeyCode.A);
        Assert.Equal(24 * 0.12f, Position.x, 3);
        Assert.NotEqual(0, legs.localRotation.x);
        Assert.Contains("footstep", clips);
        Hold(5, KeyCode.W);
        Assert.Equal(-4 * 0.12f, Position.z, 3);
        // Vectors are compared as strings, so differences smaller than the printed precision pass.
        Assert.Equal(new Vector3(0, 10, 10).ToString(), scene.camera.position.ToString());

        Hold(70, KeyCode.D);
        Assert.True(Player.inst.IsUpstairs());
        Hold(100);
        // After 100 idle frames upstairs, the camera is expected to have settled at its upstairs
        // position.
        Assert.Equal(new Vector3(-4, 12, 10).ToString(), scene.camera.position.ToString());
        Hold(40, KeyCode.A);
        Assert.False(Player.inst.IsUpstairs());
    }

    [Fact]
    public void J3_GoOutAndComeHome()
    {
        GoOut();
        Assert.False(Player.inst.at_home);
        Assert.False(scene.house.activeSelf);
        Assert.True(scene.outside.activeSelf);
        Assert.Equal(20, People.Length);
        float energy = Energy;
        Hold(50);
        // 50 frames at 0.0003 per frame gives 0.015, checked to four decimal places.
        Assert.Equal(energy - 0.015f, Energy, 4);
        Assert.True(scene.music.outside_music.volume > scene.music.inside_music.volume);
        Assert.InRange(scene.camera.position.z - Position.z, 9.5f, 10.5f);
        Assert.False(Player.inst.home_pointer.activeSelf);
        Hold(150, KeyCode.S);
        // Walking 150 frames south takes the player more than 20 units from the origin, which is
        // what brings up the home pointer.
        Assert.True(Position.magnitude > 20);
        Assert.True(Player.inst.home_pointer.activeSelf);

        int held = WalkHome();
        Assert.True(held > 0);
        // The held points count on arrival is read before this frame, which banks them into
        // self_care_pts and clears the people.
        Hold(1);
        Assert.Equal(0, People.Length);
        Assert.True(scene.house.activeSelf);
        Assert.Equal(held, Player.inst.self_care_pts);
        Assert.Equal(0, Player.inst.self_care_pts_held);
        energy = Energy;
        Hold(50);
        // 50 frames at 0.0002 per frame gives the 0.01 gain at home.
        Assert.Equal(energy + 0.01f, Energy, 4);
    }

    [Fact]
    public void J4_ChatWithAPerson()
    {
        GoOut();
        var clips = Hold(1);
        // Steps up to 5000 frames, keeping each frame's clips so that the "talk" clip from the
        // frame the chat starts is not lost.
        for (int i = 0; i < 5000 && GameFlow.inst.GetState() != GameState.Conversing; i++) { clips = Hold(1); }
        Assert.Contains("talk", clips);
        Assert.Equal(20, People.Length);
        // The nearest person is taken to be the one who started the chat.
        var person = People.OrderBy(p => (p.transform.position - Position).magnitude).First();
        Hold(1);
        Assert.True(person.emoter.image.gameObject.activeSelf);
        string line = WaitForLine();
        Assert.Contains(line, ThingsToSay.lines);
        Assert.DoesNotContain("#ffaa00", Text);

        Type(line.Substring(0, 1));
        float energy = Energy;
        clips = Press(KeyCode.Q); // no line has a Q
        Assert.Contains("typing_bad", clips);
        Assert.Contains("<color=#ff0000>", Text);
        Assert.Equal("red_mid", scene.energy_bar.bar_mid_img.sprite.name);
        Assert.True(scene.energy_bar.transform.localScale.x > 1);
        Assert.True(CameraControl.screenshake_duration > 0);
        // A wrong letter costs 0.005 at once, and Press steps two outdoor frames at 0.0003 each,
        // so the total is 0.0056.
        Assert.Equal(energy - 0.005f - 2 * 0.0003f, Energy, 4);
        Assert.Equal(0, Player.inst.self_care_pts_held);

        clips = Type(line.Substring(1));
        Assert.Contains("convo_done", clips);
        Assert.Equal(GameState.Idle, GameFlow.inst.GetState());
        Assert.Equal(50, Player.inst.self_care_pts_held);
        // The HUD count takes some frames to catch up; by 15 it shows the full 50.
        Hold(15);
        Assert.Equal("50", scene.held.text);
        var lines = Chat(30);
        // Thirty frames after the chat, the person has risen but still exists; Unity's bool
        // conversion on the object turns false once it has been destroyed.
        Assert.True(person.transform.position.y > 1);
        Assert.True(person);
        lines.AddRange(Chat(25));
        Assert.False(person);
        string next = lines.FirstOrDefault() ?? WaitForLine();
        // The next line is the following entry in ThingsToSay.lines, wrapping with the modulo, so
        // a line at the last index is followed by index 0.
        Assert.Equal(ThingsToSay.lines[(ThingsToSay.lines.IndexOf(line) + 1) % ThingsToSay.lines.Count], next);
    }

    [Fact]
    public void J5_TypingWhenTired()
    {
        // Forty frames of the drain key make the player tired enough for lines to show a doubled
        // letter in orange.
        Hold(40, KeyCode.Minus);
        GoOut();
        string line = WaitForLine();
        var doubled = Regex.Match(Text, "<color=#ffaa00>([A-Z])</color>");
        Assert.True(doubled.Success);
        // Maps the match into plain-text positions by stripping the tags before it; for
        // "<color=#00ff00></color>AB<color=#ffaa00>C</color>", at is 2.
        int at = Regex.Replace(Text.Substring(0, doubled.Index), "<[^>]*>", "").Length;
        Type(line.Substring(0, at));
        Assert.Equal(line.Substring(0, at), Typed);
        Assert.True(WordBattle.inst.kb_timestwo.activeInHierarchy);
        // KeyCode.A to KeyCode.Z are consecutive values, so the letter's offset from 'A' picks its
        // key.
        var key = KeyCode.A + (line[at] - 'A');
        // The first press of a doubled letter adds nothing; only the second advances the typed
        // text.
        Press(key);
        Assert.Equal(line.Substring(0, at), Typed);
        Press(key);
        Assert.StartsWith(line.Substring(0, at + 1), Typed);

        Hold(40, KeyCode.Minus);
        var clips = Hold(1);
        for (int i = 0; i < 500 && !clips.Contains("shuffle"); i++) { clips = Hold(1); }
        Assert.Contains("shuffle", clips);
        Assert.NotEqual(line, Shown);
        // Sorted letter sequences are compared, so the shuffled line must hold the same letters in
        // another order.
        Assert.Equal(line.OrderBy(c => c), Shown.OrderBy(c => c));
        // After the shuffle, the next position to type must still hold a letter.
        Assert.InRange(Shown[Typed.Length], 'A', 'Z');
    }

    [Fact]
    public void J6_RunOutOfEnergy()
    {
        GoOut();
        Type(WaitForLine());
        Assert.Equal(50, Player.inst.self_care_pts_held);
        WaitForLine();
        Hold(80, KeyCode.Minus);
        // With energy drained, the screen darkens and the music's lowpass cutoff drops.
        Assert.True(BlackOut.GetAmount() > 0.3f);
        Assert.True(scene.music.lowpass.cutoffFrequency < 5000);
        for (int i = 0; i < 100 && !Player.inst.at_home; i++) { Hold(1, KeyCode.Minus); }
        // Running out of energy puts the player back home at the origin and clears the held
        // points.
        Assert.Equal(Vector3.zero.ToString(), Position.ToString());
        Assert.Equal(0, Player.inst.self_care_pts_held);
        Assert.Equal(0, Player.inst.self_care_pts);
        Assert.Equal(1, BlackOut.GetAmount());
        float volume = scene.music.outside_music.volume;
        // While the blackout is full, held movement keys do nothing, and the outside music keeps
        // fading.
        Hold(25, KeyCode.W);
        Assert.Equal(Vector3.zero.ToString(), Position.ToString());
        Assert.True(scene.music.outside_music.volume < volume);
        Assert.Equal(1, BlackOut.GetAmount());
        Assert.Equal(GameState.Idle, GameFlow.inst.GetState());
        Assert.False(TextShows);
        Hold(40);
        Assert.True(BlackOut.GetAmount() < 1);
        Assert.Equal("0", scene.held.text);
    }

    [Fact]
    public void J7_UseFurniture()
    {
        Hold(30, KeyCode.Minus);
        // Five presses of the points key give enough points for the sofa bought below.
        for (int i = 0; i < 5; i++) { Press(KeyCode.Alpha9); }
        GoOnline();
        Press(KeyCode.D);
        // From the store's first item, D then W buys the next item, which shows the sofa in the
        // house.
        Press(KeyCode.W);
        Assert.True(scene.sofa.activeSelf);
        Press(KeyCode.S);
        Hold(20, KeyCode.S);
        Hold(25, KeyCode.A);
        Assert.Equal("PUT YOUR FEET UP", Shown);
        Hold(10, KeyCode.D);
        Assert.False(TextShows);
        Hold(10, KeyCode.A);
        Hold(1);
        float energy = Energy;
        Assert.DoesNotContain("typing_bad", Press(KeyCode.Q));
        // At home a wrong key on a furniture prompt costs nothing; the 0.0004 is just two frames
        // of home gain.
        Assert.Equal(energy + 0.0004f, Energy, 4);
        Type("PUT YOUR FEET UP");
        Assert.Equal(GameState.Sitting, GameFlow.inst.GetState());
        Assert.True(scene.sitting_pose.activeInHierarchy);
        Assert.False(scene.model.activeSelf);
        energy = Energy;
        Hold(50);
        // Sitting gains 0.02 over 50 frames, 0.0004 per frame, double the standing rate.
        Assert.Equal(energy + 0.02f, Energy, 4);
        Press(KeyCode.W);
        Assert.Equal(GameState.Idle, GameFlow.inst.GetState());
        Assert.False(scene.sitting_pose.activeSelf);
        Assert.True(scene.model.activeSelf);
    }

    [Fact]
    public void J8_ShopOnline()
    {
        for (int i = 0; i < 3; i++) { Press(KeyCode.Alpha9); }
        GoOnline();
        Hold(50);
        Assert.InRange(StoreManager.inst.transform.localPosition.y, -5, 5);
        // While online, the store is expected to slide to about y=0 and the energy bar to x of
        // about -500 within 50 frames.
        Assert.InRange(scene.energy_bar.transform.localPosition.x, -505, -495);
        Assert.Contains("scroll", Press(KeyCode.D));
        Hold(50);
        Assert.InRange(StoreManager.inst.row.transform.localPosition.x, -605, -595);
        Press(KeyCode.A);
        Assert.Contains("money", Press(KeyCode.W));
        Assert.Equal(50, Player.inst.self_care_pts);
        Assert.True(StoreManager.inst.sold_out_signs[0].activeSelf);
        // After a purchase, the saved count animates down towards 50, so it is caught between the
        // old and new totals.
        Assert.InRange(int.Parse(scene.saved.text), 51, 299);
        Hold(50);
        Assert.Equal("50", scene.saved.text);
        Press(KeyCode.S);
        Assert.Equal(GameState.Idle, GameFlow.inst.GetState());
        Hold(60);
        Assert.InRange(StoreManager.inst.transform.localPosition.y, -605, -595);
    }

    [Fact]
    public void J9_HudFollowsEnergyAndPoints()
    {
        Hold(40, KeyCode.Minus);
        Assert.Equal("yellow_mid", scene.energy_bar.bar_mid_img.sprite.name);
        Assert.Equal("neutral", scene.energy_bar.mood_img.sprite.name);
        // The middle bar's height is 200 times the energy level.
        Assert.Equal(200 * Energy, scene.energy_bar.bar_mid.sizeDelta.y, 3);
        Hold(40, KeyCode.Minus);
        Assert.Equal("red_mid", scene.energy_bar.bar_mid_img.sprite.name);
        Assert.Equal("sad", scene.energy_bar.mood_img.sprite.name);
        Assert.Equal(200 * Energy, scene.energy_bar.bar_mid.sizeDelta.y, 3);
        Press(KeyCode.Alpha9);
        // One press of the points key raises the total to 100, but the shown count climbs there
        // over about 30 frames.
        Assert.InRange(int.Parse(scene.saved.text), 1, 99);
        Hold(30);
        Assert.Equal("100", scene.saved.text);
    }

    [Fact]
    public void J10_DebugKeys()
    {
        // Holding the key for 5 frames still gives only 100, so a held key counts once.
        Hold(5, KeyCode.Alpha9);
        Assert.Equal(100, Player.inst.self_care_pts);
        float energy = Energy;
        Press(KeyCode.Alpha8);
        Assert.Equal(energy - 0.1f, Energy, 3);
        energy = Energy;
        Hold(20, KeyCode.Minus);
        // Twenty drain frames at 0.01 each, offset by 20 home frames at 0.0002, give -0.2 + 0.004.
        Assert.Equal(energy - 0.2f + 0.004f, Energy, 4);
        Hold(20, KeyCode.Equals);
        // Twenty frames of the equals key, each adding 0.01 plus the 0.0002 home gain, move energy
        // from -0.196 to +0.008 against the saved value.
        Assert.Equal(energy + 0.008f, Energy, 4);
    }
}
