// Stand-in for the mod loader (Everest), a host program that is not rebuilt here: only what the mod
// calls or overrides.
namespace Celeste.Mod;

public abstract class EverestModule
{
    public EverestModuleSettings _Settings;
    public EverestModuleSession _Session;
    public EverestModuleSaveData _SaveData;

    public virtual Type SettingsType => null;
    public virtual Type SessionType => null;
    public virtual Type SaveDataType => null;

    public abstract void Load();

    public abstract void Unload();
}

public class EverestModuleSettings
{
}

public class EverestModuleSession
{
}

public class EverestModuleSaveData
{
}

public enum LogLevel
{
    Verbose
}

// Logging is the host's and is not rebuilt: nothing here writes a log.
public static class Logger
{
    public static void SetLogLevel(string tag, LogLevel level)
    {
    }
}

public static class Everest
{
    public static class Events
    {
        public static class Player
        {
            // Raised by the player at the end of each of its updates.
            public static Action<Celeste.Player> OnAfterUpdate;
        }
    }
}
