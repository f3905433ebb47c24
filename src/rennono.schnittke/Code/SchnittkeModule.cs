/*
 * Entry point of the module: the constructor stores the singleton and sets verbose logging for the
 * schnittke tag, and Load and Unload attach and detach the styleground pulse hook.
 */
namespace Celeste.Mod.Schnittke;

public class SchnittkeModule : EverestModule {
    public static SchnittkeModule Instance { get; private set; }
    public SchnittkeModule() {
        Instance = this;

        Logger.SetLogLevel("schnittke", LogLevel.Verbose);
    }

    public override void Load() {
        StylegroundAlphaPulseController.RegisterHooks();
    }

    public override void Unload() {
        StylegroundAlphaPulseController.UnregisterHooks();
    }
}
