/*
 * A pad that throws a held object when it touches the pad. The throw sets the object's speed to a
 * fixed map-given vector. A 30-frame cooldown counted down in Update spaces out the throws, and a
 * use count limits them in total.
 */
using Celeste.Mod.Entities;
using Microsoft.Xna.Framework;
using Monocle;

namespace Celeste.Mod.SkibidiToiletSigmaAdventure.Entities;

[CustomEntity("SkibidiToiletSigmaAdventure/TheoBooster")]
public class TheoBooster : Entity
{
    private float boostx;
    private float boosty;

    private int uses;

    private Sprite sprite;

    private Vector2 position;

    /// <summary>
    /// Starts at 30, so the pad cannot throw during its first 30 frames in the scene.
    /// </summary>
    private int timer = 30;
    public TheoBooster(EntityData data, Vector2 offset) : base(data.Position + offset)
    {
        Collider = new Hitbox(8f,8f,-4f,-4f);
        Add(new HoldableCollider(OnHoldable, new Hitbox(20f, 20f, -10f, -10f)));

        sprite = GFX.SpriteBank.Create("TheoBooster");
        Add(sprite);
        sprite.Play("idle");

        Depth = 10000;

        position = data.Position + offset + new Vector2(0,10f);

        // The map stores whole numbers, so boost components are always integral.
        boostx = data.Int("x_boost");
        boosty = data.Int("y_boost");
        uses = data.Int("uses");

        if (data.Bool("invisible"))
        {
            Visible = false;
        }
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
        // Counts down by one per frame and holds at 0, which is the ready state checked in
        // OnHoldable.
        timer += (timer == 0) ? 0 : -1;
    }
    public override void Render()
    {
        base.Render();
    }
    private void OnHoldable(Holdable holdable)
    {
        // An object left on the pad is thrown again every 30 frames until the uses run out. A uses
        // value of 0 or below never throws.
        if (timer == 0 && uses > 0)
        {
            // Replaces the object's speed instead of adding to it, so the throw is the same
            // whatever the object was doing.
            holdable.SetSpeed(new Vector2(boostx, boosty));
            timer = 30;
            uses--;
        }
    }
}
