/*
 * Runs each of the mod's entities once in a scripted level and prints what every contact did,
 * walking through the same behaviour the tests assert. The order of steps matters: the V2 spinner
 * is touched before the dash and again at the end, one 60-frame wait lets the refill and the
 * bumper recover together, and the booster and bubble are reached by the carried object rather
 * than the player.
 */
using Celeste.Mod;
using Celeste.Mod.SkibidiToiletSigmaAdventure;
using Microsoft.Xna.Framework;
using Monocle;

namespace Example;

/// <summary>
/// Loads the mod, builds a small level with one of each of its entities, runs frames in which the
/// player and a carried object meet them, prints what came of it and unloads the mod.
/// </summary>
public static class Program
{
    public static void Main()
    {
        EverestModule module = Loader.LoadModule();
        Console.WriteLine("loaded SkibidiToiletSigmaAdventureModule");

        Level level = new Level();
        // A known starting count, since the dash, the refill and both spinners read or change it
        // before it is printed.
        level.Player.Dashes = 2;
        Vector2 feet = new Vector2(0f, 4f);
        Entity refill = level.Add("NegativeRefill", new Vector2(100f, 0f), new() { ["respawntime"] = 30 });
        Entity bumper = level.Add("SigmaBumper", new Vector2(200f, 0f), new() { ["moveDuration"] = 8, ["instantMove"] = false },
            new Vector2(200f, -40f), new Vector2(260f, -40f));
        // DashesRequired 0 spares only a player with no dashes, so this touch's outcome follows
        // from what the dash and the refill left.
        Entity spinner = level.Add("SigmaSpinner", new Vector2(300f, 0f), new() { ["DashesRequired"] = 0 });
        // Cycle settings chosen so the first touch falls in the harmless part and the touch after
        // the dash in the deadly part, as the printed labels say.
        Entity spinnerV2 = level.Add("SigmaSpinnerV2", new Vector2(400f, 0f), new() { ["CycleOn"] = 1, ["CycleOff"] = 1, ["CycleIndex"] = 1 });
        Entity booster = level.Add("TheoBooster", new Vector2(100f, 100f), new() { ["x_boost"] = 120, ["y_boost"] = -200, ["uses"] = 1 });
        Entity bubble = level.Add("TheoBubble", new Vector2(200f, 100f), new() { ["uses"] = 2 });

        level.Touch(spinnerV2.Position + feet);
        Console.WriteLine($"spinner V2 while safe: dead {level.Player.Dead}, sprite {Loader.Animation(spinnerV2)}");

        level.Player.Dash(Vector2.UnitX);
        level.Frames(1);
        Console.WriteLine($"dash: dashes {level.Player.Dashes}, spinner V2 sprite {Loader.Animation(spinnerV2)}");

        level.Touch(refill.Position + feet);
        Console.WriteLine($"negative refill: dashes {level.Player.Dashes}, sprite {Loader.Animation(refill)}");

        level.Touch(spinner.Position + feet);
        Console.WriteLine($"spinner needing 0 dashes: dead {level.Player.Dead}, mirrored dashes {SkibidiToiletSigmaAdventureModule.SkibidiDash}, sprite {Loader.Animation(spinner)}");

        level.Touch(bumper.Position + new Vector2(12f, 0f));
        Console.WriteLine($"bumper: player speed {level.Player.Speed}, sprite {Loader.Animation(bumper)}");
        // One wait covers both timers: the bumper's after its hit and the refill's respawntime of
        // 30 from the earlier touch.
        level.Frames(60);
        Console.WriteLine($"bumper after its cooldown: at {bumper.Position}, sprite {Loader.Animation(bumper)}");
        Console.WriteLine($"negative refill after its respawn time: sprite {Loader.Animation(refill)}");

        level.Carried.Position = booster.Position + feet;
        level.Frames(1);
        Console.WriteLine($"booster: carried object speed {level.Holdable.Speed}, sprite {Loader.Animation(booster)}");

        level.Carried.Position = bubble.Position + feet;
        level.Frames(15);
        Console.WriteLine($"bubble at {bubble.Position}: carried object at {level.Carried.Position}, speed {level.Holdable.Speed}, sprite {Loader.Animation(bubble)}");

        level.Touch(spinnerV2.Position + feet);
        Console.WriteLine($"spinner V2 while deadly: dead {level.Player.Dead}");

        // Last, so every step above ran with the module loaded; after this SkibidiDash no longer
        // follows the player's dashes.
        module.Unload();
        Console.WriteLine("unloaded SkibidiToiletSigmaAdventureModule");
    }
}
