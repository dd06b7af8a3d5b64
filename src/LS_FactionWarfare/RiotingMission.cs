/*
 * Runs a riot mission against spawned LSPD SWAT officers and riot vans. StartRioting sets both
 * IsMissionPlaying and GangModV1.Mission.running, places a red blip, spawns foot officers, van
 * drivers who leave their vans, and snipers, gives each officer a blip and posts the briefing.
 * OnTick removes dead or missing officers from COPS, pulls the other officers into combat once one
 * of them fights the player, and ends the mission when COPS is empty by releasing the vans and
 * clearing both flags. OnAborted deletes everything still tracked.
 */
using GTA;
using LemonUI;
using LemonUI.Menus;
using GTA.Math;
using GTA.Native;
using GTA.UI;
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Text;
using Control = GTA.Control;
using GTA.Metadata;
using System.Data;
namespace LS_FactionWarfare
{
    public class RiotingMission : Script
    {
        

        /// <summary>
        /// Set only by StartRioting; cleared together with GangModV1.Mission.running when the last
        /// officer is gone.
        /// </summary>
        public static bool IsMissionPlaying = false;
        /// <summary>
        /// Marks the mission start point; it is deleted when the riot ends or the script is
        /// aborted.
        /// </summary>
        public static Blip start_blip;
        /// <summary>
        /// Every officer spawned for the riot (foot, driver and sniper); OnTick removes the dead
        /// ones, and the mission ends when the list is empty.
        /// </summary>
        public static List<Ped> COPS = new List<Ped>();
        /// <summary>
        /// The riot vans, released when the riot ends and deleted when the script is aborted.
        /// </summary>
        public static List<Vehicle> VANS = new List<Vehicle>();
        /// <summary>
        /// Only hooks the events; nothing spawns until StartRioting is called.
        /// </summary>
        public RiotingMission()
        {
            Aborted += OnAborted;
            Tick += OnTick;
        }
        /// <summary>
        /// Cleanup when the script is aborted: removes the station blip and every tracked officer
        /// and van so no mission entities stay behind.
        /// </summary>
        private void OnAborted(object sender, EventArgs e)
        {
            if (start_blip != null && start_blip.Exists())
            {
                start_blip.Delete();
            }
            if (COPS.Count > 0)
            {
                foreach (var cp in COPS)
                {
                    cp.Delete();
                }
                COPS.Clear();
            }
            foreach (var van in VANS)
            {
                van.Delete();
            }
            VANS.Clear();
        }

