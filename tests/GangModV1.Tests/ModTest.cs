using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GangModV1;
using GTA;
using GTA.Math;
using GTA.Native;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GangModV1.Tests
{
    /// <summary>
    /// Starts the mod as the host does: a fresh game, the player's ped near the join point, and
    /// every script made by the script domain. Statics are set back first, as a new load would.
    /// </summary>
    public abstract class ModTest
    {
        protected static readonly Vector3 JoinPoint = new Vector3(0.4408f, -1824.528f, 29.5366f);
        protected readonly ScriptDomain domain;
        protected readonly StringWriter output = new StringWriter();

        protected ModTest()
        {
            foreach (Assembly assembly in new[] { typeof(Main).Assembly, typeof(Script).Assembly, typeof(LemonUI.ObjectPool).Assembly })
            {
                foreach (Type type in assembly.GetTypes().Where(t => !t.Name.Contains("<") && !t.ContainsGenericParameters))
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
                        field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                    type.TypeInitializer?.Invoke(null, null);
                }
            }
            Console.SetOut(output);
            Ped start = World.CreatePed(new Model("player_zero"), JoinPoint + new Vector3(3f, 0f, 0f), 0f);
            Function.Call(Hash.CHANGE_PLAYER_PED, Game.Player, start, true, true);
            domain = new ScriptDomain(typeof(Main).Assembly);
        }

        protected static Ped Player => Game.Player.Character;

        protected void Press(params GTA.Control[] controls)
        {
            foreach (GTA.Control control in controls)
            {
                domain.Press(control);
                domain.Frame();
            }
        }

        /// <summary>
        /// Moves down the open menu to the item at index and activates it.
        /// </summary>
        protected void Choose(int index)
        {
            Press(Enumerable.Repeat(GTA.Control.FrontendDown, index).Concat(new[] { GTA.Control.FrontendAccept }).ToArray());
        }

        protected void OpenSelection()
        {
            Player.Position = JoinPoint;
            domain.Key(Keys.E);
            domain.Frame();
        }

        /// <summary>
        /// Joins a gang (0 Ballas, 1 Vagos, 2 Families) with its first preview.
        /// </summary>
        protected void Join(int gang = 0)
        {
            OpenSelection();
            Choose(gang);
            Choose(1);
            domain.Frame();
        }

        protected static Ped Spawn(string model, Vector3 offset)
        {
            Ped ped = World.CreatePed(new Model(model), Player.Position + offset, 0f);
            ped.IsPersistent = false;
            return ped;
        }

        protected static int Group(string name) => Function.Call<int>(Hash.GET_HASH_KEY, name);

        protected string Said => output.ToString();
    }
}
