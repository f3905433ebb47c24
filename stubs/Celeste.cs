// Stand-in for Celeste: rooms, player, props, cutscenes; no audio, drawing or input.
using System.Collections;
using Microsoft.Xna.Framework;
using Monocle;

namespace Celeste;

public enum Facings { Right, Left }
/// <summary>
/// Apply does nothing here, unlike Celeste, where it applies the session's music to the playing
/// audio.
/// </summary>
public class AudioState { public AudioTrackState Music = new(); public void Apply() { } }
public class AudioTrackState { public string Event; public void SetProgress(int progress) { } public void Param(string param, float value) { } }

public class EntityData {
    public string Name;
    public Vector2 Position;
    public Dictionary<string, object> Values = new();
    T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out var value) ? (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
    public string Attr(string key, string defaultValue = "") => Get(key, defaultValue);
    public bool Bool(string key, bool defaultValue = false) => Get(key, defaultValue);
    public float Float(string key, float defaultValue = 0f) => Get(key, defaultValue);
}

public class Parallax {
    public HashSet<string> Tags = new();
    public float Alpha = 1f;
    /// <summary>
    /// This only runs the hooks, unlike Celeste's Parallax.Update, which also advances the
    /// backdrop's scrolling and fading.
    /// </summary>
    public void Update(Scene scene) => On.Celeste.Parallax.Call(this, scene);
}

public class Session {
    readonly HashSet<string> flags = new();
    public AudioState Audio = new();
    public string Level;
    public bool GetFlag(string flag) => flags.Contains(flag);
    public void SetFlag(string flag, bool setTo = true) { if (setTo) flags.Add(flag); else flags.Remove(flag); }
}

public class Level : Scene {
    public Session Session = new();
    public Rectangle Bounds;
    public Camera Camera = new();
    public List<Parallax> Backdrops = new();
    public void LoadEntity(EntityData data) => Add(Mod.EverestModule.Create(data.Name, data, Vector2.Zero));
    public override void Update() { base.Update(); Backdrops.ForEach(backdrop => backdrop.Update(this)); }
    /// <summary>
    /// This only records the room name, unlike Celeste, which loads that room and places the player
    /// by the intro type and spawn.
    /// </summary>
    public void TeleportTo(Player player, string nextLevel, Player.IntroTypes introType, Vector2? nearestSpawn = null) => Session.Level = nextLevel;
}

public class Player(Vector2 position) : Entity(position) {
    public const int StNormal = 0, StDummy = 11;
    public enum IntroTypes { WakeUp }
    public StateMachine StateMachine = new();
    public bool ForceCameraUpdate, DummyAutoAnimate;
    public Facings Facing;
    public Sprite Sprite = new();
    public IEnumerator DummyWalkTo(float x) {
        while (X != x) { X = Math.Abs(x - X) < 1 ? x : X + Math.Sign(x - X); yield return null; }
    }
}

public class Bonfire(Vector2 position) : Entity(position) {
    public enum Mode { Unlit, Lit }
    public Mode CurrentMode;
    public void SetMode(Mode mode) => CurrentMode = mode;
}

public class EventTrigger(string eventId) : Entity {
    public string Event = eventId;
    public void OnEnter(Player player) => Scene.Add(Mod.EverestModule.Create(Event, this, player, Event));
}

public class SpotlightWipe(Scene scene, bool wipeIn, Action onComplete = null) {
    public static Vector2 FocusPoint;
    public float EndTimer;
    public IEnumerator Wait() { yield return 0.5f + EndTimer; onComplete?.Invoke(); }
}

public abstract class CutsceneEntity(bool endOnLeave = true, bool destroyAtEnd = false) : Entity {
    public bool WasSkipped;
    public abstract void OnBegin(Level level);
    public abstract void OnEnd(Level level);
    public override void Added(Scene scene) { base.Added(scene); OnBegin((Level)scene); }
    public void EndCutscene(Level level) { OnEnd(level); RemoveSelf(); }
    public IEnumerator CameraTo(Vector2 target, float duration) { yield return duration; ((Level)Scene).Camera.Position = target; }
}
