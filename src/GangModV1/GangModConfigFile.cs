using GTA;
using System.Windows.Forms;

namespace GangModV1
{
    /// <summary>
    /// Settings read once from scripts\GangModV1.ini; a missing file or key keeps the default.
    /// </summary>
    public static class GangModConfigFile
    {
        public static Keys menu_key = ScriptSettings.Load("scripts\\GangModV1.ini").GetValue("Settings", "MenuKey", Keys.F7);
    }
}
