// Stand-in for the game itself: the small world in memory that the ScriptHookVDotNet 3 stand-in
// reads and writes, and the one place that writes what the player would see, a tagged line each.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GTA
{
    public static class GameState
    {
        public const int FrameTime = 16;
        public static int Time = 0;
        public static int FrameCount = 0;
        public static List<Entity> Entities = new List<Entity>();
        public static List<Blip> Blips = new List<Blip>();
        /// <summary>
        /// SET_RELATIONSHIP_BETWEEN_GROUPS writes here: (from group, to group) to level.
        /// </summary>
        public static Dictionary<Tuple<int, int>, int> Relationships = new Dictionary<Tuple<int, int>, int>();
        public static HashSet<Control> Pressed = new HashSet<Control>();
        /// <summary>
        /// Raised after every script's Tick, when the game draws the frame.
        /// </summary>
        public static event Action FrameEnded;
        public static bool RadarShown = true;
        public static bool ScriptCameraRendering = false;
        public static bool FadingOut = false;
        public static int FadeEnd = 0;
        public static string HelpText;
        public static int HelpTextEnd = 0;
        static int nextHandle = 1;
        static List<object> created = new List<object>();
        static Dictionary<int, string> names = new Dictionary<int, string>();

        /// <summary>
        /// The game's one-at-a-time hash of the lower-cased name; the name is kept to be shown.
        /// </summary>
        public static int Hash(string name)
        {
            uint hash = 0;
            foreach (char c in name.ToLowerInvariant())
            {
                hash += c;
                hash += hash << 10;
                hash ^= hash >> 6;
            }
            hash += hash << 3;
            hash ^= hash >> 11;
            hash += hash << 15;
            if (!names.ContainsKey((int)hash))
            {
                names[(int)hash] = name;
            }
            return (int)hash;
        }

        public static string Name(int hash)
        {
            string name;
            if (names.TryGetValue(hash, out name))
            {
                return name;
            }
            foreach (Type type in new[] { typeof(PedHash), typeof(VehicleHash), typeof(WeaponHash) })
            {
                if (Enum.IsDefined(type, (uint)hash))
                {
                    return Enum.GetName(type, (uint)hash);
                }
            }
            return hash.ToString();
        }

        public static int NewHandle() => nextHandle++;

        internal static void EndFrame() => FrameEnded?.Invoke();

        public static T Find<T>(int handle) where T : Entity => Entities.OfType<T>().FirstOrDefault(e => e.Handle == handle);

        /// <summary>
        /// Something new is shown once the script that made it is done with it, so its line
        /// tells what the script gave it (a blip's name, a car's colour).
        /// </summary>
        internal static void Created(object thing)
        {
            created.Add(thing);
        }

        public static void Flush()
        {
            foreach (object thing in created.ToArray())
            {
                created.Remove(thing);
                if (thing is Blip ? ((Blip)thing).Exists() : ((Entity)thing).Exists())
                {
                    Print(Tag(thing) + "+", thing.ToString());
                }
            }
        }

        internal static void Deleted(object thing)
        {
            Flush();
            Print(Tag(thing) + "-", thing.ToString());
        }

        static string Tag(object thing) => thing is Ped ? "ped" : thing is Vehicle ? "vehicle" : "blip";

        public static void Print(string tag, string text)
        {
            Console.WriteLine("[" + tag + "] " + text);
        }
    }
}
