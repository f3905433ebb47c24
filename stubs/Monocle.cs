// Stand-in for Monocle, Celeste's engine: entities, scenes and coroutines, a frame at a time.
using System.Collections;
using Microsoft.Xna.Framework;

namespace Monocle;

public static class Engine { public static float DeltaTime = 1 / 60f; }
public class TrackedAttribute : Attribute { }
public class Camera { public Vector2 Position; }
public class StateMachine { public int State; }
public class Sprite { public void Play(string id) { } }

public class Entity(Vector2 position = default) {
    public float X = position.X, Y = position.Y;
    public Vector2 Position => new(X, Y);
    public Scene Scene;
    readonly List<Coroutine> coroutines = new();
    public void Add(Coroutine coroutine) => coroutines.Add(coroutine);
    public virtual void Added(Scene scene) => Scene = scene;
    public virtual void Update() => coroutines.ForEach(coroutine => coroutine.Update());
    public void RemoveSelf() { Scene.Entities.Remove(this); Scene = null; }
}

public class Scene {
    internal readonly List<Entity> Entities = new();
    public Action OnEndOfFrame;
    /// <summary>
    /// The scene serves as its own tracker, so any entity type is found, whereas Monocle's Tracker
    /// only holds types marked with TrackedAttribute.
    /// </summary>
    public Scene Tracker => this;
    public T GetEntity<T>() where T : Entity => Entities.OfType<T>().FirstOrDefault();
    public List<Entity> GetEntities<T>() where T : Entity => Entities.Where(entity => entity is T).ToList();
    public void Add(Entity entity) { Entities.Add(entity); entity.Added(this); }
    public virtual void Update() {
        foreach (var entity in Entities.ToArray()) entity.Update();
        OnEndOfFrame?.Invoke();
        OnEndOfFrame = null;
    }
}

public class Coroutine(IEnumerator routine) {
    readonly Stack<IEnumerator> stack = new([routine]);
    float wait;
    public void Update() {
        if (wait > 0) wait -= Engine.DeltaTime;
        else if (stack.TryPeek(out var top))
            if (!top.MoveNext()) stack.Pop();
            else if (top.Current is float seconds) wait = seconds;
            else if (top.Current is IEnumerator inner) stack.Push(inner);
    }
}
