/*
 * Plays a scripted ending at a bonfire. The player is locked, the music is advanced and faded, and
 * the camera pans over. The player walks up, lights the bonfire and sits down. After a spotlight
 * wipe, the player is teleported to another room. The wipe's callback calls EndCutscene, which
 * leads to OnEnd.
 */
using Celeste.Mod.Entities;
using Microsoft.Xna.Framework;
using Monocle;
using System.Collections;

namespace Celeste.Mod.Schnittke.Entities;

[CustomEvent("belbelio_schnittke_concerto_01_end")]
public class CSSchnittke01_End : CutsceneEntity {
    public Player player;
    public EventTrigger trigger;
    public Bonfire bonfire;
    public SpotlightWipe wipe;

    public CSSchnittke01_End(EventTrigger trigger, Player player, string id) : base(true, false) { // (bool endOnLeave, bool destroyAtEnd)
        this.player = player;
        this.trigger = trigger;
    }

    public override void OnBegin(Level level) {
        // Takes the scene's tracked Bonfire, whose X sets the camera target and both walk targets,
        // so one must be present.
        bonfire = Scene.Tracker.GetEntity<Bonfire>();
        Add(new Coroutine(Cutscene(level)));
    }

    private IEnumerator Cutscene(Level level) {
        player.StateMachine.State = Player.StDummy; // perms lock the player
        level.Session.Audio.Music.SetProgress(3);
        level.Session.Audio.Apply();
        yield return 0.3f;
        level.Session.Audio.Music.Param("fade", 1f);
        level.Session.Audio.Apply();

        // Pans over one second to X = bonfire.X - 168 and Y = level bottom - 180; a bonfire at X
        // 400 gives X 232.
        yield return CameraTo(new Vector2(bonfire.X - 8f - 160f, level.Bounds.Bottom - 180), 1f);
        yield return player.DummyWalkTo(bonfire.X - 12f);
        yield return 0.2f;
        player.Facing = Facings.Right;
        yield return 3.8f;
        player.Facing = Facings.Left;
        yield return 1f;
        player.Facing = Facings.Right;
        yield return 2f;
        // Auto-animation is switched off so the manually played duck and sitDown animations are
        // not replaced while the player is standing still.
        player.DummyAutoAnimate = false;
        player.Sprite.Play("duck");
        yield return 0.5f;
        bonfire.SetMode(Bonfire.Mode.Lit);
        player.Sprite.Play("idle");
        yield return 2.3f;
        player.DummyAutoAnimate = true;
        yield return player.DummyWalkTo(bonfire.X - 18f);
        player.Facing = Facings.Right;
        yield return 0.2f;
        player.DummyAutoAnimate = false;
        player.Sprite.Play("sitDown");
        level.Session.SetFlag("01_end_fadeout");
        yield return 12f;

        wipe = new SpotlightWipe(Scene, false,() => EndCutscene(level));
        // FocusPoint is static and in screen space, hence player position minus camera position.
        SpotlightWipe.FocusPoint = player.Position - level.Camera.Position;
        wipe.EndTimer = 0.2f;
        yield return wipe.Wait();
    }

    public override void OnEnd(Level level) {
        // Deferred to the end of the frame so the state change and teleport run after the current
        // update pass.
        level.OnEndOfFrame += () => {
            player.StateMachine.State = Player.StNormal;
            level.TeleportTo(player, "ab_toccata_0", Player.IntroTypes.WakeUp, new Vector2(level.Bounds.Left, level.Bounds.Top));
        };
    }
}
