/*
 * These tests check the store's purchase rules and how owned items change the energy rates, each
 * starting from a freshly seeded scene. Points are added with the points key, then items are
 * bought online by moving along the row with A and D and buying with W.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, where a job's test would not catch a fault.</summary>
public class RuleTests : Play
{
    [Fact]
    public void StoreRefusesOwnedAndTooDearItemsAndStopsAtTheEnds()
    {
        for (int i = 0; i < 3; i++) { Press(KeyCode.Alpha9); }
        GoOnline();
        // At the first item, A does not scroll, so the row stops at its left end.
        Assert.DoesNotContain("scroll", Press(KeyCode.A));
        Press(KeyCode.W);
        Assert.Equal(50, Player.inst.self_care_pts);

        // Buying an item that is already owned plays the error clip and shakes the camera without
        // spending points.
        var clips = Press(KeyCode.W);
        Assert.Contains("typing_bad", clips);
        Assert.DoesNotContain("money", clips);
        Assert.True(CameraControl.screenshake_duration > 0);
        Assert.Equal(50, Player.inst.self_care_pts);

        Press(KeyCode.D);
        // The second item costs more than the 50 points left, so it is refused and the sofa stays
        // hidden.
        Assert.Contains("typing_bad", Press(KeyCode.W));
        Assert.Equal(50, Player.inst.self_care_pts);
        Assert.False(scene.sofa.activeSelf);
        Assert.False(StoreManager.inst.sold_out_signs[1].activeSelf);

        Press(KeyCode.D);
        Press(KeyCode.D);
        // At the fourth item, a further D does not scroll, so the row stops at its right end.
        Assert.DoesNotContain("scroll", Press(KeyCode.D));
        Press(KeyCode.Alpha9);
        Press(KeyCode.Alpha9);
        Assert.Contains("money", Press(KeyCode.W));
        Assert.True(StoreManager.inst.sold_out_signs[3].activeSelf);
        // Two more presses give 250 points, and buying the fourth item spends them all.
        Assert.Equal(0, Player.inst.self_care_pts);
    }

    [Fact]
    public void RestIsFasterWithTheRugAndBedAndTheHatSlowsTheDrain()
    {
        for (int i = 0; i < 20; i++) { Press(KeyCode.Alpha9); }
        GoOnline();
        for (int i = 0; i < 4; i++) { Press(KeyCode.W); Press(KeyCode.D); }
        Assert.Equal(0, Player.inst.self_care_pts);
        Assert.False(scene.bed.activeSelf);
        Press(KeyCode.S);
        Hold(40, KeyCode.Minus);
        float energy = Energy;
        Hold(50);
        // After the four purchases, the home gain is 0.013 per 50 frames, compared with 0.01
        // without them.
        Assert.Equal(energy + 0.013f, Energy, 4);

        Hold(20, KeyCode.S);
        Hold(50, KeyCode.D);
        Assert.True(scene.bed.activeSelf);
        Hold(1);
        Type("ZZZZZ");
        Assert.Equal(GameState.Sleeping, GameFlow.inst.GetState());
        Assert.True(scene.sleeping_pose.activeInHierarchy);
        energy = Energy;
        Hold(50);
        // Sleeping gains 0.053 over 50 frames, about 0.00106 per frame.
        Assert.Equal(energy + 0.053f, Energy, 4);

        Press(KeyCode.W);
        Hold(49, KeyCode.A);
        Assert.False(scene.bed.activeSelf);
        Assert.False(scene.hat.activeSelf);
        GoOut();
        Assert.True(scene.hat.activeInHierarchy);
        energy = Energy;
        Hold(50);
        // Wearing the hat, the outdoor drain is 0.012 per 50 frames instead of 0.015.
        Assert.Equal(energy - 0.012f, Energy, 4);
    }
}
