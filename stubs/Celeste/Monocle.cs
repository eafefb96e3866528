// Stand-in for the engine (Monocle), a host program that is not rebuilt here: only what the mod
// calls or overrides, and what the host does so that those calls happen.
using System.Xml.Linq;
using Microsoft.Xna.Framework;

namespace Monocle;

public class Scene
{
    public List<Entity> Entities = new List<Entity>();

    /// <summary>
    /// Adds the entity and calls Added and Awake at once, whereas Monocle's Scene.Add queues it and
    /// does both only when the scene next updates its entity list.
    /// </summary>
    public void Add(Entity entity)
    {
        Entities.Add(entity);
        entity.Added(this);
        entity.Awake(this);
    }

    public virtual void Update()
    {
        // Every entity updates each frame, as this stub's Entity has no Active flag, while Monocle
        // skips inactive entities.
        foreach (Entity entity in Entities.ToArray())
        {
            entity.Update();
        }
    }

    public virtual void Render()
    {
        foreach (Entity entity in Entities.ToArray())
        {
            if (entity.Visible)
            {
                entity.Render();
            }
        }
    }

    // Taken as a list, so that a callback may move or change entities while the caller walks it.
    public List<T> GetComponents<T>()
    {
        return Entities.SelectMany(e => e.Components).OfType<T>().ToList();
    }
}

public class Entity
{
    public Vector2 Position;
    public bool Collidable = true;
    public bool Visible = true;
    public int Depth;
    public List<Component> Components = new List<Component>();
    private Collider collider;

    public Entity(Vector2 position)
    {
        Position = position;
    }

    public Scene Scene { get; private set; }

    public Collider Collider
    {
        get => collider;
        set
        {
            collider = value;
            if (value != null)
            {
                value.Entity = this;
            }
        }
    }

    public void Add(Component component)
    {
        Components.Add(component);
        component.Added(this);
    }

    public virtual void Added(Scene scene)
    {
        Scene = scene;
    }

    public virtual void Awake(Scene scene)
    {
    }

    public virtual void Removed(Scene scene)
    {
        Scene = null;
    }

    public virtual void SceneEnd(Scene scene)
    {
    }

    public virtual void Update()
    {
        foreach (Component component in Components.ToArray())
        {
            if (component.Active)
            {
                component.Update();
            }
        }
    }

    public virtual void Render()
    {
        foreach (Component component in Components.ToArray())
        {
            if (component.Visible)
            {
                component.Render();
            }
        }
    }
}

public class Component
{
    public Entity Entity;
    public bool Active = true;
    public bool Visible = true;

    public virtual void Added(Entity entity)
    {
        Entity = entity;
    }

    public virtual void Update()
    {
    }

    public virtual void Render()
    {
    }
}

/// <summary>
/// A shape placed relative to its entity's Position.
/// </summary>
public abstract class Collider
{
    public Entity Entity;
    public Vector2 Offset;

    public Vector2 AbsolutePosition => Entity.Position + Offset;

    public bool Collide(Collider other)
    {
        if (!Entity.Collidable || !other.Entity.Collidable)
        {
            return false;
        }
        // Two circles make this cast throw here, whereas Monocle's Circle collides with another
        // Circle.
        return this is Hitbox box ? box.Overlaps(other) : ((Hitbox) other).Overlaps(this);
    }
}

public class Hitbox : Collider
{
    public float Width;
    public float Height;

    public Hitbox(float width, float height, float x = 0f, float y = 0f)
    {
        Width = width;
        Height = height;
        Offset = new Vector2(x, y);
    }

    public bool Overlaps(Collider other)
    {
        Vector2 min = AbsolutePosition;
        Vector2 max = min + new Vector2(Width, Height);
        if (other is Hitbox box)
        {
            Vector2 otherMin = box.AbsolutePosition;
            Vector2 otherMax = otherMin + new Vector2(box.Width, box.Height);
            return min.X < otherMax.X && otherMin.X < max.X && min.Y < otherMax.Y && otherMin.Y < max.Y;
        }
        Circle circle = (Circle) other;
        Vector2 center = circle.AbsolutePosition;
        return Vector2.DistanceSquared(center, Vector2.Clamp(center, min, max)) < circle.Radius * circle.Radius;
    }
}

public class Circle : Collider
{
    public float Radius;

    public Circle(float radius, float x = 0f, float y = 0f)
    {
        Radius = radius;
        Offset = new Vector2(x, y);
    }
}

public class Sprite : Component
{
    private HashSet<string> animations;

    public Sprite(IEnumerable<string> animations)
    {
        this.animations = new HashSet<string>(animations);
    }

    public string CurrentAnimationID { get; private set; } = "";

    public void Play(string id, bool restart = false)
    {
        if (!animations.Contains(id))
        {
            throw new ArgumentException("No animation '" + id + "' in this sprite");
        }
        CurrentAnimationID = id;
    }
}

/// <summary>
/// Read from a Sprites.xml: each child of the root is a sprite, and each of its children with an id
/// attribute is one of its animations.
/// </summary>
public class SpriteBank
{
    private Dictionary<string, string[]> sprites;

    public SpriteBank(string xmlPath)
    {
        sprites = XDocument.Load(xmlPath).Root.Elements().ToDictionary(
            sprite => sprite.Name.LocalName,
            sprite => sprite.Elements().Select(anim => (string) anim.Attribute("id")).Where(id => id != null).ToArray());
    }

    public Sprite Create(string id)
    {
        if (!sprites.TryGetValue(id, out string[] animations))
        {
            throw new KeyNotFoundException("No sprite '" + id + "' in the sprite bank");
        }
        return new Sprite(animations);
    }
}

public class ParticleType
{
    public enum ColorModes
    {
        Fade
    }

    public Color Color;
    public Color Color2;
    public ColorModes ColorMode;
    public float Size;
    public float SizeRange;
    public float SpeedMin;
    public float SpeedMax;
    public float LifeMin;
    public float LifeMax;
    public float DirectionRange;
}
