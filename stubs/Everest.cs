// Stand-in for Everest: modules, logger, entity and event ids, On.Celeste.Parallax hooks.
using System.Reflection;
using Monocle;

namespace Celeste.Mod {
    public abstract class EverestModule {
        static readonly List<EverestModule> made = new();
        protected EverestModule() => made.Add(this);
        public abstract void Load();
        public abstract void Unload();
        internal static Entity Create(string id, params object[] args) => (Entity)Activator.CreateInstance(
            made.SelectMany(m => m.GetType().Assembly.GetTypes()).First(t => t.GetCustomAttribute<Entities.CustomEntityAttribute>()?.IDs.Contains(id) == true), args);
    }
    public enum LogLevel { Verbose }
    /// <summary>
    /// This ignores both arguments, unlike Everest, which sets the minimum level logged for that
    /// tag.
    /// </summary>
    public static class Logger { public static void SetLogLevel(string tag, LogLevel level) { } }
}

namespace Celeste.Mod.Entities {
    public class CustomEntityAttribute(params string[] ids) : Attribute { public string[] IDs = ids; }
    public class CustomEventAttribute(params string[] ids) : CustomEntityAttribute(ids);
}

// Hooks on Parallax.Update, whose original does nothing here.
namespace On.Celeste {
    public static class Parallax {
        public delegate void orig_Update(global::Celeste.Parallax self, Scene scene);
        public delegate void hook_Update(orig_Update orig, global::Celeste.Parallax self, Scene scene);
        public static event hook_Update Update;
        internal static void Call(global::Celeste.Parallax self, Scene scene) => Update?.Invoke((_, _) => { }, self, scene);
    }
}
