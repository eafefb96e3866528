/*
 * A hazard that kills the player on touch unless the player's dash count equals the spinner's
 * DashesRequired value. Its animation is picked again in every Render from the module's static
 * SkibidiDash copy of the dash count. The picked name is the number followed by "active" or
 * "disabled". Collision itself never switches off.
 */
using Celeste.Mod.Entities;
using Microsoft.Xna.Framework;
using Monocle;

namespace Celeste.Mod.SkibidiToiletSigmaAdventure.Entities;

[CustomEntity("SkibidiToiletSigmaAdventure/SigmaSpinner")]
public class SigmaSpinner : Entity
{
    private Sprite sprite;

    private int DashesRequired;
    public SigmaSpinner(EntityData data, Vector2 offset) : base(data.Position + offset)
    {
        DashesRequired = data.Int("DashesRequired");
        sprite = GFX.SpriteBank.Create("SigmaSpinner");
        Add(sprite);
        // The sprite bank must define an animation for each DashesRequired value used, such as
        // "2active" and "2disabled".
        sprite.Play(DashesRequired.ToString() + "active");

        Collider = new Circle(8, 0f, 0f);
        Add(new PlayerCollider(OnPlayer));

        Depth = -10000;
    }
    public override void Added(Scene scene)
    {
        base.Added(scene);
    }
    public override void Awake(Scene scene)
    {
        base.Awake(scene);
    }
    public override void Removed(Scene scene)
    {
        base.Removed(scene);
    }
    public override void SceneEnd(Scene scene)
    {
        base.SceneEnd(scene);
    }
    public override void Update()
    {
        base.Update();

    }
    public override void Render()
    {
        sprite.Play(DashesRequired.ToString() + ((SkibidiToiletSigmaAdventureModule.SkibidiDash == DashesRequired) ? "disabled" : "active"));
        base.Render();
    }
    private void OnPlayer(Player player)
    {
        // Reads the live dash count here, not SkibidiDash, so the kill check does not wait for the
        // module's after-update copy.
        if (player.Dashes != DashesRequired)
        {
            player.Die(Vector2.Zero);
        }
    }
}
