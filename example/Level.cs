using Celeste;
using Microsoft.Xna.Framework;
using Monocle;

namespace Example;

/// <summary>
/// A small level as the game runs it: a scene with the player, a carried object and the map's
/// entities, run frame by frame.
/// </summary>
public class Level
{
    public static readonly Vector2 Away = new Vector2(0f, -200f);

    public Scene Scene = new Scene();
    public Player Player = new Player(Away);
    // Its hitbox stands above its Position, its feet, as the player's does.
    public Entity Carried = new Entity(new Vector2(0f, 200f)) { Collider = new Hitbox(8f, 10f, -4f, -10f) };
    public Holdable Holdable = new Holdable();

    public Level()
    {
        Carried.Add(Holdable);
        Scene.Add(Player);
        Scene.Add(Carried);
    }

    public Entity Add(string name, Vector2 position, Dictionary<string, object> values, params Vector2[] nodes)
    {
        Entity entity = Loader.Build("SkibidiToiletSigmaAdventure/" + name, position, values, nodes);
        Scene.Add(entity);
        return entity;
    }

    // The player stands at a spot for one frame, then steps away from everything.
    public void Touch(Vector2 at)
    {
        Player.Position = at;
        Frames(1);
        Player.Position = Away;
    }

    // One game frame is an Update, then a Render.
    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Scene.Update();
            Scene.Render();
        }
    }
}