        /// <summary>
        /// Static, so it is called without an instance; the running RiotingMission script's OnTick
        /// then tracks the peds it adds to COPS.
        /// </summary>
        public static void StartRioting()
        {
            IsMissionPlaying = true;
            GangModV1.Mission.running = true;
            // Shared counter for the three spawn loops, set to 0 before each, so every position is
            // read together with its heading at the same index.
            int index = 0;
            

            start_blip = World.CreateBlip(new Vector3(428.0209f, -979.4888f, 30.71015f));
            start_blip.Sprite = (BlipSprite)429;
            start_blip.Color = BlipColor.Red;
            start_blip.Name = "~r~RIOTING - ~b~LSPD";

            Vector3[] lspd_cop_spawnpos = { new Vector3(385.8118f, -995.9259f, 42.91814f),
                new Vector3(385.0693f, -986.3639f, 42.91815f),
                new Vector3(382.6035f, -982.3339f, 42.91814f),
                new Vector3(377.1408f, -986.7822f, 42.91815f),
                new Vector3(370.9928f, -990.6612f, 44.74085f),
                new Vector3(385.1776f, -980.002f, 43.84113f),
                new Vector3(370.5912f, -975.0978f, 45.66418f),
                new Vector3(375.7721f, -967.2872f, 43.84113f),
                new Vector3(378.791f, -983.5795f, 45.69857f) };

            foreach (var i in lspd_cop_spawnpos)
            {
                // Uses index instead of the loop variable, so it has to follow the array
                // order.
                Ped cop = World.CreatePed(PedHash.Swat01SMY, lspd_cop_spawnpos[index], 0);
                COPS.Add(cop);
                // Each foot officer gets 800 rounds; the separate loop below selects the rifle.
                cop.Weapons.Give(WeaponHash.AssaultRifle, 800, false, false);
                index++;
            }
            index = 0;
            // Runs before the van and sniper loops, so only the officers added so far get the
            // rifle selected.
            foreach (var cp in COPS)
            {
                cp.Weapons.Select(WeaponHash.AssaultRifle);
            }

            Vector3[] lspd_veh_spawnpos = { new Vector3(409.6031f, -1020.058f, 29.36087f),
                new Vector3(329.9259f, -1033.813f, 29.15735f),
                new Vector3(340.0108f, -1066.569f, 29.53677f),
                new Vector3(406.5973f, -1069.845f, 29.34869f),
                new Vector3(486.8293f, -1064.794f, 28.77156f) ,
                new Vector3(414.0662f, -971.3447f, 28.9121f), 
                new Vector3(390.091f, -948.728f, 28.87438f) };
            // Parallel to lspd_veh_spawnpos; both hold 7 entries read at the same index.
            float[] heading = { 146.4831f, 112.7739f, 306.1903f, 30.26055f, 327.0723f ,328.4393f, 74.87117f };

            foreach (var i in lspd_veh_spawnpos)
            {

                Vehicle police = World.CreateVehicle(VehicleHash.Riot, lspd_veh_spawnpos[index], heading[index]);
                police.IsSirenActive = true;
                VANS.Add(police);
                        
                // Each van gets a SWAT driver, who is counted in COPS like the foot officers and
                // is told to leave the van at once.
                Ped cop = police.CreatePedOnSeat(VehicleSeat.Driver, PedHash.Swat01SMY);
                COPS.Add(cop);
               
                cop.Weapons.Give(WeaponHash.AssaultRifle, 800, false, false);
               
                cop.Task.LeaveVehicle();
                index++;
            }
            // Resets index for the sniper arrays, which hold 5 entries each.
            index = 0;

            Vector3 [] lspd_sniper_spawnpos = { new Vector3(426.0382f, -1000.503f, 43.69163f),
                new Vector3(425.8491f, -989.5192f, 43.69165f),
                new Vector3(430.5198f, -971.4564f, 43.69165f),
                new Vector3(459.3458f, -1021.307f, 41.00807f),
                new Vector3(466.3008f, -1021.315f, 41.00807f) };
            // Parallel to lspd_sniper_spawnpos; each entry is the heading for the position at the
            // same index.
            float[] sniper_heading = { 138.8832f, 46.61458f, 43.15647f, 134.3175f, 233.6864f };

            foreach (var i in lspd_sniper_spawnpos)
            {
                Ped cop = World.CreatePed(PedHash.Swat01SMY, lspd_sniper_spawnpos[index], sniper_heading[index]);
                COPS.Add(cop);
                cop.Weapons.Give(WeaponHash.HeavySniperMk2, 800, false, false);
                // Snipers get the heavy sniper and play the binoculars scenario at their posts.
                Function.Call(Hash.TASK_START_SCENARIO_IN_PLACE, cop, "WORLD_HUMAN_BINOCULARS", 0, true);
                index++;
            }

            // Runs after all three loops, so foot officers, drivers and snipers all get a blip.
            foreach (var cp in COPS)
            {
                Blip officer = cp.AddBlip();
                officer.Sprite = (BlipSprite)42;
                officer.Scale = 0.7f;
                officer.Name = "UNIT";
            }
            Notification.PostTicker("~r~RIOTING~w~\n\nThe ~b~fbi~w~ reported a ~r~riot~w~ may happen any ~y~moment~w~\nGo to the lspd station and start the riot from there\nThere is swat units and other backup from the lspd above the buildings\n~r~DESTROY EVERYTHING AND KILL ALL OFFICERS IN THE AREA TO FINISH THE RIOT", true, true);

        }

        private void OnTick(object sender, EventArgs e)
        {
            // riot mod
            if (COPS.Count > 0)
            {
                
                // Walking the list backwards lets RemoveAt(i) drop an entry without skipping the
                // one that moves into slot i.
                for (int i = COPS.Count - 1; i >= 0; i--)
                {
                    Ped cop = COPS[i];

                    // A null entry, from a spawn that gave no ped, is only dropped from the list.
                    if (cop == null || !cop.Exists() || cop.IsDead)
                    {
                        // remove blip if existing
                        if (cop != null && cop.AttachedBlip != null)
                            cop.AttachedBlip.Delete();

                        // The body is handed back to the game for cleanup instead of being
                        // deleted.
                        cop?.MarkAsNoLongerNeeded();
                        COPS.RemoveAt(i);
                    }
                }
                

                // For each officer fighting the player, every other officer not yet in combat with
                // the player gets a combat task. With all 21 spawned officers alive (9 foot, 7
                // drivers, 5 snipers) and one attacker, that is up to 20 tasks in one tick.
                for (int i = 0; i < COPS.Count; i++)
                {
                    Ped attacker = COPS[i];

                    // check if this cop is attacking the player
                    if (attacker.IsInCombatAgainst(Game.Player.Character))
                    {
                        foreach (Ped other in COPS)
                        {
                            // skip attacker itself
                            if (other == attacker) continue;

                            // if another cop is NOT in combat with player
                            if (!other.IsInCombatAgainst(Game.Player.Character))
                            {
                                // force them into combat with player
                                other.Task.Combat(Game.Player.Character);
                            }
                        }
                    }
                }
            }
            // mission end
            if (COPS.Count <= 0 && GangModV1.Mission.running && IsMissionPlaying)
            {
                // Reached only while both flags are set, so it runs once per riot; clearing them
                // at the end stops it from repeating while COPS stays empty.
                Notification.PostTicker("~g~Riot ended, lspd has been deafeted", true, true);
                if (start_blip != null && start_blip.Exists())
                {
                    start_blip.Delete();
                }
                foreach (var van in VANS)
                {
                    // Vans are released to the game here rather than deleted, as OnAborted does.
                    van.MarkAsNoLongerNeeded();
                }
                VANS.Clear();
                GangModV1.Mission.running = false;
                IsMissionPlaying = false;
            }
        }
    }
}
