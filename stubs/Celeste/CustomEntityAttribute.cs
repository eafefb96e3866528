// Stand-in for the mod loader (Everest): the attribute that names the map entities a class builds.
namespace Celeste.Mod.Entities;

[AttributeUsage(AttributeTargets.Class)]
public class CustomEntityAttribute : Attribute
{
    public string[] IDs;

    public CustomEntityAttribute(params string[] ids)
    {
        IDs = ids;
    }
}
