/*
 * Runs the gang contact's mission. SpawnNPC places the contact, and pressing E within 1.5 units of
 * him while in a gang starts a mission, unless one or the riot is already running. StartMission
 * then spawns the targets, the police and two homies into static lists. Each tick OnTick prunes
 * dead managers and cops, and ends the mission: failed on the player's death, or passed once the
 * boss is dead or gone and no managers remain. EndMission releases everything spawned, clears the
 * lists and, on a pass, starts RiotingMission's riot. The state is static: Recruited1 reads npc to
 * skip the contact and calls GangModels to test recruits.
 */
using GTA;
using GTA.Math;
using GTA.UI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Screen = GTA.UI.Screen;

namespace GangModV1
{
    /// <summary>
    /// The gang contact and its mission: take out a rival boss and his managers while the
    /// police close in. A pass starts the LSPD riot.
    /// </summary>
    public class Mission : Script
    {
        /// <summary>
        /// Shared by the key handler and the tick; true from StartMission until EndMission.
        /// </summary>
        public static bool running = false;
        public static Ped npc;
        public static Ped boss;
        public static List<Ped> cops = new List<Ped>();
        public static List<Ped> managers = new List<Ped>();
        public static List<Ped> homies = new List<Ped>();
        public static List<Vehicle> policeCars = new List<Vehicle>();

        public Mission()
        {
            Tick += OnTick;
            KeyDown += OnKeyDown;
        }

        /// <summary>
        /// The model list in Main of the gang the player joined.
        /// </summary>
        internal static List<Model> GangModels()
        {
            // Ballas wins when both flags are set, then Families; with neither set the Vagos list
            // is returned, whatever in_gang holds.
            return Main.respect_ballas ? Main.ballasPedModels : Main.respect_families ? Main.famPedModels : Main.vagosPedModels;
        }

        /// <summary>
        /// Creates the gang contact, who gives the mission. Main deletes him through his blip on
        /// leaving, so he keeps it.
        /// </summary>
        public static void SpawnNPC(Vector3 position, float heading)
        {
            // Index 0 is the contact's model; StartMission uses indexes 1 and 2 for the homies, so
            // the list needs at least three models.
            Model model = GangModels()[0];
            model.Request();
            npc = World.CreatePed(model, position, heading);
            npc.IsPersistent = true;
            // With events blocked the contact does not react to what happens around him, so he
            // stays where he was put.
            npc.BlockPermanentEvents = true;
            Blip blip = npc.AddBlip();
            blip.Name = "Gang Contact";
        }

        static bool AtContact()
        {
            // The null check comes before Exists and Position, so a missing contact simply gives
            // false; 1.5 is the distance in world units from player to contact.
            return Main.in_gang && npc != null && npc.Exists() && Game.Player.Character.Position.DistanceTo(npc.Position) < 1.5f;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.E || !AtContact())
                return;
            // Only one mission at a time, and none while the riot that a pass starts is still
            // playing.
            if (running || LS_FactionWarfare.RiotingMission.IsMissionPlaying)
            {
                Notification.PostTicker("~r~A mission is already running", true, true);
                return;
            }
            StartMission();
        }

