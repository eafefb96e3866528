/*
 * Asserts the mod's behaviour through the example level: each test places one entity with chosen
 * settings, puts the player or the carried object on it, runs frames and checks dashes, speed,
 * position, visibility or the sprite's animation. xUnit builds a new instance per test, so the
 * field initialisers load the module and make a fresh level every time and Dispose unloads it.
 * Many asserts count frames exactly, so they move with any change to a timer in the mod.
 */
using Celeste.Mod;
using Celeste.Mod.SkibidiToiletSigmaAdventure;
using Example;
using Microsoft.Xna.Framework;
using Monocle;
using Xunit;

namespace SkibidiToiletSigmaAdventure.Tests;

// One class, so that the tests, which share the host's static state, run one at a time.
public class ModTests : IDisposable
{
    /// <summary>
    /// Added to an entity's position to give the point the player or carried object is put at.
    /// </summary>
    private static readonly Vector2 Feet = new Vector2(0f, 4f);
    private static readonly Vector2 Here = new Vector2(200f, 100f);

    private EverestModule module = Loader.LoadModule();
    private Level level = new Level();

    public void Dispose()
    {
        module.Unload();
    }

    [Fact]
    public void ModuleMirrorsDashesAfterEveryPlayerUpdateUntilUnloaded()
    {
        level.Player.Dashes = 0;
        level.Frames(1);
        Assert.Equal(0, SkibidiToiletSigmaAdventureModule.SkibidiDash);
        level.Player.Dashes = 2;
        level.Frames(1);
        Assert.Equal(2, SkibidiToiletSigmaAdventureModule.SkibidiDash);

        // After Unload, setting 1 dash leaves the mirror at 2, showing it no longer follows player
        // updates.
        module.Unload();
        level.Player.Dashes = 1;
        level.Frames(1);
        Assert.Equal(2, SkibidiToiletSigmaAdventureModule.SkibidiDash);
    }

    [Fact]
    public void NegativeRefillTakesADashAndReturnsAfterRespawntimeUpdates()
    {
        // With respawntime 10 the refill is still respawning eight frames after the touch and idle
        // one frame later, and a second touch then takes the last dash.
        Entity refill = level.Add("NegativeRefill", Here, new() { ["respawntime"] = 10 });
        level.Player.Dashes = 2;

        level.Touch(Here + Feet);
        Assert.Equal(1, level.Player.Dashes);
        level.Frames(8);
        Assert.Equal("respawning", Loader.Animation(refill));
        level.Frames(1);
        Assert.Equal("idle", Loader.Animation(refill));
        level.Touch(Here + Feet);
        Assert.Equal(0, level.Player.Dashes);
    }

    [Fact]
    public void NegativeRefillNeverTakesBelowZeroAndWithoutRespawntimeIsUsedUpForGood()
    {
        // With no dashes the refill takes none instead of going below 0, yet it is still used:
        // respawntime 0 keeps it respawning.
        Entity refill = level.Add("NegativeRefill", Here, new() { ["respawntime"] = 0 });
        level.Player.Dashes = 0;
        level.Player.Position = Here + Feet;
        level.Frames(1);
        Assert.Equal(0, level.Player.Dashes);

        // The player stays inside: the used refill takes nothing more and never returns.
        level.Player.Dashes = 1;
        level.Frames(100);
        Assert.Equal(1, level.Player.Dashes);
        Assert.Equal("respawning", Loader.Animation(refill));
    }

    [Fact]
    public void SigmaBumperLaunchesThePlayerThenGlidesOntoItsNodeAndStaysAfterTheLast()
    {
        // With moveDuration 3 and instantMove unset, the bumper waits 33 frames at Here and is on
        // the node six frames later. With no node left, it stays there after another hit.
        Vector2 node = new Vector2(230f, 80f);
        Entity bumper = level.Add("SigmaBumper", Here, new() { ["moveDuration"] = 3 }, node);

        level.Touch(Here + new Vector2(12f, 0f));
        Assert.Equal(new Vector2(Celeste.Player.LaunchSpeed, 0f), level.Player.Speed);
        Assert.Equal("hit", Loader.Animation(bumper));
        level.Frames(33);
        Assert.Equal(Here, bumper.Position);
        level.Frames(6);
        Assert.Equal(node, bumper.Position);
        Assert.Equal("idle", Loader.Animation(bumper));

        level.Touch(node + new Vector2(12f, 0f));
        level.Frames(60);
        Assert.Equal(node, bumper.Position);
    }

    [Fact]
    public void SigmaBumperWithInstantMoveGlidesRightAfterEachHitOneNodeAtATime()
    {
        // With instantMove, the bumper must be on the next node 3 frames after each hit; the
        // fourth hit has no node past the third, so that node repeats.
        Vector2[] nodes = { new Vector2(230f, 100f), new Vector2(260f, 100f), new Vector2(290f, 100f) };
        Entity bumper = level.Add("SigmaBumper", Here, new() { ["moveDuration"] = 2, ["instantMove"] = true }, nodes);

        List<Vector2> visited = new List<Vector2>();
        for (int i = 0; i < 4; i++)
        {
            level.Touch(bumper.Position + new Vector2(12f, 0f));
            level.Frames(3);
            visited.Add(bumper.Position);
            level.Frames(40);
        }
        Assert.Equal(new[] { nodes[0], nodes[1], nodes[2], nodes[2] }, visited);
    }

