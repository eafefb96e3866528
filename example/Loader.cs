using System.Reflection;
using Celeste;
using Celeste.Mod;
using Celeste.Mod.Entities;
using Celeste.Mod.SkibidiToiletSigmaAdventure;
using Microsoft.Xna.Framework;
using Monocle;

namespace Example;

/// <summary>
/// Does the loader's part: makes the module and its data, loads the mod's sprites and builds map
/// entities by their CustomEntity name.
/// </summary>
public static class Loader
{
    public static EverestModule LoadModule()
    {
        EverestModule module = new SkibidiToiletSigmaAdventureModule();
        module._Settings = (EverestModuleSettings) Activator.CreateInstance(module.SettingsType);
        module._Session = (EverestModuleSession) Activator.CreateInstance(module.SessionType);
        module._SaveData = (EverestModuleSaveData) Activator.CreateInstance(module.SaveDataType);
        module.Load();
        GFX.SpriteBank = new SpriteBank(FindModFile("Graphics/Sprites.xml"));
        return module;
    }

    public static Entity Build(string name, Vector2 position, Dictionary<string, object> values, params Vector2[] nodes)
    {
        Type type = typeof(SkibidiToiletSigmaAdventureModule).Assembly.GetTypes()
            .Single(t => t.GetCustomAttribute<CustomEntityAttribute>()?.IDs.Contains(name) == true);
        EntityData data = new EntityData { Position = position, Values = values, Nodes = nodes };
        return (Entity) Activator.CreateInstance(type, data, Vector2.Zero);
    }

    public static string Animation(Entity entity)
    {
        return entity.Components.OfType<Sprite>().Single().CurrentAnimationID;
    }

    // The mod's files lie at the project's root, above the build output.
    private static string FindModFile(string path)
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, path)))
        {
            dir = Path.GetDirectoryName(dir) ?? throw new FileNotFoundException(path);
        }
        return Path.Combine(dir, path);
    }
}
