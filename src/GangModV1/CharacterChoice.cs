/*
 * Builds two LemonUI menus for choosing a gang and a gang model, then moves the player into the
 * chosen ped. Activating a gang on mainMenu hides it, fills characterMenu with that gang's Change
 * Character, Start and Back items, and spawns a preview ped at spawnPos. Change Character replaces
 * the preview with the next model in the gang's array. Start hands control of the player to the
 * preview ped through CHANGE_PLAYER_PED, deletes the old character, moves the new one to the
 * gang's spot, releases the menu camera and calls the gang's start method on Main. OnTick
 * processes the pool and reopens any menu that is hidden while its Enable flag is set.
 */
using GTA;
using LemonUI;
using LemonUI.Menus;
using GTA.Math;
using GTA.Native;
using GTA.UI;
using System;
using System.Drawing;
using System.Drawing.Text;
using Control = GTA.Control;
using GTA.Metadata;
namespace GangModV1
{
    /// <summary>
    /// Gang and character picker: mainMenu lists the gangs, and characterMenu lets the player cycle
    /// that gang's models and then start as the chosen one.
    /// </summary>
    public class CharacterChoice : Script
    {
        /// <summary>
        /// Each gang array holds three models, and index walks through them with wraparound, so the
        /// order here is the order the player cycles through them.
        /// </summary>
        string[] ballas_models = { "G_M_Y_BallaOrig_01", "G_M_Y_BallaEast_01", "G_F_Y_Ballas_01" };
        string[] fam_models = { "G_M_Y_FamCA_01", "G_M_Y_FamDNF_01", "G_F_Y_Families_01" };
        string[] vagos_models = { "g_m_y_mexgoon_01", "g_m_y_mexgoon_03", "g_m_y_mexgoon_02" };
        public static NativeMenu mainMenu;
        /// <summary>
        /// Both menus are registered in this pool, and OnTick must call Process on it every frame
        /// for either menu to draw or take input.
        /// </summary>
        LemonUI.ObjectPool pool;
        public static NativeMenu characterMenu;
        /// <summary>
        /// While true, OnTick makes characterMenu visible again whenever it is hidden; the gang
        /// items set it, and Start, Exit and Back clear it.
        /// </summary>
        bool EnableCharacterMenu = false;
        /// <summary>
        /// Position in the current gang's model array, shared by all three gangs; it is incremented
        /// before each use, so starting from 0 the first preview is the array's second entry.
        /// </summary>
        int index;

        /// <summary>
        /// The preview ped standing at spawnPos, or null when there is none; Start refuses to run
        /// while it is null.
        /// </summary>
        public static Ped currentPed = null;
        /// <summary>
        /// While true, OnTick keeps mainMenu shown; Back sets it, and the gang items, Start and
        /// Exit clear it.
        /// </summary>
        public static bool EnableMenu = false;
        /// <summary>
        /// Leaving the menus deactivates and deletes it, each step behind a null check, so the
        /// teardown also works when no camera was created.
        /// </summary>
        public static Camera menuCam;
        public static bool iscam = false;
        public static Vector3 camPos = new Vector3(-0.8413f, -1823.233f, 29.8482f);
        public static Vector3 camRot = new Vector3(0f, 0f, 100f);
        /// <summary>
        /// Every preview ped of every gang is created here with heading 220.6225.
        /// </summary>
        public static Vector3 spawnPos = new Vector3(-3.531f, -1821.032f, 29.5432f);

