/*
 * A touch pickup that takes one dash from the player instead of giving one, then stays spent for a
 * set number of frames before it restores itself. OnPlayer marks it spent and starts the
 * countdown. Update counts down, restores the idle sprite and sound at zero, and sets the bloom
 * and light Active flags to match the active field.
 */
using Celeste.Mod.Entities;
using Microsoft.Xna.Framework;
using Monocle;

namespace Celeste.Mod.SkibidiToiletSigmaAdventure.Entities;

[CustomEntity("SkibidiToiletSigmaAdventure/NegativeRefill")]
public class NegativeRefill : Entity
{
    private Sprite sprite;
    private BloomPoint bloom;
    private VertexLight light;

    /// <summary>
    /// Starts false, so bloom and light stay inactive until the first touch has run its countdown.
    /// </summary>
    private bool active;

    /// <summary>
    /// Countdown length in frames, read from the map. With 0 the countdown never runs, so
    /// Respawning stays true and the pickup is never restored.
    /// </summary>
    private int respawntime;

    private int RespawnTimer;
    private bool Respawning;

    public NegativeRefill(EntityData data, Vector2 offset) : base (data.Position + offset)
    {
        sprite = GFX.SpriteBank.Create("NegativeRefill");
        Add(sprite);
        sprite.Play("idle");

        Collider = new Hitbox(8f,8f,-4f,-4f);
        Add(new PlayerCollider(OnPlayer));

        Depth = 50;

        respawntime = data.Int("respawntime");

        Add(bloom = new BloomPoint(0.8f, 16f));
        Add(light = new VertexLight(Color.White, 1f, 16, 48));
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
        // The countdown is one frame per Update. The restore fires on the update that brings it to
        // exactly 0.
        if (RespawnTimer > 0)
        {
            RespawnTimer--;
            if (RespawnTimer == 0)
            {
                Respawning = false;
                active = true;
                sprite.Play("idle");
                Audio.Play("event:/new_content/game/10_farewell/pinkdiamond_return", Position);
            }
        }
        if (active)
        {
            bloom.Active = true;
            light.Active = true;
        }
        else
        {
            bloom.Active = false;
            light.Active = false;
        }

        bloom.Alpha = 0.8f;
        light.Alpha = 0.8f;
    }
    public override void Render()
    {
        base.Render();
    }
    private void OnPlayer(Player player)
    {
        // Collision stays on while spent, so this guard is what makes repeat touches do nothing
        // until the pickup returns.
        if (!Respawning)
        {
            // A player with no dashes left still spends the pickup but loses nothing, so dashes
            // never go below zero.
            if (player.Dashes > 0)
            {
                player.Dashes--;
            }

            RespawnTimer = respawntime;
            Respawning = true;

            Audio.Play("event:/new_content/game/10_farewell/pinkdiamond_touch", Position);
            sprite.Play("respawning");

            active = false;
        }
    }
}
