// Stand-in for ScriptHookVDotNet 3's GTA.Native: the natives the mod calls, computed from the
// stand-in game's memory (GameState).
using System;

namespace GTA.Native
{
    public enum Hash : ulong
    {
        /// <summary>
        /// These members take small implicit values, whereas in ScriptHookVDotNet each member is
        /// the native's own hash.
        /// </summary>
        GET_HASH_KEY,
        SET_RELATIONSHIP_BETWEEN_GROUPS,
        GET_PED_RELATIONSHIP_GROUP_HASH,
        DISPLAY_RADAR,
        CHANGE_PLAYER_PED,
        TASK_START_SCENARIO_IN_PLACE,
        GET_SCRIPT_TASK_STATUS,
        TASK_COMBAT_PED,
        SET_WEAPON_ANIMATION_OVERRIDE,
        REQUEST_ANIM_DICT,
        TASK_PLAY_ANIM,
    }

    public class InputArgument
    {
        public object Value;

        InputArgument(object value)
        {
            Value = value;
        }

        public static implicit operator InputArgument(int value) => new InputArgument(value);
        public static implicit operator InputArgument(uint value) => new InputArgument(value);
        public static implicit operator InputArgument(float value) => new InputArgument(value);
        public static implicit operator InputArgument(bool value) => new InputArgument(value);
        public static implicit operator InputArgument(string value) => new InputArgument(value);
        public static implicit operator InputArgument(Entity value) => new InputArgument(value);
        public static implicit operator InputArgument(Player value) => new InputArgument(value);

        /// <summary>
        /// An entity is handed to a native as its handle.
        /// </summary>
        internal int Int => Value is Entity ? ((Entity)Value).Handle : unchecked((int)Convert.ToInt64(Value));
        internal Ped Ped => Value as Ped ?? GameState.Find<Ped>(Int);
    }

    public static class Function
    {
        public static void Call(Hash hash, params InputArgument[] arguments)
        {
            Native(hash, arguments);
        }

        public static T Call<T>(Hash hash, params InputArgument[] arguments)
        {
            return (T)Convert.ChangeType(Native(hash, arguments), typeof(T));
        }

        static object Native(Hash hash, InputArgument[] a)
        {
            switch (hash)
            {
                case Hash.GET_HASH_KEY:
                    return GameState.Hash((string)a[0].Value);
                case Hash.SET_RELATIONSHIP_BETWEEN_GROUPS:
                    GameState.Relationships[Tuple.Create(a[1].Int, a[2].Int)] = a[0].Int;
                    return null;
                case Hash.GET_PED_RELATIONSHIP_GROUP_HASH:
                    return a[0].Ped.RelationshipGroup.Hash;
                case Hash.DISPLAY_RADAR:
                    if (GameState.RadarShown != (bool)a[0].Value)
                    {
                        GameState.RadarShown = (bool)a[0].Value;
                        GameState.Print("radar", GameState.RadarShown ? "shown" : "hidden");
                    }
                    return null;
                case Hash.CHANGE_PLAYER_PED:
                    Ped ped = a[1].Ped;
                    Game.Player.Character = ped;
                    ped.RelationshipGroup = GameState.Hash("PLAYER");
                    GameState.Print("player", "now " + ped);
                    return null;
                case Hash.TASK_START_SCENARIO_IN_PLACE:
                    a[0].Ped.SetTask("SCRIPT_TASK_START_SCENARIO_IN_PLACE", "scenario " + a[1].Value);
                    return null;
                case Hash.GET_SCRIPT_TASK_STATUS:
                    // 1: performing that task; 3: no task at all; 7: another task.
                    Ped asked = a[0].Ped;
                    return asked.TaskType == null ? 3 : GameState.Hash(asked.TaskType) == a[1].Int ? 1 : 7;
                case Hash.TASK_COMBAT_PED:
                    // A combat task at something that is no ped gives no task.
                    if (a[1].Ped != null)
                    {
                        a[0].Ped.Task.Combat(a[1].Ped);
                    }
                    return null;
                case Hash.SET_WEAPON_ANIMATION_OVERRIDE:
                    a[0].Ped.WeaponAnimation = GameState.Name(a[1].Int);
                    return null;
                case Hash.REQUEST_ANIM_DICT:
                    // Here the request does nothing, whereas the game loads the dictionary
                    // asynchronously.
                    return null;
                case Hash.TASK_PLAY_ANIM:
                    a[0].Ped.SetTask("SCRIPT_TASK_PLAY_ANIM", "anim " + a[1].Value + " " + a[2].Value + ((a[6].Int & 16) != 0 ? " upper body" : ""));
                    return null;
            }
            // Here any native not handled above throws NotSupportedException, where the game would
            // run it.
            throw new NotSupportedException(hash.ToString());
        }
    }
}
