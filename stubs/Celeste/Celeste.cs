// Stand-in for the game (Celeste), a host program that is not rebuilt here: only what the mod calls,
// and what the host does so that those calls happen.
using Celeste.Mod;
using Microsoft.Xna.Framework;
using Monocle;

namespace Celeste;

public class Player : Entity
{
    // Speed given by ExplodeLaunch, in the launch direction.
    public const float LaunchSpeed = 280f;

    public int Dashes = 1;
    public bool Dead;
    public Vector2 Speed;

    public Player(Vector2 position) : base(position)
    {
        // Position is the player's feet, and the hitbox stands above it.
        Collider = new Hitbox(8f, 11f, -4f, -11f);
    }

    public override void Update()
    {
        base.Update();
        foreach (PlayerCollider playerCollider in Scene.GetComponents<PlayerCollider>())
        {
            playerCollider.Check(this, this);
        }
        Everest.Events.Player.OnAfterUpdate?.Invoke(this);
    }

    public void Die(Vector2 direction)
    {
        Dead = true;
    }

    public Vector2 ExplodeLaunch(Vector2 from, bool snapUp, bool sidesOnly)
    {
        Vector2 direction = Vector2.Normalize(Position - from);
        Speed = direction * LaunchSpeed;
        return direction;
    }

    public void Dash(Vector2 direction)
    {
        Dashes--;
        foreach (DashListener listener in Scene.GetComponents<DashListener>())
        {
            listener.OnDash(direction);
        }
    }
}

/// <summary>
/// An entity as a map gives it: its position, nodes and values by name.
/// </summary>
public class EntityData
{
    public Vector2 Position;
    public Vector2[] Nodes = new Vector2[0];
    public Dictionary<string, object> Values = new Dictionary<string, object>();

    public int Int(string key, int defaultValue = 0)
    {
        return Values.TryGetValue(key, out object value) ? Convert.ToInt32(value) : defaultValue;
    }

    public bool Bool(string key, bool defaultValue = false)
    {
        return Values.TryGetValue(key, out object value) ? Convert.ToBoolean(value) : defaultValue;
    }
}

public static class GFX
{
    public static SpriteBank SpriteBank;
}

/// <summary>
/// Sound is a device and is not rebuilt: it plays nothing and prints the event path.
/// </summary>
public static class Audio
{
    public static void Play(string path, Vector2 position = default)
    {
        Console.WriteLine("audio: " + path);
    }
}

public class BloomPoint : Component
{
    public float Alpha;
    public float Radius;

    public BloomPoint(float alpha, float radius)
    {
        Alpha = alpha;
        Radius = radius;
    }
}

public class VertexLight : Component
{
    public Color Color;
    public float Alpha;
    public int StartRadius;
    public int EndRadius;

    public VertexLight(Color color, float alpha, int startFade, int endFade)
    {
        Color = color;
        Alpha = alpha;
        StartRadius = startFade;
        EndRadius = endFade;
    }
}

/// <summary>
/// Calls onCollide when another entity overlaps its collider, which is its entity's when none is
/// given.
/// </summary>
public class CollideCallback<T> : Component
{
    private Action<T> onCollide;
    private Collider collider;

    public CollideCallback(Action<T> onCollide, Collider collider)
    {
        this.onCollide = onCollide;
        this.collider = collider;
    }

    public override void Added(Entity entity)
    {
        base.Added(entity);
        if (collider != null)
        {
            collider.Entity = entity;
        }
    }

    public void Check(Entity other, T argument)
    {
        if ((collider ?? Entity.Collider).Collide(other.Collider))
        {
            onCollide(argument);
        }
    }
}

public class PlayerCollider : CollideCallback<Player>
{
    public PlayerCollider(Action<Player> onCollide, Collider collider = null) : base(onCollide, collider)
    {
    }
}

public class HoldableCollider : CollideCallback<Holdable>
{
    public HoldableCollider(Action<Holdable> onCollide, Collider collider = null) : base(onCollide, collider)
    {
    }
}

public class DashListener : Component
{
    public Action<Vector2> OnDash;

    public DashListener(Action<Vector2> onDash)
    {
        OnDash = onDash;
    }
}

/// <summary>
/// The component of a carried object.
/// </summary>
public class Holdable : Component
{
    public Vector2 Speed;

    public void SetSpeed(Vector2 speed)
    {
        Speed = speed;
    }

    public override void Update()
    {
        foreach (HoldableCollider holdableCollider in Entity.Scene.GetComponents<HoldableCollider>())
        {
            holdableCollider.Check(Entity, this);
        }
    }
}