        /// <summary>
        /// Spawns the boss and his managers at the mission spot, two police cars with an officer
        /// each, and two homies beside the player.
        /// </summary>
        static void StartMission()
        {
            running = true;
            Notification.PostTicker("~y~MISSION~w~\n\nTake out the ~r~rival boss~w~ and his managers", true, true);
            Ped player = Game.Player.Character;
            // Ballas members fight the Families; members of any other gang fight the Ballas.
            List<Model> rivals = Main.respect_ballas ? Main.famPedModels : Main.ballasPedModels;
            Vector3[] spot = { new Vector3(238.5f, -1771.4f, 28.7f),
                new Vector3(241.2f, -1768.9f, 28.9f),
                new Vector3(235.6f, -1768.2f, 28.9f),
                new Vector3(240.9f, -1775.1f, 28.7f) };
            float[] heading = { 140.2f, 95.7f, 210.4f, 20.9f };
            Vector3[] police_spawnpos = { new Vector3(226.3f, -1784.6f, 28.6f), new Vector3(252.7f, -1760.8f, 28.7f) };
            float[] police_heading = { 320.5f, 130.1f };

            boss = World.CreatePed(rivals[0], spot[0], heading[0]);
            Blip target = boss.AddBlip();
            target.Color = BlipColor.Red;
            target.Name = "Target";
            // spot[0] and heading[0] belong to the boss, so indexes 1 to 3 give three managers.
            // The models wrap: with two rival models the managers take indexes 1, 0, 1.
            for (int i = 1; i < spot.Length; i++)
            {
                Ped manager = World.CreatePed(rivals[i % rivals.Count], spot[i], heading[i]);
                manager.Weapons.Give(WeaponHash.Pistol, 200, true, true);
                manager.Task.Combat(player);
                managers.Add(manager);
            }
            for (int i = 0; i < police_spawnpos.Length; i++)
            {
                Vehicle police = World.CreateVehicle(VehicleHash.Police, police_spawnpos[i], police_heading[i]);
                police.IsSirenActive = true;
                policeCars.Add(police);
                Ped cop = police.CreatePedOnSeat(VehicleSeat.Driver, PedHash.Cop01SMY);
                cop.Weapons.Give(WeaponHash.Pistol, 200, true, true);
                cop.Task.LeaveVehicle();
                cop.Task.Combat(player);
                cops.Add(cop);
            }
            for (int i = 1; i <= 2; i++)
            {
                // With i = 1 and 2 the homies stand 1 and 2 units along X and 1 unit back along Y
                // from the player, facing his way.
                Ped homie = World.CreatePed(GangModels()[i], player.Position + new Vector3(i, -1f, 0f), player.Heading);
                homie.Weapons.Give(WeaponHash.MiniSMG, 500, true, true);
                player.PedGroup.Add(homie, false);
                Blip blip = homie.AddBlip();
                blip.Color = BlipColor.Green;
                blip.Name = "Homie";
                homies.Add(homie);
            }
        }

        /// <summary>
        /// Dead managers and cops leave their lists, as RiotingMission prunes its officers.
        /// </summary>
        static void Prune(List<Ped> peds)
        {
            // Walking backwards lets RemoveAt run without skipping the entry that slides into the
            // freed index.
            for (int i = peds.Count - 1; i >= 0; i--)
            {
                if (!peds[i].Exists() || peds[i].IsDead)
                {
                    peds[i].MarkAsNoLongerNeeded();
                    peds.RemoveAt(i);
                }
            }
        }

        static void EndMission(bool passed)
        {
            Notification.PostTicker(passed ? "~g~Mission passed" : "~r~Mission failed", true, true);
            // Only the boss and the homies got blips in StartMission, so only theirs are removed.
            boss.AttachedBlip?.Delete();
            boss.MarkAsNoLongerNeeded();
            foreach (Ped homie in homies)
            {
                homie.AttachedBlip?.Delete();
                homie.LeaveGroup();
            }
            var spawned = new List<Entity>();
            spawned.AddRange(managers);
            spawned.AddRange(cops);
            spawned.AddRange(homies);
            spawned.AddRange(policeCars);
            foreach (Entity entity in spawned)
                entity.MarkAsNoLongerNeeded();
            managers.Clear();
            cops.Clear();
            homies.Clear();
            policeCars.Clear();
            // Lists are cleared before the riot starts, so the next mission begins empty; a null
            // boss also makes OnTick stop checking this mission.
            boss = null;
            running = false;
            if (passed)
                LS_FactionWarfare.RiotingMission.StartRioting();
        }

        private void OnTick(object sender, EventArgs e)
        {
            if (!running && AtContact())
                Screen.ShowHelpText("Press ~INPUT_CONTEXT~ To Start Mission", -1, true, false);
            // Without a boss there is nothing to check; the help text above still shows at the
            // contact.
            if (!running || boss == null)
                return;
            Prune(managers);
            Prune(cops);
            // Death is checked first, so a player who dies on the tick the last target falls still
            // fails. Cops are pruned but are never needed for a pass.
            if (Game.Player.Character.IsDead)
                EndMission(false);
            else if ((!boss.Exists() || boss.IsDead) && managers.Count == 0)
                EndMission(true);
        }
    }
}
