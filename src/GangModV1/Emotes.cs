/*
 * Gives a player in a gang three emote scenarios (smoking, drinking, lying on the back) and a key
 * to stop them. Each emote item checks Main.in_gang and that the player is not in or entering a
 * vehicle, clears any emote already running, unchecks Main.gangsterDrawItem, switches to unarmed
 * and starts the scenario in place. action_enabled and current_action then drive the help text in
 * OnTick, and they let the X key in OnKeyDown end the emote and check gangsterDrawItem again.
 * OnTick also stops emote_menu and Main.mainMenu from being shown together.
 */
using GTA;
using LemonUI;
using GTA.Math;
using GTA.Native;
using GTA.UI;
using System;
using System.Windows.Forms;
using System.Linq;
using LemonUI.Menus;

namespace GangModV1
{
    public class Emotes : Script
    {
        /// <summary>
        /// Public and static, so code outside this class can show it; its Back item hands over to
        /// Main.mainMenu.
        /// </summary>
        public static NativeMenu emote_menu = new NativeMenu("Emotes", "Play Emotes");

        LemonUI.ObjectPool pool = new LemonUI.ObjectPool();

        /// <summary>
        /// True while an emote scenario runs; it gates both the help text and the X key.
        /// </summary>
        bool action_enabled;

        /// <summary>
        /// Word shown in the help text, for example "Press X To Stop Smoking".
        /// </summary>
        string current_action = "nothing";
        public Emotes()
        {

            pool.Add(emote_menu);
            NativeItem smokeItem = new NativeItem("Smoke");
            NativeItem drinkItem = new NativeItem("Drink");
            NativeItem layItem = new NativeItem("Lay");
            NativeItem backItem = new NativeItem("~r~Back", "Back To Main Menu");

            emote_menu.Add(smokeItem);
            emote_menu.Add(drinkItem);
            emote_menu.Add(layItem);
            emote_menu.Add(backItem);

            backItem.Activated += (sender, e) =>
            {
                emote_menu.Visible = false;
                Main.mainMenu.Visible = true;
               
            };

            smokeItem.Activated += (sender, e) =>
            {
                if (!Main.in_gang)
                {
                    Notification.PostTicker("~r~You are not in gang to perfom this action", true, true);
                    return;
                }
                if (Game.Player.Character.IsInVehicle() || Game.Player.Character.IsEnteringVehicle)
                {
                    Notification.PostTicker("~r~You can't smoke while in vehicle", true, true);
                    return;
                }
                // A running emote is cleared first, so choosing another emote replaces it instead
                // of layering a second scenario on top.
                if (action_enabled)
                {
                    action_enabled = false;
                    // Clear all current tasks
                    Game.Player.Character.Task.ClearAllImmediately();
                }
                // gangsterDrawItem stays unchecked while the emote plays, and X checks it again.
                Main.gangsterDrawItem.Checked = false;


                Game.Player.Character.Weapons.Select(WeaponHash.Unarmed);
                action_enabled = true;
                current_action = "Smoking";
                // The scenario is started on the player's ped by handle, and the menu is hidden
                // right after.
                Function.Call(Hash.TASK_START_SCENARIO_IN_PLACE, Game.Player.Character.Handle, "WORLD_HUMAN_SMOKING", 0, true);

                
                emote_menu.Visible = false;


            };

            // Same checks and steps as Smoke, with the drinking scenario.
            drinkItem.Activated += (sender, e) =>
            {
                if (!Main.in_gang)
                {
                    Notification.PostTicker("~r~You are not in gang to perfom this action", true, true);
                    return;
                }
                if (Game.Player.Character.IsInVehicle() || Game.Player.Character.IsEnteringVehicle)
                {
                    Notification.PostTicker("~r~You can't drink while in vehicle", true, true);
                    return;
                }
                if (action_enabled)
                {
                    action_enabled = false;
                    // Clear all current tasks
                    Game.Player.Character.Task.ClearAllImmediately();
                }
                Main.gangsterDrawItem.Checked = false;
                Game.Player.Character.Weapons.Select(WeaponHash.Unarmed);


                action_enabled = true;
                current_action = "Drinking";
                Function.Call(Hash.TASK_START_SCENARIO_IN_PLACE, Game.Player.Character.Handle, "WORLD_HUMAN_DRINKING", 0, true);
                emote_menu.Visible = false;
                
            };

            // Same checks and steps as Smoke, with the sunbathing-on-back scenario.
            layItem.Activated += (sender, e) =>
            {
                if (!Main.in_gang)
                {
                    Notification.PostTicker("~r~You are not in gang to perfom this action", true, true);
                    return;
                }
                if (Game.Player.Character.IsInVehicle() || Game.Player.Character.IsEnteringVehicle)
                {
                    Notification.PostTicker("~r~You can't lay while in vehicle", true, true);
                    return;
                }
                if (action_enabled)
                {
                    action_enabled = false;
                    // Clear all current tasks
                    Game.Player.Character.Task.ClearAllImmediately();
                }
                Main.gangsterDrawItem.Checked = false;
                Game.Player.Character.Weapons.Select(WeaponHash.Unarmed);

                action_enabled = true;
                current_action = "Laying";

                Function.Call(Hash.TASK_START_SCENARIO_IN_PLACE, Game.Player.Character.Handle, "WORLD_HUMAN_SUNBATHE_BACK", 0, true);
                emote_menu.Visible = false;
                
            };

            Tick += OnTick;
            KeyDown += OnKeyDown;

        }
        private void OnTick(object sender, EventArgs e)
        {
            pool.Process();

            // When both menus are visible, emote_menu wins because it is checked first and hides
            // Main.mainMenu.
            if (emote_menu.Visible)
            {
                Main.mainMenu.Visible = false;
            }
            else if (Main.mainMenu.Visible)
            {
                emote_menu.Visible = false;
            }

            if (action_enabled)
            {
                // Reissued on every tick while action_enabled is true, so the prompt stays up for
                // as long as the emote lasts.
                GTA.UI.Screen.ShowHelpText("Press ~r~X~w~ To Stop " + current_action, -1, true);
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {

            // X does nothing unless an emote is running; when one is, it clears the ped's tasks
            // and resets the state OnTick reads.
            if (e.KeyCode == Keys.X && action_enabled)
            {
                Main.gangsterDrawItem.Checked = true;
                Game.Player.Character.Task.ClearAllImmediately();

                action_enabled = false;
                current_action = "nothing";
            }
        }


    }
}
