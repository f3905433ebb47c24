// The host's part; the arguments, key=value, are the pulse controller's settings.
#:project ../src/rennono.schnittke/Code/Schnittke.csproj
using Celeste;
using Celeste.Mod.Schnittke;

// Constructing the module records it for id lookup, and Load runs before any frame is played.
new SchnittkeModule().Load();
var level = new Level();
var sky = new Parallax { Tags = { "sky" } };
level.Backdrops.Add(sky);
level.LoadEntity(new EntityData { Name = "schnittke/StylegroundAlphaPulseController",
    Values = args.Select(arg => arg.Split('=', 2)).ToDictionary(pair => pair[0], pair => (object)pair[1]) });
// Ten half-second steps print the sky's alpha at 0.5 s through 5 s.
for (int i = 1; i <= 10; i++) { Play(0.5f); Console.WriteLine($"{i / 2f} s: sky alpha {sky.Alpha:0.00}"); }

var player = new Player(default);
var bonfire = new Bonfire(new(100, 0));
EventTrigger start = new("belbelio_schnittke_concerto_01_start"), end = new("belbelio_schnittke_concerto_01_end");
level.Add(player); level.Add(bonfire); level.Add(start); level.Add(end);
level.Session.SetFlag("01_intro_disablemovement");
start.OnEnter(player);
Play(1);
Console.WriteLine($"start: state {player.StateMachine.State}");
level.Session.SetFlag("01_intro_disablemovement", false);
Play(1);
Console.WriteLine($"flag cleared: state {player.StateMachine.State}, trigger gone {start.Scene == null}");
end.OnEnter(player);
while (level.Tracker.GetEntity<CutsceneEntity>() != null) level.Update();
Console.WriteLine($"end: X {player.X}, bonfire {bonfire.CurrentMode}, 01_end_fadeout {level.Session.GetFlag("01_end_fadeout")}, room {level.Session.Level}");

// This gives 60 updates per second of play, matching the fixed 1/60 s step.
void Play(float seconds) { for (int i = 0; i < seconds * 60; i++) level.Update(); }
