/*
 * Holds the player as a dummy while the session flag 01_intro_disablemovement is set, then gives
 * control back and removes its trigger. A skip also moves the player and starts the music.
 */
using Celeste.Mod.Entities;
using Monocle;
using System.Collections;

namespace Celeste.Mod.Schnittke.Entities;

[CustomEvent("belbelio_schnittke_concerto_01_start")]
public class CSSchnittke01_Start : CutsceneEntity {
    public Player player;
    public EventTrigger trigger;

    public CSSchnittke01_Start(EventTrigger trigger, Player player, string id) : base(true, false) { // (bool endOnLeave, bool destroyAtEnd)
        this.player = player;
        this.trigger = trigger;
    }

    public override void OnBegin(Level level) {
        Add(new Coroutine(Cutscene(level)));
    }

    private IEnumerator Cutscene(Level level) {
        player.StateMachine.State = Player.StDummy; // perms lock the player
        player.ForceCameraUpdate = true;

        // Polled every 0.05 seconds; if the flag is already clear, the cutscene ends on its first
        // step.
        while(level.Session.GetFlag("01_intro_disablemovement"))
            yield return 0.05f;

        EndCutscene(level);
    }

    public override void OnEnd(Level level) {
        player.StateMachine.State = Player.StNormal;
        player.ForceCameraUpdate = false;

        if (WasSkipped) {
            player.Y = 1889;

            level.Session.Audio.Music.Event = "event:/music/belbelio_schnittke_concerto/schnittke_01";
            level.Session.Audio.Music.SetProgress(1);
            level.Session.Audio.Apply();
        }
        
        // Removing the trigger stops re-entry from starting the cutscene again.
        trigger.RemoveSelf();
    }
}
