using GTA;
using LemonUI;
using GTA.Native;
using GTA.UI;
using System;
using System.Windows.Forms;
using LemonUI.Menus;

namespace GangModV1
{
    /// <summary>
    /// Control Homies: aiming at a ped of the joined gang and pressing E recruits it into
    /// Main.recruited, and the same on a recruit dismisses it. Follow Me lets Main give the
    /// recruits their follow tasks.
    /// </summary>
    public class Recruited1 : Script
    {
        public static NativeMenu homies_menu = new NativeMenu("Homies", "Control Homies");
        public static NativeCheckboxItem followcheck = new NativeCheckboxItem("Follow Me", true);

        LemonUI.ObjectPool pool = new LemonUI.ObjectPool();

        public Recruited1()
        {
            pool.Add(homies_menu);
            homies_menu.Add(followcheck);
            // Unchecked, the recruits stop where they are; Main only re-issues follow tasks while
            // it is checked.
            followcheck.CheckboxChanged += (sender, e) =>
            {
                if (!followcheck.Checked)
                {
                    foreach (Ped buddy in Main.recruited)
                        buddy.Task.ClearAll();
                }
            };
            Tick += OnTick;
            KeyDown += OnKeyDown;
        }

        private void OnTick(object sender, EventArgs e)
        {
            pool.Process();

            // As with the emote menu, homies_menu wins when both menus are visible.
            if (homies_menu.Visible)
            {
                Main.mainMenu.Visible = false;
            }
            else if (Main.mainMenu.Visible)
            {
                homies_menu.Visible = false;
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            Ped ped = Game.Player.TargetedEntity as Ped;
            if (e.KeyCode != Keys.E || ped == null || !ped.Exists() || ped.IsDead || ped == Mission.npc)
                return;
            if (!Main.in_gang)
            {
                Notification.PostTicker("~r~You are not in gang to perfom this action", true, true);
                return;
            }
            string group = Main.respect_ballas ? "AMBIENT_GANG_BALLAS" : Main.respect_families ? "AMBIENT_GANG_FAMILY" : "AMBIENT_GANG_MEXICAN";
            if (Main.recruited.Contains(ped))
            {
                ped.LeaveGroup();
                ped.AttachedBlip?.Delete();
                ped.RelationshipGroup = new RelationshipGroup(Function.Call<int>(Hash.GET_HASH_KEY, group));
                ped.IsPersistent = false;
                ped.Task.Wander(40000f, false);
                ped.MarkAsNoLongerNeeded();
                Main.recruited.Remove(ped);
                Notification.PostTicker("~r~Homie dismissed", true, true);
            }
            else if (Mission.GangModels().Contains(ped.Model))
            {
                ped.IsPersistent = true;
                ped.Task.ClearAll();
                Game.Player.Character.PedGroup.Add(ped, false);
                ped.RelationshipGroup = Game.Player.Character.RelationshipGroup;
                Blip blip = ped.AddBlip();
                blip.Scale = 0.7f;
                blip.Color = BlipColor.Green;
                blip.Name = "Homie";
                Main.recruited.Add(ped);
                Notification.PostTicker("~g~Homie recruited", true, true);
            }
        }
    }
}
