/*
 * Drives a styleground's alpha from a timer that runs only while the controller's flag condition
 * holds. Each frame, Update advances or resets the timer, and the Parallax.Update hook maps it
 * through alpha() onto every backdrop carrying the controller's tag.
 */
using Monocle;

namespace Celeste.Mod.Schnittke;

partial class StylegroundAlphaPulseController {
    ref float timer => ref useGlobalTimer ? ref globalTimer : ref instanceTimer;

    public override void Update() {
        base.Update();
        // An empty flag means always on; otherwise the flag's state must differ from invertFlag.
        bool on = flag == "" || ((Level)Scene).Session.GetFlag(flag) != invertFlag;
        timer = on ? timer + Engine.DeltaTime : 0;
    }

    float alpha() {
        float t = timer;
        if (t < startPulseWindupAt) return startAlpha;
        if (t < startPulseHoldAt) return fade(t, startPulseWindupAt, startPulseHoldAt, startAlpha, pulseAlpha);
        if (t < startFadeAt) return pulseAlpha;
        if (t < endFadeAt) return fade(t, startFadeAt, endFadeAt, pulseAlpha, fadeToAlpha);
        return fadeToAlpha;
    }

    static void on_parallaxUpdate(On.Celeste.Parallax.orig_Update orig, Parallax self, Scene scene) {
        orig(self, scene);
        foreach (StylegroundAlphaPulseController controller in scene.Tracker.GetEntities<StylegroundAlphaPulseController>())
            if (self.Tags.Contains(controller.affectTag)) self.Alpha = controller.alpha();
    }
}
