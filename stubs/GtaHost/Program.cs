// The host example: stands in for the game around the mod. It loads GangModV1 from its own
// folder through the script domain and plays the player's and the world's part from typed
// commands, one a line (see README).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using GTA.Native;

static class Program
{
    static void Main()
    {
        var domain = new ScriptDomain(Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GangModV1.dll")));
        Ped start = World.CreatePed(new Model("player_zero"), new Vector3(4f, -1826f, 29.5f), 0f);
        GameState.Flush();
        Function.Call(Hash.CHANGE_PLAYER_PED, Game.Player, start, true, true);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (words.Length > 0)
                {
                    Run(domain, words);
                }
            }
            catch (Exception)
            {
                Console.WriteLine("? cannot read: " + line);
            }
            GameState.Flush();
        }
        domain.Unload();
    }

    static void Run(ScriptDomain domain, string[] words)
    {
        Ped player = Game.Player.Character;
        string name = words.Length > 1 ? words[1] : "";
        Func<int, float> number = i => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "tick":
                int frames = words.Length > 1 ? int.Parse(name) : 1;
                for (int i = 0; i < frames; i++)
                {
                    domain.Frame();
                }
                break;
            case "key":
                domain.Key((Keys)Enum.Parse(typeof(Keys), name, true));
                break;
            case "up":
            case "down":
            case "select":
            case "back":
                var controls = new[] { GTA.Control.FrontendUp, GTA.Control.FrontendDown, GTA.Control.FrontendAccept, GTA.Control.FrontendCancel };
                domain.Press(controls[Array.IndexOf(new[] { "up", "down", "select", "back" }, words[0])]);
                domain.Frame();
                break;
            case "goto":
                player.Position = new Vector3(number(1), number(2), number(3));
                if (player.CurrentVehicle != null)
                {
                    player.CurrentVehicle.Position = player.Position;
                }
                Console.WriteLine("[player] at " + player.Position);
                break;
            case "enter":
                player.CurrentVehicle = name == "none" ? null : GameState.Find<Vehicle>(int.Parse(name)) ?? throw new FormatException();
                if (player.CurrentVehicle != null)
                {
                    player.Position = player.CurrentVehicle.Position;
                }
                Console.WriteLine("[player] " + (player.CurrentVehicle != null ? "drives #" + player.CurrentVehicle.Handle : "on foot"));
                domain.Frame();
                break;
            case "weapon":
                bool selected = player.Weapons.Select((WeaponHash)Enum.Parse(typeof(WeaponHash), name, true));
                Console.WriteLine("[player] weapon " + (selected ? player.Weapons.Current.Hash.ToString() : name + " not carried"));
                domain.Frame();
                break;
            case "spawn":
                Ped spawned = World.CreatePed(new Model(name), new Vector3(number(2), number(3), number(4)), 0f);
                spawned.IsPersistent = false;
                if (words.Length > 5)
                {
                    spawned.RelationshipGroup = GameState.Hash(words[5]);
                }
                break;
            case "aim":
                Game.Player.TargetedEntity = name == "none" ? null : GameState.Find<Entity>(int.Parse(name)) ?? throw new FormatException();
                Console.WriteLine("[player] aims at " + (Game.Player.TargetedEntity?.ToString() ?? "nothing"));
                break;
            case "fight":
                GameState.Find<Ped>(int.Parse(name)).Task.Combat(player);
                break;
            case "kill":
                Entity victim = GameState.Find<Entity>(int.Parse(name)) ?? throw new FormatException();
                victim.Health = 0;
                Console.WriteLine("[dead] " + victim);
                if (victim == player)
                {
                    // The game fades the screen out some time after the death, not on its frame.
                    domain.Frame();
                    GTA.UI.Screen.FadeOut(3000);
                }
                break;
            case "peds":
            case "vehicles":
                foreach (Entity entity in GameState.Entities.Where(e => (e is Ped) == (words[0] == "peds")))
                {
                    Console.WriteLine("  " + entity);
                }
                break;
            case "blips":
                GameState.Blips.ForEach(b => Console.WriteLine("  " + b));
                break;
            case "player":
                Console.WriteLine("  " + player + " weapons " + string.Join(",", player.Weapons.Carried) + " current " + player.Weapons.Current.Hash
                    + " aim style " + player.WeaponAnimation);
                break;
            default:
                throw new FormatException();
        }
    }
}