        public CharacterChoice()
        {
            pool = new LemonUI.ObjectPool();

            mainMenu = new LemonUI.Menus.NativeMenu("Gang Mod V1", "Choice Your Gang");
            mainMenu.Banner.Color = System.Drawing.Color.DarkCyan;
            mainMenu.BannerText.Color = System.Drawing.Color.White;

            characterMenu = new LemonUI.Menus.NativeMenu("Gang Mod V1", "Change Character");
            characterMenu.Banner.Color = System.Drawing.Color.DarkCyan;
            characterMenu.BannerText.Color = System.Drawing.Color.White;

            // Only menus added to the pool are drawn and receive input when OnTick processes it.
            pool.Add(mainMenu);
            pool.Add(characterMenu);

            // The ~p~, ~y~, ~g~ and ~r~ prefixes are game text colour codes that tint each label.
            NativeItem ballas = new NativeItem("~p~Ballas Gang");
            NativeItem vagos = new NativeItem("~y~Vagos Gang");
            NativeItem families = new NativeItem("~g~Families Gang");
            NativeItem exit = new NativeItem("~r~Exit");

            // Each gang's Change Character and Start items are created once and reused; activating
            // the gang on mainMenu adds them to characterMenu again each time.
            NativeItem ballas_crt = new NativeItem("~p~Change Character");
            NativeItem ballas_st = new NativeItem("~p~Start");

            // The old preview is deleted before the next one spawns, so only one preview exists at
            // a time. Example: index 1 becomes 2 and shows G_F_Y_Ballas_01; the next press makes
            // 3, which is out of range, so it wraps to 0 and shows G_M_Y_BallaOrig_01.
            ballas_crt.Activated += (sender, e) =>
            {
                if (currentPed != null) currentPed.Delete();
                index++;

                if (index >= (ballas_models.Length))
                {
                    index = 0;
                }

                Model model = new Model(ballas_models[index]);
                // Request starts loading the model before CreatePed uses it.
                model.Request();

                currentPed = World.CreatePed(model, spawnPos, 220.6225f);
                // Keeps the preview ped from reacting to world events while it is on show; Start
                // clears this before the switch.
                currentPed.BlockPermanentEvents = true;
            };
            // Shows a ticker and stops when no preview exists; otherwise it closes and empties the
            // menus, switches the player into the preview, deletes the old character, places the
            // new one, fades the screen, restores the gameplay camera and finally calls
            // Main.BallasStart.
            ballas_st.Activated += (sender, e) =>
            {
                if (currentPed == null)
                {
                    Notification.PostTicker("~r~Select Character First", true, true);
                    return;
                }
                // The old character is saved before the switch, because after CHANGE_PLAYER_PED,
                // Game.Player.Character returns the new ped, which the lines below rely on.
                Ped character = Game.Player.Character;

                // Close menus
                EnableMenu = false;
                EnableCharacterMenu = false;
                mainMenu.Visible = false;
                characterMenu.Visible = false;

                // Clear any remaining menu items
                characterMenu.Items.Clear();

                currentPed.BlockPermanentEvents = false;

                Function.Call(Hash.CHANGE_PLAYER_PED, Game.Player, currentPed, true, true); // player switch
                // Persistence stops the game from cleaning up the ped that is now the player.
                currentPed.IsPersistent = true;
                character.Delete();

                // currentPed is cleared once the ped belongs to the player, so the later null
                // check does not delete the player's new character.
                currentPed = null;

                Game.Player.Character.Position = new Vector3(94.5712f, -1953.054f, 20.7504f); // move player
                Game.Player.Character.Heading = 348.3791f; // set heading
                // Turning off invincibility and the position freeze lets the new character take
                // damage and move.
                Game.Player.Character.IsInvincible = false;
                Game.Player.Character.IsPositionFrozen = false;

                Screen.FadeOut(2000); // fade to black
                // Wait pauses this script for the 2000 ms of black screen, so the fade-in starts
                // only after the player has already been moved.
                Wait(2000); // wait for fade to complete
                Screen.FadeIn(2000); // fade back in

                if (currentPed != null)
                    currentPed.Delete();

                // Return the camera to gameplay
                iscam = false;
                // The radar comes back together with the gameplay camera.
                Function.Call(Hash.DISPLAY_RADAR, true);

                if (menuCam != null)
                    menuCam.IsActive = false;
                ScriptCameraDirector.StopRendering(false);

                if (menuCam != null)
                    menuCam.Delete();

                

                // Runs last, after the player, camera and menus are in their final state.
                Main.BallasStart();
            };
            NativeItem vagos_crt = new NativeItem("~y~Change Character");
            NativeItem vagos_st = new NativeItem("~y~Start");

            // Same cycle as the Ballas handler, stepping through vagos_models.
            vagos_crt.Activated += (sender, e) =>
            {
                if (currentPed != null) currentPed.Delete();
                index++;

                if (index >= (vagos_models.Length))
                {
                    index = 0;
                }

                Model model = new Model(vagos_models[index]);
                model.Request();

                currentPed = World.CreatePed(model, spawnPos, 220.6225f);
                currentPed.BlockPermanentEvents = true;
            };
            // Same steps as the Ballas Start, using the Vagos spawn point and heading and ending
            // with Main.VagosStart.
            vagos_st.Activated += (sender, e) =>
            {
                if (currentPed == null)
                {
                    Notification.PostTicker("~r~Select Character First", true, true);
                    return;
                }
                Ped character = Game.Player.Character;

                // Close menus
                EnableMenu = false;
                EnableCharacterMenu = false;
                mainMenu.Visible = false;
                characterMenu.Visible = false;

                // Clear any remaining menu items
                characterMenu.Items.Clear();

                currentPed.BlockPermanentEvents = false;

                Function.Call(Hash.CHANGE_PLAYER_PED, Game.Player, currentPed, true, true); // player switch
                currentPed.IsPersistent = true;
                character.Delete();

                currentPed = null;

                Game.Player.Character.Position = new Vector3(316.4034f, -2040.659f, 20.7942f); // move player
                Game.Player.Character.Heading = 4.4949f; // set heading
                Game.Player.Character.IsInvincible = false;
                Game.Player.Character.IsPositionFrozen = false;

                Screen.FadeOut(2000); // fade to black
                Wait(2000); // wait for fade to complete
                Screen.FadeIn(2000); // fade back in

                if (currentPed != null)
                    currentPed.Delete();

                // Return the camera to gameplay
                iscam = false;
                Function.Call(Hash.DISPLAY_RADAR, true);

                if (menuCam != null)
                    menuCam.IsActive = false;
                ScriptCameraDirector.StopRendering(false);

                if (menuCam != null)
                    menuCam.Delete();



                Main.VagosStart();
            };
            NativeItem families_crt = new NativeItem("~g~Change Character");
            NativeItem families_st = new NativeItem("~g~Start");

            // Same cycle as the Ballas handler, stepping through fam_models.
            families_crt.Activated += (sender, e) =>
            {
                if (currentPed != null) currentPed.Delete();
                index++;

                if (index >= (fam_models.Length))
                {
                    index = 0;
                }

                Model model = new Model(fam_models[index]);
                model.Request();

                currentPed = World.CreatePed(model, spawnPos, 220.6225f);
                currentPed.BlockPermanentEvents = true;
            };
            // Same steps as the Ballas Start, using the Families spawn point and heading and
            // ending with Main.FamiliesStart.
            families_st.Activated += (sender, e) =>
            {
               
                if (currentPed == null)
                {
                    Notification.PostTicker("~r~Select Character First", true, true);
                    return;
                }
                Ped character = Game.Player.Character;

                // Close menus
                EnableMenu = false;
                EnableCharacterMenu = false;
                mainMenu.Visible = false;
                characterMenu.Visible = false;

                // Clear any remaining menu items
                characterMenu.Items.Clear();

                currentPed.BlockPermanentEvents = false;

                Function.Call(Hash.CHANGE_PLAYER_PED, Game.Player, currentPed, true, true); // player switch
                currentPed.IsPersistent = true;
                character.Delete();

                currentPed = null;

                Game.Player.Character.Position = new Vector3(-198.7822f, -1672.5f, 33.9977f); // move player
                Game.Player.Character.Heading = 275.09f; // set heading
                Game.Player.Character.IsInvincible = false;
                Game.Player.Character.IsPositionFrozen = false;

                Screen.FadeOut(2000); // fade to black
                Wait(2000); // wait for fade to complete
                Screen.FadeIn(2000); // fade back in

                if (currentPed != null)
                    currentPed.Delete();

                // Return the camera to gameplay
                iscam = false;
                Function.Call(Hash.DISPLAY_RADAR, true);

                if (menuCam != null)
                    menuCam.IsActive = false;
                ScriptCameraDirector.StopRendering(false);

                if (menuCam != null)
                    menuCam.Delete();



                Main.FamiliesStart();
            };
            // One Back item is shared by all three gangs, so each gang item adds this same
            // instance to characterMenu.
            NativeItem back = new NativeItem("~r~Back");

            // Fills characterMenu with this gang's items each time; Back clears them, so the items do
            // not pile up.
            ballas.Activated += (sender, e) =>
            {
                // The flags are switched together with visibility, so OnTick keeps characterMenu
                // open and does not bring mainMenu back.
                EnableMenu = false;
                EnableCharacterMenu = true;
                mainMenu.Visible = false;
                characterMenu.Visible = true;
                characterMenu.Add(ballas_crt);
                characterMenu.Add(ballas_st);
                characterMenu.Add(back);
                // With index at 0 after Back, the first preview here is G_M_Y_BallaEast_01, the
                // array's second entry.
                index++;

                if (index >= (ballas_models.Length))
                {
                    index = 0;
                }

                Model model = new Model(ballas_models[index]);
                model.Request();

                currentPed = World.CreatePed(model, spawnPos, 220.6225f);
                currentPed.BlockPermanentEvents = true;
            };
            // Same as the Ballas item, using the Vagos items and vagos_models.
            vagos.Activated += (sender, e) =>
            {
                EnableMenu = false;
                EnableCharacterMenu = true;
                mainMenu.Visible = false;
                characterMenu.Visible = true;
                characterMenu.Add(vagos_crt);
                characterMenu.Add(vagos_st);
                characterMenu.Add(back);
                index++;

                if (index >= (vagos_models.Length))
                {
                    index = 0;
                }

                Model model = new Model(vagos_models[index]);
                model.Request();

                currentPed = World.CreatePed(model, spawnPos, 220.6225f);
                currentPed.BlockPermanentEvents = true;
            };
            // Same as the Ballas item, using the Families items and fam_models.
            families.Activated += (sender, e) =>
            {
                EnableMenu = false;
                EnableCharacterMenu = true;
                mainMenu.Visible = false;
                characterMenu.Visible = true;
                characterMenu.Add(families_crt);
                characterMenu.Add(families_st);
                characterMenu.Add(back);
                index++;

                if (index >= (fam_models.Length))
                {
                    index = 0;
                }

                Model model = new Model(fam_models[index]);
                model.Request();

                currentPed = World.CreatePed(model, spawnPos, 220.6225f);
                currentPed.BlockPermanentEvents = true;
            };

            // Leaves without changing character: it closes mainMenu, fades the screen, unfreezes
            // the current character and makes it vulnerable again, deletes any preview and
            // releases the menu camera. characterMenu is not touched, because Exit appears only on
            // mainMenu.
            exit.Activated += (sender, e) =>
            {
                EnableMenu = false;
                EnableCharacterMenu = false;
                mainMenu.Visible = false;


                Screen.FadeOut(2000); // fade to black
                Wait(2000); // wait for fade to complete
                Screen.FadeIn(2000); // fade back in               



                Game.Player.Character.IsInvincible = false;
                Game.Player.Character.IsPositionFrozen = false;
                if (currentPed != null)
                    currentPed.Delete();

                // Return the camera to gameplay
                iscam = false;
                Function.Call(Hash.DISPLAY_RADAR, true);

                if (menuCam != null)
                    menuCam.IsActive = false;
                ScriptCameraDirector.StopRendering(false);

                if (menuCam != null)
                    menuCam.Delete();
            };
            // Clears this gang's items so another gang can fill characterMenu, and EnableMenu brings
            // mainMenu back on the next tick.
            back.Activated += (sender, e) =>
            {
                // Resetting index makes the next gang start its cycle fresh, first showing its
                // second model.
                if(index != 0)
                {
                    index = 0;
                }

                if (currentPed != null)
                    currentPed.Delete();

                characterMenu.Visible = false;
                EnableCharacterMenu = false;
                EnableMenu = true;

                characterMenu.Items.Clear();
                
            };
            // mainMenu items are added only once and, unlike characterMenu's items, are never
            // cleared.
            mainMenu.Add(ballas);
            mainMenu.Add(vagos);
            mainMenu.Add(families);
            mainMenu.Add(exit);

            Tick += OnTick;
            // Abort cleanup gives the view back to the gameplay camera if the script stops while
            // the menu camera is active.
            Aborted += OnAborted;
        }

        /// <summary>
        /// Releases only the camera and restores the gameplay view; any preview ped is left as it
        /// is.
        /// </summary>
        private void OnAborted(object sender, EventArgs e)
        {
            iscam = false;
            if (menuCam != null)
                menuCam.IsActive = false;
            ScriptCameraDirector.StopRendering(false);

            if (menuCam != null)
                menuCam.Delete();
        }

        /// <summary>
        /// pool.Process draws the menus and handles their input. The two checks then reopen a menu
        /// that is hidden while its flag is set, which is how Back's EnableMenu shows mainMenu on
        /// the next tick.
        /// </summary>
        private void OnTick(object sender, EventArgs e)
        {
            pool.Process();
            if (!mainMenu.Visible && EnableMenu)
            {
                mainMenu.Visible = true;
            }
            if (!characterMenu.Visible && EnableCharacterMenu)
            {
                characterMenu.Visible = true;
            }
        }
    }
}
