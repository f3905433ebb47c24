/*
 * Reads a timed alpha pulse for stylegrounds from map entity data, and attaches or detaches a
 * Parallax update hook through RegisterHooks and UnregisterHooks. The constructor turns the four
 * durations into absolute phase boundaries: windup, then hold, then fade. The fade helper
 * interpolates a value within one phase.
 */
using Celeste.Mod.Entities;
using Microsoft.Xna.Framework;
using Monocle;

namespace Celeste.Mod.Schnittke;

[CustomEntity("schnittke/StylegroundAlphaPulseController")]
[Tracked]
partial class StylegroundAlphaPulseController : Entity {
    private readonly string affectTag;
    private readonly string flag;
    private readonly bool invertFlag;
    private readonly bool useGlobalTimer;
    private readonly float pulseDelay;
    private readonly float pulseWindupDuration;
    private readonly float pulseHoldDuration;
    private readonly float fadeDuration;        
    private readonly float startAlpha;          // initial alpha
    private readonly float pulseAlpha;          // target alpha for pulse hold
    private readonly float fadeToAlpha;         // target alpha for fade
    private readonly float startPulseWindupAt;
    private readonly float startPulseHoldAt;
    private readonly float startFadeAt;
    private readonly float endFadeAt;
    private readonly bool fadeComplete;

    /// <summary>
    /// Static, so all controllers share this one timer, unlike the per-instance instanceTimer.
    /// </summary>
    private static float globalTimer = 0;
    float instanceTimer = 0;

    public StylegroundAlphaPulseController(EntityData data, Vector2 offset) : base(data.Position + offset) {
        affectTag =             data.Attr("affectTag", "");
        flag =                  data.Attr("flag", "");
        invertFlag =            data.Bool("invertFlag");
        useGlobalTimer =        data.Bool("useGlobalTimer");
        pulseDelay =            data.Float("pulseDelay");
        pulseWindupDuration =   data.Float("pulseWindupDuration");
        pulseHoldDuration =     data.Float("pulseHoldDuration");
        fadeDuration =          data.Float("fadeDuration");
        startAlpha =            data.Float("startAlpha");
        pulseAlpha =            data.Float("pulseAlpha");
        fadeToAlpha =           data.Float("fadeToAlpha");

        // Each boundary adds the previous phase's duration: delay 1, windup 0.5, hold 2 and fade 1
        // give 1, 1.5, 3.5 and 4.5.
        startPulseWindupAt = pulseDelay;
        startPulseHoldAt = startPulseWindupAt + pulseWindupDuration;
        startFadeAt = startPulseHoldAt + pulseHoldDuration;
        endFadeAt = startFadeAt + fadeDuration;
        fadeComplete = true;
    }

    internal static void RegisterHooks() { On.Celeste.Parallax.Update += on_parallaxUpdate; }
    internal static void UnregisterHooks() { On.Celeste.Parallax.Update -= on_parallaxUpdate; }

    static float fade(float x, float xmin, float xmax, float outmin, float outmax) {
        // A zero-length phase returns the end value instead of dividing by zero.
        if (xmin == xmax) return outmax;
        // Linear and unclamped: x = 1.5 over 1..2 from 0 to 1 gives 0.5, and an x outside the
        // range extrapolates.
        float r = (x - xmin) / (xmax - xmin);
        return outmin + r * (outmax - outmin);
    }
}
