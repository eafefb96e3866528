/*
 * A pinball-style bumper that launches the player away from its center, then goes dark for a short
 * cooldown and may glide to its next map node. OnPlayer launches the player, turns off collision
 * and the glow, and sets the cooldown timer. Update counts that timer down and restores the bumper
 * one frame before it reaches zero. It starts a glide either at that reset or, with instantMove,
 * right after the hit. A glide moves the bumper along an eased speed table built in the
 * constructor and ends with a snap onto the node. The bumper cannot be hit while it moves.
 */
using System;
using Celeste.Mod.Entities;
using Microsoft.Xna.Framework;
using Monocle;

namespace Celeste.Mod.SkibidiToiletSigmaAdventure.Entities;

[CustomEntity("SkibidiToiletSigmaAdventure/SigmaBumper")]
public class SigmaBumper : Entity
{
    public static ParticleType P_Ambience = new ParticleType
    {
		Color = Color.Teal,
		Color2 = Color.Cyan,
		ColorMode = ParticleType.ColorModes.Fade,
		Size = 1f,
		SizeRange = 0.5f,
		SpeedMin = 5f,
		SpeedMax = 20f,
		LifeMin = 0.5f,
		LifeMax = 1f,
		DirectionRange = (float)Math.PI * 2f
    };

    private VertexLight light;
    private BloomPoint bloom;
    private Sprite sprite;

    /// <summary>
    /// Node positions in room space. The field is null when the map gives no nodes, and the bumper
    /// then never moves.
    /// </summary>
    private Vector2[] nodes;
    private int node;
    private int respawntime;
    private int timer;
    private float distance;
    private int moveDuration;
    private int moveTimer;
    private Vector2 step;
    private float speed;
    private float[] speeds;

    private bool instantMove;

    public SigmaBumper(EntityData data, Vector2 offset) : base(data.Position + offset)
    {
        Collider = new Circle(12, 0f, 0f);
        Add(new PlayerCollider(OnPlayer, new Circle(12, 0f, 0f)));

        // Visual
        sprite = GFX.SpriteBank.Create("SigmaBumper");
        Add(sprite);
        sprite.Play("idle", restart: true);

        Add(light = new VertexLight(Color.Teal, 1f, 16, 32));
        Add(bloom = new BloomPoint(0.5f, 16f));

        // Basic stuff
        Depth = 10000;
        respawntime = 36;
        timer = 0;
        // Starts at -1 so the first advance targets nodes[0]. After the last node the index runs
        // past the array and the bumper stays where it is.
        node = -1;
        moveTimer = 0;
        speed = 0;

        // Glide length in frames. It is twice the map value, half for speeding up and half for
        // slowing down.
        moveDuration = data.Int("moveDuration") * 2;

        instantMove = data.Bool("instantMove");

        if (data.Nodes.Length != 0)
        {
            nodes = new Vector2[data.Nodes.Length];
            for (int i = 0; i < data.Nodes.Length; i++)
            {
                nodes[i] = (data.Nodes[i] + offset);
            }
        }

        // Builds a linear ramp up, then down. With a map value of 5, moveDuration is 10 and the
        // table is 0, 0.2, 0.4, 0.6, 0.8, 1, 0.8, 0.6, 0.4, 0.2.
        int c = 0;
        speeds = new float[moveDuration];
        for (int i = 0; i < moveDuration / 2; i++)
        {
            speeds[i] = (1f/(moveDuration / 2)) * c;
            c++;
        }
        for (int i = 0; i < moveDuration / 2; i++)
        {
            speeds[c] = 1f - ((1f/(moveDuration / 2)) * i);
            c++;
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
        // Counts down to 0 and stops there. A hit sets 36, so the reset below runs on the 35th
        // update after the hit.
        timer -= (timer > 0) ? 1 : 0;
        if (timer == 1)
        { 
            sprite.Play("idle");
            Audio.Play("event:/game/06_reflection/pinballbumper_reset", Position);
            light.Visible = true;
            bloom.Visible = true;
            Collidable = true;
            node += instantMove ? 0 : 1;

            if (nodes != null && node < nodes.Length && !instantMove)
            {
                distance = (Position - nodes[node]).Length();
                moveTimer = moveDuration;
                // One step is the full displacement split over half the glide. The speed factors
                // applied over the glide add up to that half, so the steps cover the whole
                // distance.
                step = - (Position - nodes[node]) / (moveDuration/2);
                speed = 0;
                Collidable = false;
            }
        }

        // With instantMove the glide starts on the first update after a hit, during the cooldown.
        // The reset at timer 1 then neither advances nor moves it again.
        if (timer == 35 && instantMove)
        {
            node++;
            if (nodes != null && node < nodes.Length)
            {
                distance = (Position - nodes[node]).Length();
                moveTimer = moveDuration;
                step = -(Position - nodes[node]) / (moveDuration / 2);
                speed = 0;
                Collidable = false;
            }
        }

        // Each frame moves by step times the current speed, then reads the next speed from the end
        // of the table. With moveDuration 10 the applied factors are 0, 0.2, 0.4, 0.6, 0.8, 1,
        // 0.8, 0.6, 0.4, 0.2, which sum to 5 steps.
        if (moveTimer > 0)
        {
            if (moveTimer == 1)
            {
                Collidable = true;
            }
            Position += step * speed;
            moveTimer--;
            speed = speeds[moveTimer];
            if (moveTimer == 0)
            {
                // Snaps exactly onto the node so float drift from the summed steps does not build
                // up over several glides.
                Position = nodes[node];
            }
        }
    }
    public override void Render()
    {
        base.Render();
    }
    private void OnPlayer(Player player)
    {
        // Launches the player away from the bumper's center.
        player.ExplodeLaunch(Position, false, false);
        sprite.Play("hit", restart: true);
        Audio.Play("event:/game/06_reflection/pinballbumper_hit", Position);
        timer = respawntime;
        light.Visible = false;
        bloom.Visible = false;
        // Turning off collision stops the player from triggering the bumper again until the reset
        // at timer 1.
        Collidable = false;
    }
}