    [Fact]
    public void SigmaSpinnerSparesOnlyTheRequiredDashCountAndShowsIt()
    {
        Entity spinner = level.Add("SigmaSpinner", Here, new() { ["DashesRequired"] = 1 });
        level.Player.Dashes = 1;

        level.Touch(Here + Feet);
        Assert.False(level.Player.Dead);
        Assert.Equal("1disabled", Loader.Animation(spinner));

        // The animation name is the required count followed by active or disabled, and it changes
        // one frame after the dash count does.
        level.Player.Dashes = 0;
        level.Frames(1);
        Assert.Equal("1active", Loader.Animation(spinner));
        level.Touch(Here + Feet);
        Assert.True(level.Player.Dead);
    }

    [Fact]
    public void SigmaSpinnerV2KillsOnlyWhileItsDashCycleIsDeadly()
    {
        // With CycleOn 2 and CycleOff 1 from index 0, one dash per step gives deadly, deadly,
        // harmless, and then the cycle restarts. Dead is reset each time so every entry reflects
        // only its own touch.
        Entity spinner = level.Add("SigmaSpinnerV2", Here, new() { ["CycleOn"] = 2, ["CycleOff"] = 1, ["CycleIndex"] = 0 });
        level.Player.Dashes = 5;

        List<string> seen = new List<string>();
        for (int i = 0; i < 5; i++)
        {
            level.Player.Dead = false;
            level.Touch(Here + Feet);
            seen.Add(level.Player.Dead + " " + Loader.Animation(spinner));
            level.Player.Dash(Vector2.UnitX);
        }
        Assert.Equal(new[] { "True active", "True active", "False disabled", "True active", "True active" }, seen);
    }

    [Fact]
    public void TheoBoosterSetsItsBoostAsTheCarriedObjectsSpeed()
    {
        level.Add("TheoBooster", Here, new() { ["x_boost"] = 120, ["y_boost"] = -200, ["uses"] = 1 });
        // Lets the booster's wait pass: as the next test shows, it first boosts on the 31st update
        // after being added.
        level.Frames(30);

        level.Carried.Position = Here + Feet;
        level.Frames(1);
        Assert.Equal(new Vector2(120f, -200f), level.Holdable.Speed);
    }

    [Fact]
    public void TheoBoosterWaitsOutItsCooldownAndStopsWhenItsUsesRunOut()
    {
        level.Add("TheoBooster", Here, new() { ["x_boost"] = 50, ["y_boost"] = 0, ["uses"] = 2 });
        level.Carried.Position = Here + Feet;

        List<int> boosts = new List<int>();
        for (int i = 0; i < 120; i++)
        {
            // Zeroed every frame so that a non-zero speed marks a boost in that very frame; with
            // uses 2, boosts land on the 31st and 61st updates only.
            level.Holdable.SetSpeed(Vector2.Zero);
            level.Frames(1);
            if (level.Holdable.Speed != Vector2.Zero)
            {
                boosts.Add(i);
            }
        }
        Assert.Equal(new[] { 30, 60 }, boosts);
    }

    [Fact]
    public void TheoBubblePullsTheCarriedObjectTenBelowItAndHoldsItThere()
    {
        level.Add("TheoBubble", Here, new() { ["uses"] = 1 });
        level.Carried.Position = Here + new Vector2(6f, 4f);
        level.Holdable.SetSpeed(new Vector2(50f, 50f));

        // Starting 6 right and 4 below and moving at (50, 50), the object must end exactly 10
        // below the bubble and at rest within 20 frames.
        level.Frames(20);
        Assert.Equal(Here + new Vector2(0f, 10f), level.Carried.Position);
        Assert.Equal(Vector2.Zero, level.Holdable.Speed);
        level.Frames(20);
        Assert.Equal(Here + new Vector2(0f, 10f), level.Carried.Position);
    }

    [Fact]
    public void TheoBubbleSpendsOneUseAGrabAndVanishesOnceNoneRemain()
    {
        Entity bubble = level.Add("TheoBubble", Here, new() { ["uses"] = 2 });

        for (int grab = 1; grab <= 2; grab++)
        {
            Assert.True(bubble.Visible);
            level.Carried.Position = Here + Feet;
            level.Frames(20);
            // Moving away for 10 frames means the next contact counts as a new grab and spends a
            // use.
            level.Carried.Position = Vector2.Zero;
            level.Frames(10);
        }
        Assert.False(bubble.Visible);
        Assert.False(bubble.Collidable);
    }

    [Fact]
    public void TemporaryTheoBubbleVanishesOnceItsTimerRunsOut()
    {
        Entity bubble = level.Add("TheoBubble", Here, new() { ["uses"] = 10, ["temporary"] = true, ["timer"] = 5 });
        level.Carried.Position = Here + Feet;

        // The first contact starts the grab, and each later one counts the timer down past zero.
        level.Frames(6);
        Assert.True(bubble.Visible);
        // The seventh frame of contact ends it; with ten uses left, the timer alone makes it
        // vanish.
        level.Frames(1);
        Assert.False(bubble.Visible);
        Assert.False(bubble.Collidable);
    }
}
