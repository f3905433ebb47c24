/*
 * Exercises the module's pulse controller and concerto events on a fresh Level holding one Player
 * per test. Each test plays 60 frames to the second and checks styleground alpha, player state,
 * flags, the bonfire and the next room.
 */
using Celeste;
using Celeste.Mod.Schnittke;
using Xunit;

public class SchnittkeTests {
    readonly SchnittkeModule module = new();
    readonly Level level = new();
    readonly Player player = new(default);

    public SchnittkeTests() => level.Add(player);

    void Play(float seconds) { for (int i = 0; i < seconds * 60; i++) level.Update(); }

    EventTrigger Enter(string part) {
        var trigger = new EventTrigger("belbelio_schnittke_concerto_01_" + part);
        level.Add(trigger);
        trigger.OnEnter(player);
        return trigger;
    }

    [Fact]
    public void PulseFollowsItsFlagUntilUnload() {
        Parallax sky = new() { Tags = { "sky" } }, untagged = new();
        level.Backdrops.AddRange([sky, untagged]);
        level.LoadEntity(new EntityData { Name = "schnittke/StylegroundAlphaPulseController", Values = { ["affectTag"] = "sky", ["flag"] = "pulse",
            ["pulseDelay"] = 1, ["pulseWindupDuration"] = 1, ["pulseHoldDuration"] = 1, ["pulseAlpha"] = 1, ["fadeToAlpha"] = 0.25 } });
        module.Load();
        // The flag is unset, so the timer stays at 0 and the sky keeps its start alpha.
        Play(2);
        Assert.Equal(0f, sky.Alpha);
        level.Session.SetFlag("pulse");
        // A timer of 1.5 s lies halfway through the windup from 1 s to 2 s, hence 0.5 between 0
        // and pulseAlpha 1.
        Play(1.5f);
        Assert.Equal(0.5f, sky.Alpha, 3);
        Play(1);
        Assert.Equal(1f, sky.Alpha);
        Play(2);
        // At 4.5 s the fade has ended at fadeToAlpha, and the untagged backdrop keeps its initial
        // 1.
        Assert.Equal((0.25f, 1f), (sky.Alpha, untagged.Alpha));
        module.Unload();
        level.Session.SetFlag("pulse", false);
        // After Unload, alpha is expected to stay at 0.25 even though clearing the flag resets the
        // timer.
        Play(1);
        Assert.Equal(0.25f, sky.Alpha);
    }

    [Fact]
    public void StartHoldsPlayerWhileFlagIsSet() {
        level.Session.SetFlag("01_intro_disablemovement");
        var trigger = Enter("start");
        Play(1);
        Assert.Equal(Player.StDummy, player.StateMachine.State);
        level.Session.SetFlag("01_intro_disablemovement", false);
        Play(1);
        Assert.Equal((Player.StNormal, null), (player.StateMachine.State, trigger.Scene));
    }

    [Fact]
    public void EndLightsBonfireAndSendsPlayerOn() {
        var bonfire = new Bonfire(new(100, 0));
        level.Add(bonfire);
        Enter("end");
        // Thirty seconds is long enough for the end cutscene to finish before the results are
        // checked.
        Play(30);
        Assert.Equal((Bonfire.Mode.Lit, true, Player.StNormal, "ab_toccata_0"),
            (bonfire.CurrentMode, level.Session.GetFlag("01_end_fadeout"), player.StateMachine.State, level.Session.Level));
    }
}
