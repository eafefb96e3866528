/*
 * A bubble that catches a held object that touches it and keeps it at a point 10 pixels below the
 * bubble. OnHoldable runs each frame the object overlaps. It pulls the object in, counts the hold
 * and resets a short grace counter. Update uses that counter to decide when a hold has ended, and
 * hides the bubble once it has decayed or run out of uses. Each hold costs one use.
 */
using Celeste.Mod.Entities;
using Microsoft.Xna.Framework;
using Monocle;

namespace Celeste.Mod.SkibidiToiletSigmaAdventure.Entities;

[CustomEntity("SkibidiToiletSigmaAdventure/TheoBubble")]
public class TheoBubble : Entity
{
    private int uses;

    private int holdTime;

    private int decayTimer;

    private Sprite sprite;

    private Vector2 holdPosition;

    private bool holding = false;
    /// <summary>
    /// Frames of grace after the last contact. Update counts it down, and at 0 the hold is treated
    /// as over.
    /// </summary>
    private int holdingReset = 5;
    public TheoBubble(EntityData data, Vector2 offset) : base(data.Position + offset)
    {
        Collider = new Hitbox(8f,8f,-4f,-4f);
        Add(new HoldableCollider(OnHoldable, new Hitbox(10f, 10f, -5f, -5f)));

        sprite = GFX.SpriteBank.Create("TheoBubble");
        Add(sprite);
        sprite.Play("idle");

        Depth = 10000;

        uses = data.Int("uses");

        holdPosition = data.Position + offset + new Vector2(0,10f);

        if (data.Bool("invisible"))
        {
            Visible = false;
        }

        if (data.Bool("temporary"))
        {
            decayTimer = data.Int("timer");
        }
        else
        {
            // Non-temporary bubbles get a huge timer, so in practice they never decay.
            decayTimer = 9999999;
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
        if (holdingReset <= 0)
        {
            holding = false;
        }
        else
        {
            holdingReset--;
        }

        // decayTimer only falls on held frames after the first, so a temporary bubble lasts that
        // many frames of holding, not of time.
        if (decayTimer < 0)
        {
            Collidable = false;
            Visible = false;
        }

        // Waiting for the grace counter to reach 0 lets the last hold finish before the bubble
        // disappears.
        if (uses < 1 && holdingReset == 0)
        {
            Collidable = false;
            Visible = false;
        }
    }
    public override void Render()
    {
        base.Render();
    }
    private void OnHoldable(Holdable holdable)
    {
        // For the first 11 frames the object moves a third of the way in each frame with its speed
        // zeroed. From 30 pixels away that gives 20, then about 13.3. After that it is pinned on
        // the point.
        if (holdTime > 10)
        {
            holdable.Entity.Position = holdPosition;
        }
        else
        {
            holdable.Entity.Position -= (holdable.Entity.Position - holdPosition) / 3;
            holdable.SetSpeed(Vector2.Zero);
            holdTime++;
        }
        if (holding)
        {
            decayTimer--;   
        }
        if (!holding)
        {
            if (Visible)
            {
                Audio.Play("event:/game/04_cliffside/greenbooster_enter");
            }
            holding = true;
            holdTime = 0;
        }
        holdingReset = 5;
        // holdTime passes 2 once per hold, so each catch costs exactly one use.
        if (holdTime == 2)
        {
            uses--;
        }
    }
}
