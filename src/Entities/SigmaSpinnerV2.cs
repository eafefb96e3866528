/*
 * A hazard that switches between deadly and harmless each time the player dashes. It cycles
 * through CycleOn deadly steps, then CycleOff harmless steps. CycleIndex is the position in that
 * cycle. OnDash advances it and sets CyclePart and the sprite, and OnPlayer kills only while
 * CyclePart is true.
 */
using Celeste.Mod.Entities;
using Microsoft.Xna.Framework;
using Monocle;

namespace Celeste.Mod.SkibidiToiletSigmaAdventure.Entities;

[CustomEntity("SkibidiToiletSigmaAdventure/SigmaSpinnerV2")]
public class SigmaSpinnerV2 : Entity
{
    private Sprite sprite;

    private int CycleOn;
    private int CycleOff;
    private int CycleIndex;
    private bool CyclePart;

    public SigmaSpinnerV2(EntityData data, Vector2 offset) : base(data.Position + offset)
    {
        CycleOn = data.Int("CycleOn");
        CycleOff = data.Int("CycleOff");
        // The starting step lets neighbouring spinners run out of phase. With CycleOn 2 and
        // CycleOff 1, index 0 or 1 starts deadly and index 2 starts harmless.
        CycleIndex = data.Int("CycleIndex");

        sprite = GFX.SpriteBank.Create("SigmaSpinnerV2");
        Add(sprite);
        if (CycleIndex < CycleOn)
        {
            sprite.Play("active");
            CyclePart = true;
        }
        else
        {
            sprite.Play("disabled");
            CyclePart = false;
        }

        Collider = new Circle(8, 0f, 0f);
        Add(new PlayerCollider(OnPlayer));

        Depth = 50;

        // Dashes are counted through this listener, so the cycle moves only on dashes and never
        // with time.
        Add(new DashListener(OnDash));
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
        base.Render();
    }
    private void OnPlayer(Player player)
    {
        if (CyclePart)
        {
            player.Die(Vector2.One);
        }
    }
    private void OnDash(Vector2 dashDirection)
    {
        CycleIndex++;
        // Wraps only on an exact match. A start index at or above CycleOn + CycleOff never
        // matches, keeps climbing and stays harmless.
        if (CycleIndex == CycleOff + CycleOn)
        {
            CycleIndex = 0;
        }
        
        CyclePart = CycleIndex < CycleOn;

        if (CyclePart)
        {
            sprite.Play("active");
        }
        else
        {
            sprite.Play("disabled");
        }
    }
}
