/*
 * An Everest module that registers empty settings, save data and session types, and keeps itself
 * in a static Instance. While loaded it copies the player's dash count into the static SkibidiDash
 * after every player update, and SigmaSpinner reads that value when it picks its animation.
 */
using System;

namespace Celeste.Mod.SkibidiToiletSigmaAdventure;

public class SkibidiToiletSigmaAdventureModuleSettings : EverestModuleSettings {
}

public class SkibidiToiletSigmaAdventureModuleSaveData : EverestModuleSaveData {
}

public class SkibidiToiletSigmaAdventureModuleSession : EverestModuleSession {
}

public class SkibidiToiletSigmaAdventureModule : EverestModule {
    public static SkibidiToiletSigmaAdventureModule Instance { get; private set; }

    public override Type SettingsType => typeof(SkibidiToiletSigmaAdventureModuleSettings);
    /// <summary>
    /// These casts read through Instance, so they only work once the constructor has run.
    /// </summary>
    public static SkibidiToiletSigmaAdventureModuleSettings Settings => (SkibidiToiletSigmaAdventureModuleSettings) Instance._Settings;

    public override Type SessionType => typeof(SkibidiToiletSigmaAdventureModuleSession);
    public static SkibidiToiletSigmaAdventureModuleSession Session => (SkibidiToiletSigmaAdventureModuleSession) Instance._Session;

    public override Type SaveDataType => typeof(SkibidiToiletSigmaAdventureModuleSaveData);
    public static SkibidiToiletSigmaAdventureModuleSaveData SaveData => (SkibidiToiletSigmaAdventureModuleSaveData) Instance._SaveData;

    public SkibidiToiletSigmaAdventureModule() {
        Instance = this;
        Logger.SetLogLevel(nameof(SkibidiToiletSigmaAdventureModule), LogLevel.Verbose);
    }
    public override void Load()
    {
        // Load and Unload add and remove the same handler, so the hook is active only while the
        // module is loaded.
        Everest.Events.Player.OnAfterUpdate += UpdateSkibidiDash;
    }

    public override void Unload()
    {
        Everest.Events.Player.OnAfterUpdate -= UpdateSkibidiDash;
    }

    static void UpdateSkibidiDash(Player player)
    {
        SkibidiDash = player.Dashes;
    }

    /// <summary>
    /// Starts at 1 until the first player update. It is not reset on Unload, so it keeps the last
    /// count it saw.
    /// </summary>
    public static int SkibidiDash = 1;
}
