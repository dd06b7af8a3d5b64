// Stand-in for ScriptHookVDotNet 3's GTA.Metadata, which the mod imports; nothing of it is used.
namespace GTA.Metadata
{
    public class ScriptAttributes : System.Attribute { }
}
