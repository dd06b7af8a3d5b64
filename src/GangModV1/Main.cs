/*
 * Runs the gang mod's entry script. It places a start marker and blip at a fixed spot, and
 * pressing E there hands control to CharacterChoice's camera and menus. One of the three Start
 * methods puts the mod into gang mode by filling shared static state: in_gang, one respect flag,
 * the zone blips and the relationship levels. OnTick then reads that state every frame to run
 * respect upkeep, keep recruits following and send same-group peds at the player's target. The
 * Leave Gang item undoes it all: it deletes entities kept by Mission and VehicleSpawn, releases
 * recruits and restores the start blip and marker.
 */
using System;
using System.Collections.Generic;
using GTA;
using GTA.Math;
using GTA.Native;
using GTA.UI;
using LemonUI;
using LemonUI.Menus;
using LemonUI.Elements;
using System.Drawing;
using System.Windows.Forms;
using static GTA.Game;
using static GTA.GameplayCamera;
using static GTA.World;
using Screen = GTA.UI.Screen;

namespace GangModV1
{
    /// <summary>
    /// ScriptHookVDotNet script whose constructor attaches OnTick to Tick and OnKeyDown to KeyDown.
    /// The static fields below are read and changed by other classes between ticks.
    /// </summary>
    public class Main : GTA.Script
    {
        /// <summary>
        /// Checked first in the constructor and in OnTick. If it is true when the script is
        /// constructed, no handlers, blip or menu items are set up at all.
        /// </summary>
        public static bool ModDisable = false;

        /// <summary>
        /// Peds the player has recruited. OnTick re-orders idle ones to follow, and the Leave Gang
        /// handler releases each one and then empties the list.
        /// </summary>
        public static List<Ped> recruited = new List<Ped>();
        /// <summary>
        /// Holds the three zone area blips that each Start method adds; the Leave Gang handler
        /// deletes them and then clears the list.
        /// </summary>
        public static List<Blip> zoneBlips = new List<Blip>();
        /// <summary>
        /// Gang menu opened with GangModConfigFile.menu_key. It is registered in this script's
        /// pool, and whichever Start method runs sets its banner colours.
        /// </summary>
        public static NativeMenu mainMenu = new NativeMenu("Gang Mod V1", "Manage Your Gang");
        /// <summary>
        /// Drives GangAimDraw.aim_enable; its handler refuses any change and unchecks it while
        /// in_gang is false.
        /// </summary>
        public static NativeCheckboxItem gangsterAimItem;
        /// <summary>
        /// Drives GangDraw.enable_wponback under the same in_gang guard as the aim checkbox.
        /// </summary>
        public static NativeCheckboxItem gangsterDrawItem;
        public static NativeItem homiesItem;
        public static NativeItem emotesItem;
        public static NativeListItem<string> List;
        public static NativeListItem<string> List2;
        /// <summary>
        /// Stays true until a Start method sets it false. While it is true, OnTick draws the start
        /// marker and the E prompt; Leave Gang sets it back to true.
        /// </summary>
        public static bool showMarker = true;
        public static bool perm = true;
        /// <summary>
        /// Gates the menu key, the checkbox handlers, the respect calls and the dog and member
        /// loops in OnTick. While it is true, the E entry in OnKeyDown is blocked.
        /// </summary>
        public static bool in_gang = false;
        /// <summary>
        /// Each Start method sets one of these three flags. While in_gang is true, OnTick calls the
        /// matching GangRespect pair every tick, and Leave Gang reads the flags to regroup recruits
        /// before resetting all three.
        /// </summary>
        public static bool respect_ballas = false;
        public static bool respect_families = false;
        public static bool respect_vagos = false;

        public static List<Model> famPedModels = new List<Model>
        {
            PedHash.Famca01GMY,
            PedHash.Famdnf01GMY,
            PedHash.Famfor01GMY
        };

        public static List<Model> ballasPedModels = new List<Model>
        {
            PedHash.BallaEast01GMY,
            PedHash.BallaOrig01GMY,
            PedHash.BallaSout01GMY
        };
        public static List<Model> vagosPedModels = new List<Model>
        {
            PedHash.MexGoon01GMY,
            PedHash.MexGoon02GMY,
            PedHash.MexGoon03GMY
        };
        //pool objects to apply  everything and make it useable
        private ObjectPool pool = new ObjectPool();

        /// <summary>
        /// Raised when the player dies while in a gang. OnTick clears it when it starts the
        /// fade-in, so each recorded death gets one fade-in.
        /// </summary>
        private bool playerDied;
        /// <summary>
        /// Start-point blips. The constructor adds one and a Start method deletes and clears them;
        /// Leave Gang deletes them and adds a fresh one at the same spot.
        /// </summary>
        public static List<Blip> joinBlips = new List<Blip>();
        /// <summary>
        /// Registers the handlers, places the start blip and builds mainMenu with its item
        /// handlers. Adding the menu to the pool at the end is what lets OnTick's pool.Process draw
        /// it.
        /// </summary>
        public Main()
        {
            //Mod Disable Function For Compatibility
            if (ModDisable)
                return;

            Notification.PostTicker("~b~Gang Mod V1:~w~\n\n~b~Mod Version~w~: 1.30\n~w~CURRENT UPDATE: Gang Vehicles Spawn" + "\n\n~b~Loaded By ~y~KESTREL", true, true);
            //event handling
            Tick += OnTick;
            KeyDown += OnKeyDown;
            // This vector is repeated in the Leave Gang handler, OnTick and OnKeyDown. The blip,
            // the marker, the prompt and the E check only line up while every copy holds the same
            // value.
            Blip joinBlip = World.CreateBlip(new Vector3(0.4408f, -1824.528f, 29.5366f));
            joinBlip.Sprite = (BlipSprite)140;
            joinBlip.Color = (BlipColor)37;
            joinBlip.Name = "Start - Gang";
            joinBlips.Add(joinBlip);
            //create more instructions
            gangsterAimItem = new NativeCheckboxItem("Gangster Aim", "Weapon Draw ( GANG WEAPON HOLD ANIMATION )", false);
            gangsterDrawItem = new NativeCheckboxItem("Gangster Draw", "Weapon Draw ( GANG WEAPON PULL OUT ANIMATION )", false);
            homiesItem = new LemonUI.Menus.NativeItem("Control Homies >>", "Manage & Control Homies");
            homiesItem.RightBadge = new LemonUI.Elements.ScaledTexture("commonmenu", "shop_new_star");
            emotesItem = new LemonUI.Menus.NativeItem("Emotes >>", "Play Emotes");
            emotesItem.RightBadge = new LemonUI.Elements.ScaledTexture("commonmenu", "shop_new_star");

            var Exit = new NativeItem("~r~Leave Gang", "Leave The Gang");

            //Add Instructional Buttons in Menu
            mainMenu.Add(gangsterAimItem);
            mainMenu.Add(gangsterDrawItem);
            mainMenu.Add(homiesItem);
            mainMenu.Add(emotesItem);
            mainMenu.Add(Exit);

            // Hides this menu before showing Recruited1.homies_menu so the two are not drawn at
            // once.
            homiesItem.Activated += (sender, e) =>
            {
                //go to homies menu
                mainMenu.Visible = false;
                Recruited1.homies_menu.Visible = true;
            };
            // Same swap as the homies item, but to Emotes.emote_menu.
            emotesItem.Activated += (sender, e) =>
            {
                //go to emotes menu
                mainMenu.Visible = false;
                Emotes.emote_menu.Visible = true;
            };
            //Exit Gang With Cleaning Everything
            Exit.Activated += (sender, e) =>
            {
                if (Mission.running)
                {
                    Notification.PostTicker("~r~You are currently in mission" + "\nyou can't leave gang while in mission", true, true);
                    return;
                }
                if (LS_FactionWarfare.RiotingMission.IsMissionPlaying)
                {
                    Notification.PostTicker("~r~You are currently in rioting mission" + "\nyou can't leave gang while in mission", true, true);
                    return;
                }
                // Hidden only after both mission checks pass, so a refused leave keeps the menu
                // open.
                mainMenu.Visible = false;

                // The gang vehicle's blip is deleted before the vehicle itself, and the field is
                // set to null afterwards.
                if (VehicleSpawn.vh != null)
                {
                    if (VehicleSpawn.vh.AttachedBlip != null)
                    {
                        VehicleSpawn.vh.AttachedBlip.Delete();
                    }
                    VehicleSpawn.vh.Delete();
                    VehicleSpawn.vh = null;
                }
                // Deleted here; the list itself is cleared further down, together with zoneBlips.
                foreach (Blip i in joinBlips)
                {
                    if (i != null && i.Exists())
                    {
                        i.Delete();
                    }
                }
                // Only entities that still exist are deleted, and these Mission lists are not
                // emptied here.
                foreach (Ped i in Mission.cops)
                {
                    if (i != null && i.Exists())
                    {
                        i.Delete();
                    }
                }
                foreach (Vehicle i in Mission.policeCars)
                {
                    if (i != null && i.Exists())
                    {
                        i.Delete();
                    }
                }
                foreach (Ped i in Mission.managers)
                {
                    if (i != null && i.Exists())
                    {
                        i.Delete();
                    }
                }
                // Mission.boss and Mission.npc are deleted through their attached blips without an
                // existence check, so both are expected to still carry a blip here.
                if (Mission.boss != null)
                {
                    Mission.boss.AttachedBlip.Delete();
                    Mission.boss.Delete();
                }
                if (Mission.npc != null)
                {
                    Mission.npc.AttachedBlip.Delete();
                    Mission.npc.Delete();
                }
                // Each homie's blip is removed, when both the ped and the blip exist, before the
                // ped is deleted.
                foreach (Ped i in Mission.homies)
                {
                    if (i != null && i.Exists() && i.AttachedBlip != null && i.AttachedBlip.Exists())
                    {
                        i.AttachedBlip.Delete();
                    }
                    i.Delete();
                }

                // Group hashes for the three ambient gangs, looked up by name through GET_HASH_KEY
                // each time the handler runs.
                int ballasRelationshipGroup = Function.Call<int>(Hash.GET_HASH_KEY, "AMBIENT_GANG_BALLAS");
                int mexicanRelationshipGroup = Function.Call<int>(Hash.GET_HASH_KEY, "AMBIENT_GANG_MEXICAN");
                int familyRelationshipGroup = Function.Call<int>(Hash.GET_HASH_KEY, "AMBIENT_GANG_FAMILY");
                Ped player = Game.Player.Character;
                // Each native call sets one direction only, so every gang gets level 2 both toward
                // the player's group and back. All three gangs get the same level, whichever gang
                // was joined.
                Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 2, ballasRelationshipGroup, player.RelationshipGroup.Hash);
                Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 2, player.RelationshipGroup.Hash, ballasRelationshipGroup);
                Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 2, mexicanRelationshipGroup, player.RelationshipGroup.Hash);
                Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 2, player.RelationshipGroup.Hash, mexicanRelationshipGroup);
                Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 2, familyRelationshipGroup, player.RelationshipGroup.Hash);
                Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 2, player.RelationshipGroup.Hash, familyRelationshipGroup);
                foreach (Blip i in zoneBlips)
                {
                    if (i != null && i.Exists())
                    {
                        i.Delete();
                    }
                }
                // Gang peds within 200 units get BlockPermanentEvents turned off. The whole-world
                // pass at the end does the same through the native group hash.
                foreach (Ped ped in World.GetNearbyPeds(Game.Player.Character.Position, 200f))
                {
                    if (ped != null && ped.Exists() && !ped.IsDead && ped != Game.Player.Character)
                    {
                        if (ped.RelationshipGroup == mexicanRelationshipGroup || ped.RelationshipGroup == ballasRelationshipGroup || ped.RelationshipGroup == familyRelationshipGroup)
                        {
                            ped.BlockPermanentEvents = false;
                        }
                    }
                }
                // Recruits are released while in_gang and the respect flags still hold their gang
                // values, because the regroup checks below read them. Those flags are reset only
                // after this loop.
                if (recruited.Count > 0)
                {
                    foreach (Ped buddy in recruited)
                    {
                        if (buddy.Exists() && buddy != null && buddy.Exists())
                        {
                            //delete all clips,remove from group,activate peds perms, clear tasks and markasnolongerneeded                        
                            buddy.LeaveGroup();
                            buddy.IsPersistent = false;
                            buddy.Task.ClearAllImmediately();
                            buddy.AttachedBlip?.Delete();
                            buddy.Task.Wander(40000f, false);
                            buddy.MarkAsNoLongerNeeded();
                            // Moves each recruit into the ambient group of the gang that was
                            // joined. The checks run vagos, then families, then ballas, so if
                            // several flags were set the ballas group would be the one kept.
                            if (respect_vagos == true && in_gang == true)
                            {
                                buddy.RelationshipGroup = new RelationshipGroup(mexicanRelationshipGroup);
                            }
                            if (respect_families == true && in_gang == true)
                            {
                                buddy.RelationshipGroup = new RelationshipGroup(familyRelationshipGroup);
                            }
                            if (respect_ballas == true && in_gang == true)
                            {
                                buddy.RelationshipGroup = new RelationshipGroup(ballasRelationshipGroup);
                            }
                        }
                    }
                }
                // Emptied in every case, including when some recruits no longer existed.
                recruited.Clear();
                showMarker = true;
                respect_ballas = false;
                respect_families = false;
                respect_vagos = false;
                in_gang = false;
                // The blip lists are emptied only after every blip in them has been deleted.
                // Clearing them first would leave map blips that nothing points to any more.
                joinBlips.Clear();
                zoneBlips.Clear();
                // Recreates the constructor's start blip. Because showMarker was set true above,
                // the marker and E prompt return on the next tick.
                Blip startBlip = World.CreateBlip(new Vector3(0.4408f, -1824.528f, 29.5366f));
                startBlip.Sprite = (BlipSprite)140;
                startBlip.Color = (BlipColor)37;
                startBlip.Name = "Start - Gang";
                joinBlips.Add(startBlip);
                //count block count of player squad member and turn flag to false so decision player autodecides
                Ped[] allPeds = World.GetAllPeds();
                if (allPeds == null)
                { return; }
                foreach (Ped ped in allPeds)
                {
                    //If there's no ped then go to the next spot
                    if (ped == null || !ped.Exists() || ped.IsDead || (ped == Game.Player.Character))
                    {
                        continue;
                    }
                    int groupId = Function.Call<int>(Hash.GET_PED_RELATIONSHIP_GROUP_HASH, ped.Handle);
                    if (groupId == ballasRelationshipGroup || groupId == familyRelationshipGroup || groupId == mexicanRelationshipGroup)
                    {
                        ped.BlockPermanentEvents = false;
                    }
                }
            };
            // Both checkbox handlers keep their flag in step with the box, but only while in_gang
            // is true. Otherwise they post a ticker and force the box back to unchecked, leaving
            // the flag unchanged.
            gangsterAimItem.CheckboxChanged += (sender, e) =>
            {
                if (in_gang == false)
                {
                    GTA.UI.Notification.PostTicker("~r~You are not in gang to perfom this action", true, true);
                    gangsterAimItem.Checked = false;
                    return;
                }
                if (gangsterAimItem.Checked)
                    GangAimDraw.aim_enable = true;
                else
                    GangAimDraw.aim_enable = false;
            };
            gangsterDrawItem.CheckboxChanged += (sender, e) =>
            {
                if (in_gang == false)
                {
                    GTA.UI.Notification.PostTicker("~r~You are not in gang to perfom this action", true, true);
                    gangsterDrawItem.Checked = false;
                    return;
                }
                if (gangsterDrawItem.Checked)
                    GangDraw.enable_wponback = true;
                else
                    GangDraw.enable_wponback = false;
            };
            //pool replenish and visible
            pool.Add(mainMenu);
        }
        /// <summary>
        /// First of three Start methods that differ only in gang flag, relationship pairs, banner
        /// colours, NPC spawn and messages. Each one deletes the start blip, draws all three zone
        /// blips and replaces the player's weapons. It sets level 0 between the player and the
        /// joined gang, and level 5 between the joined gang and each rival and between the player
        /// and each rival.
        /// </summary>
        public static void BallasStart()
        {
            Vector3 FamiliesZoneCenter = new Vector3(-184.0647f, -1588.825f, 34.735f);
            Vector3 VagosZoneCenter = new Vector3(324.8124f, -2017.966f, 21.3121f);
            Vector3 BallasZoneCenter = new Vector3(19.4547f, -1867.086f, 23.4146f);
            Notification.PostTicker("You have joined the ~p~ballas gang" + "\n\n~y~You have full control of the gang", true, true);
            Notification.PostTicker("Your ~r~rival gangs~w~ is ~g~Families~w~ and ~y~Vagos", true, true);
            // Clearing showMarker stops the marker and prompt from the next tick, and setting
            // in_gang enables the menu key and OnTick's gang logic.
            showMarker = false;
            in_gang = true;
            respect_ballas = true;
            // The start blip is removed while in a gang; Leave Gang recreates it.
            foreach (Blip i in joinBlips)
            {
                if (i != null && i.Exists())
                {
                    i.Delete();
                }
            }
            joinBlips.Clear();
            // Ballas and Families zones use radius 170 and Vagos 140. All three Start methods use
            // the same centres and radii, so the map looks the same whichever gang is joined.
            float ballasRadius = 170.0f;
            float FamiliesRadius = 170.0f;
            float VagosRadius = 140.0f;
            // Create blips for each zone
            Blip ballasZoneBlip = World.CreateBlip(BallasZoneCenter, ballasRadius);
            ballasZoneBlip.Color = (BlipColor)50;
            ballasZoneBlip.Alpha = 128; // 50% transparency
            ballasZoneBlip.Name = "BALLAS_ZONE";

            Blip FamiliesZoneBlip = World.CreateBlip(FamiliesZoneCenter, FamiliesRadius);
            FamiliesZoneBlip.Color = BlipColor.Green;
            FamiliesZoneBlip.Alpha = 128; // 50% transparency
            FamiliesZoneBlip.Name = "FAMILIES_ZONE";

            Blip VagosZoneBlip = World.CreateBlip(VagosZoneCenter, VagosRadius);
            VagosZoneBlip.Color = (BlipColor)66;
            VagosZoneBlip.Alpha = 128; // 50% transparency
            VagosZoneBlip.Name = "VAGOS_ZONE";
            // The zone blips go into zoneBlips, which the Leave Gang item clears.
            zoneBlips.Add(ballasZoneBlip);
            zoneBlips.Add(FamiliesZoneBlip);
            zoneBlips.Add(VagosZoneBlip);

            //clears all weapons and gives the starter weapons
            Game.Player.Character.Weapons.RemoveAll();
            WeaponHash[] starterWeapons = new WeaponHash[]
            {
                WeaponHash.MiniSMG,          // Mini SMG
                WeaponHash.Knife,            // Knife
                WeaponHash.Pistol            // Pistol
            };
            foreach (WeaponHash weapon in starterWeapons)
            {
                Game.Player.Character.Weapons.Give(weapon, 500, true, true);
            }
            Ped player = Game.Player.Character;
            int familyRelationshipGroup = Function.Call<int>(Hash.GET_HASH_KEY, "AMBIENT_GANG_FAMILY");
            int ballasRelationshipGroup = Function.Call<int>(Hash.GET_HASH_KEY, "AMBIENT_GANG_BALLAS");
            int mexicanRelationshipGroup = Function.Call<int>(Hash.GET_HASH_KEY, "AMBIENT_GANG_MEXICAN");
            // The pairs are one-way, so each relationship is set twice. The two rival gangs'
            // relationship with each other is left as it was.
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 0, ballasRelationshipGroup, player.RelationshipGroup.Hash);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 0, player.RelationshipGroup.Hash, ballasRelationshipGroup);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, ballasRelationshipGroup, familyRelationshipGroup);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, familyRelationshipGroup, ballasRelationshipGroup);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, ballasRelationshipGroup, mexicanRelationshipGroup);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, mexicanRelationshipGroup, ballasRelationshipGroup);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, player.RelationshipGroup.Hash, familyRelationshipGroup);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, familyRelationshipGroup, player.RelationshipGroup.Hash);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, player.RelationshipGroup.Hash, mexicanRelationshipGroup);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, mexicanRelationshipGroup, player.RelationshipGroup.Hash);
            //Start aim animations with menu enabled as visited
            gangsterAimItem.Checked = true;
            gangsterDrawItem.Checked = true;
            // The banner colours mark the joined gang; all three Start methods use alpha 220.
            mainMenu.Banner.Color = Color.FromArgb(220, 120, 0, 180);
            mainMenu.BannerText.Color = Color.White;

            //npc spawn and some realtime guide
            Mission.SpawnNPC(new Vector3(85.5581f, -1959.667f, 21.1217f), 3.8419f);
            // The help text shows the configured menu key's name and stays up for 13000 ms.
            Screen.ShowHelpText("~p~Gang Mod V1:\n~w~For Recruitment Aim At Homie And Same Thing With Dismissing\n\nPress ~b~" + GangModConfigFile.menu_key + "~w~ To Open Gang Menu\n\n~o~Gang Mod V2 Available In Discord", 13000);
        }
        /// <summary>
        /// Same steps as BallasStart, with the mexican group as the joined gang and Families and
        /// Ballas as its rivals; it sets respect_vagos and uses black banner text.
        /// </summary>
        public static void VagosStart()
        {
            Vector3 FamiliesZoneCenter = new Vector3(-184.0647f, -1588.825f, 34.735f);
            Vector3 VagosZoneCenter = new Vector3(324.8124f, -2017.966f, 21.3121f);
            Vector3 BallasZoneCenter = new Vector3(19.4547f, -1867.086f, 23.4146f);
            Notification.PostTicker("You have joined the ~y~vagos gang" + "\n\n~y~You have full control of the gang", true, true);
            Notification.PostTicker("Your ~r~rival gangs~w~ is ~g~Families~w~ and ~p~Ballas", true, true);
            showMarker = false;
            in_gang = true;
            respect_vagos = true;
            foreach (Blip i in joinBlips)
            {
                if (i != null && i.Exists())
                {
                    i.Delete();
                }
            }
            joinBlips.Clear();
            float ballasRadius = 170.0f;
            float FamiliesRadius = 170.0f;
            float VagosRadius = 140.0f;
            // Create blips for each zone
            Blip ballasZoneBlip = World.CreateBlip(BallasZoneCenter, ballasRadius);
            ballasZoneBlip.Color = (BlipColor)50;
            ballasZoneBlip.Alpha = 128; // 50% transparency
            ballasZoneBlip.Name = "BALLAS_ZONE";

            Blip FamiliesZoneBlip = World.CreateBlip(FamiliesZoneCenter, FamiliesRadius);
            FamiliesZoneBlip.Color = BlipColor.Green;
            FamiliesZoneBlip.Alpha = 128; // 50% transparency
            FamiliesZoneBlip.Name = "FAMILIES_ZONE";

            Blip VagosZoneBlip = World.CreateBlip(VagosZoneCenter, VagosRadius);
            VagosZoneBlip.Color = (BlipColor)66;
            VagosZoneBlip.Alpha = 128; // 50% transparency
            VagosZoneBlip.Name = "VAGOS_ZONE";
            zoneBlips.Add(ballasZoneBlip);
            zoneBlips.Add(FamiliesZoneBlip);
            zoneBlips.Add(VagosZoneBlip);
            //clears all weapons and gives the starter weapons
            Game.Player.Character.Weapons.RemoveAll();
            WeaponHash[] starterWeapons = new WeaponHash[]
            {
                WeaponHash.MiniSMG,          // Mini SMG
                WeaponHash.Knife,            // Knife
                WeaponHash.Pistol            // Pistol
            };
            foreach (WeaponHash weapon in starterWeapons)
            {
                Game.Player.Character.Weapons.Give(weapon, 500, true, true);
            }
            Ped player = Game.Player.Character;
            int familyRelationshipGroup = Function.Call<int>(Hash.GET_HASH_KEY, "AMBIENT_GANG_FAMILY");
            int ballasRelationshipGroup = Function.Call<int>(Hash.GET_HASH_KEY, "AMBIENT_GANG_BALLAS");
            int mexicanRelationshipGroup = Function.Call<int>(Hash.GET_HASH_KEY, "AMBIENT_GANG_MEXICAN");
            // Gives the mexican group level 0 with the player and level 5 with the other two
            // gangs, and gives the player level 5 with Ballas and Families.
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 0, mexicanRelationshipGroup, player.RelationshipGroup.Hash);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 0, player.RelationshipGroup.Hash, mexicanRelationshipGroup);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, mexicanRelationshipGroup, familyRelationshipGroup);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, familyRelationshipGroup, mexicanRelationshipGroup);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, mexicanRelationshipGroup, ballasRelationshipGroup);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, ballasRelationshipGroup, mexicanRelationshipGroup);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, player.RelationshipGroup.Hash, ballasRelationshipGroup);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, ballasRelationshipGroup, player.RelationshipGroup.Hash);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, player.RelationshipGroup.Hash, familyRelationshipGroup);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, familyRelationshipGroup, player.RelationshipGroup.Hash);
            //Start aim animations with menu enabled as visited
            gangsterAimItem.Checked = true;
            gangsterDrawItem.Checked = true;
            mainMenu.Banner.Color = Color.FromArgb(220, 230, 190, 0);
            mainMenu.BannerText.Color = Color.Black;
            //ped  and some realtime guide
            Mission.SpawnNPC(new Vector3(342.2992f, -2064.597f, 20.9364f), 320.9631f);
            Screen.ShowHelpText("~y~Gang Mod V1:\n~w~For Recruitment Aim At Homie And Same Thing With Dismissing\n\nPress ~b~" + GangModConfigFile.menu_key + "~w~ To Open Gang Menu\n\n~o~Gang Mod V2 Available In Discord", 13000);
        }
        /// <summary>
        /// Same steps as BallasStart, with the family group as the joined gang and Ballas and Vagos
        /// as its rivals; it sets respect_families.
        /// </summary>
        public static void FamiliesStart()
        {
            Vector3 FamiliesZoneCenter = new Vector3(-184.0647f, -1588.825f, 34.735f);
            Vector3 BallasZoneCenter = new Vector3(19.4547f, -1867.086f, 23.4146f);
            Vector3 VagosZoneCenter = new Vector3(324.8124f, -2017.966f, 21.3121f);
            Notification.PostTicker("You have joined the ~g~families gang" + "\n\n~y~You have full control of the gang", true, true);
            Notification.PostTicker("Your ~r~rival gangs~w~ is ~y~Vagos~w~ and ~p~Ballas", true, true);
            showMarker = false;
            in_gang = true;
            respect_families = true;
            foreach (Blip i in joinBlips)
            {
                if (i != null && i.Exists())
                {
                    i.Delete();
                }
            }
            joinBlips.Clear();
            float ballasRadius = 170.0f;
            float FamiliesRadius = 170.0f;
            float VagosRadius = 140.0f;
            // Create blips for each zone
            Blip ballasZoneBlip = World.CreateBlip(BallasZoneCenter, ballasRadius);
            ballasZoneBlip.Color = (BlipColor)50;
            ballasZoneBlip.Alpha = 128; // 50% transparency
            ballasZoneBlip.Name = "BALLAS_ZONE";

            Blip FamiliesZoneBlip = World.CreateBlip(FamiliesZoneCenter, FamiliesRadius);
            FamiliesZoneBlip.Color = BlipColor.Green;
            FamiliesZoneBlip.Alpha = 128; // 50% transparency
            FamiliesZoneBlip.Name = "FAMILIES_ZONE";

            Blip VagosZoneBlip = World.CreateBlip(VagosZoneCenter, VagosRadius);
            VagosZoneBlip.Color = (BlipColor)66;
            VagosZoneBlip.Alpha = 128; // 50% transparency
            VagosZoneBlip.Name = "VAGOS_ZONE";
            zoneBlips.Add(ballasZoneBlip);
            zoneBlips.Add(FamiliesZoneBlip);
            zoneBlips.Add(VagosZoneBlip);
            //clears all weapons and gives the starter weapons
            Game.Player.Character.Weapons.RemoveAll();
            WeaponHash[] starterWeapons = new WeaponHash[]
            {
                WeaponHash.MiniSMG,          // Mini SMG
                WeaponHash.Knife,            // Knife
                WeaponHash.Pistol            // Pistol
            };
            foreach (WeaponHash weapon in starterWeapons)
            {
                Game.Player.Character.Weapons.Give(weapon, 500, true, true);
            }
            Ped player = Game.Player.Character;
            int familyRelationshipGroup = Function.Call<int>(Hash.GET_HASH_KEY, "AMBIENT_GANG_FAMILY");
            int ballasRelationshipGroup = Function.Call<int>(Hash.GET_HASH_KEY, "AMBIENT_GANG_BALLAS");
            int mexicanRelationshipGroup = Function.Call<int>(Hash.GET_HASH_KEY, "AMBIENT_GANG_MEXICAN");
            // Gives the family group level 0 with the player and level 5 with Ballas and the
            // mexican group, and gives the player level 5 with both rivals.
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 0, familyRelationshipGroup, player.RelationshipGroup.Hash);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 0, player.RelationshipGroup.Hash, familyRelationshipGroup);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, familyRelationshipGroup, ballasRelationshipGroup);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, ballasRelationshipGroup, familyRelationshipGroup);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, familyRelationshipGroup, mexicanRelationshipGroup);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, mexicanRelationshipGroup, familyRelationshipGroup);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, player.RelationshipGroup.Hash, ballasRelationshipGroup);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, ballasRelationshipGroup, player.RelationshipGroup.Hash);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, player.RelationshipGroup.Hash, mexicanRelationshipGroup);
            Function.Call(Hash.SET_RELATIONSHIP_BETWEEN_GROUPS, 5, mexicanRelationshipGroup, player.RelationshipGroup.Hash);
            //Start aim animations with menu enabled as visited
            gangsterAimItem.Checked = true;
            gangsterDrawItem.Checked = true;
            mainMenu.Banner.Color = Color.FromArgb(220, 0, 120, 0);
            mainMenu.BannerText.Color = Color.White;
            //ped spawn and some realtime guide
            Mission.SpawnNPC(new Vector3(-214.7225f, -1617.859f, 34.8693f), 356.8335f);
            Screen.ShowHelpText("~g~Gang Mod V1:\n~w~For Recruitment Aim At Homie And Same Thing With Dismissing\n\nPress ~b~" + GangModConfigFile.menu_key + "~w~ To Open Gang Menu\n\n~o~Gang Mod V2 Available In Discord", 13000);

        }
        /// <summary>
        /// Runs every frame in a fixed order: death fade, respect upkeep, guard-dog calming, orders
        /// for same-group peds, recruit follow orders, start marker and prompt, then the menu pool.
        /// pool.Process has to run each tick for mainMenu to draw and take input.
        /// </summary>
        void OnTick(object sender, EventArgs e)
        {
            if (ModDisable)
                return;

            //On Death Screen Fadein And Telling No Other Peds Died
            if (Game.Player.Character.IsDead && in_gang == true && playerDied == false)
            {
                playerDied = true;
            }
            if (playerDied && (Screen.IsFadedOut || Screen.IsFadingOut))
            {
                Screen.FadeIn(2000);
                playerDied = false;
            }
            //Respects And All
            if (respect_ballas == true && in_gang == true)
            {
                GangRespect.BallasRespect();
                GangRespect.BallasRespect2();
            }
            if (respect_families == true && in_gang == true)
            {
                GangRespect.FamiliesRespect();
                GangRespect.FamiliesRespect2();
            }
            if (respect_vagos == true && in_gang == true)
            {
                GangRespect.VagosRespect();
                GangRespect.VagosRespect2();
            }
            //stop nearby guard dogs from attacking the player
            if (in_gang == true)
            {
                // Any guard dog within 200 units that is fighting the player has its tasks cleared
                // and is sent wandering. The dog group hash is looked up again for each ped.
                foreach (Ped ped in World.GetNearbyPeds(Game.Player.Character, 200.0f))
                {
                    Ped player = Game.Player.Character;
                    if (!ped.Exists() || ped.IsDead)
                    { continue; }
                    int pedrelationship = ped.RelationshipGroup.Hash;
                    int dogrelationship = Function.Call<int>(Hash.GET_HASH_KEY, "GUARD_DOG");
                    if (pedrelationship == dogrelationship)
                    {
                        if (ped.IsInCombatAgainst(player))
                        {
                            ped.Task.ClearAll();
                            ped.Task.Wander(40000f, false);
                        }
                    }
                }
            }
            //vital control over gang memeber for no self wander but from player
            if (in_gang == true && recruited.Count > 0)
            {
                foreach (Ped ped in World.GetNearbyPeds(Game.Player.Character, 200.0f))
                {
                    // Handles only peds whose group hash equals the player's own relationship
                    // group. One fighting the player or fleeing has its tasks cleared and gets no
                    // order this tick.
                    if (ped.RelationshipGroup.Hash == Game.Player.Character.RelationshipGroup)
                    {
                        Ped player = Game.Player.Character;
                        if (!ped.Exists() || ped == player)
                        { continue; }
                        if (ped.IsInCombatAgainst(player))
                        {
                            ped.Task.ClearAll();
                            // Only this member is skipped; the members after it still get their
                            // combat task on this tick.
                            continue;
                        }
                        if (ped.IsFleeing)
                        {
                            ped.Task.ClearAll();
                            continue;
                        }
                        // The remaining peds get accuracy 75. If the player targets a live entity
                        // other than the ped itself and Mission.npc, each gets TASK_COMBAT_PED
                        // against it, reissued every tick while the target holds.
                        ped.Accuracy = 75;
                        Entity targetedEntity = Game.Player.TargetedEntity;
                        if (targetedEntity != null && targetedEntity.IsAlive && targetedEntity != ped && targetedEntity != Mission.npc)
                        {
                            Function.Call(Hash.TASK_COMBAT_PED, ped, targetedEntity, 0, 16);
                        }
                    }
                }

            }
            //Follower Gang member that always follower and check if in combat directly to player to attack
            if (recruited.Count > 0)
            {
                foreach (Ped buddy in recruited)
                {
                    // Reads this recruit's status for the script task given by that hash. A follow
                    // order is given only when the status is 1 or 3, the recruit is idle and the
                    // homies menu's follow checkbox is ticked. Idle means speed under 0.1 and not
                    // in combat, fleeing or in a vehicle.
                    int task_status = Function.Call<int>(Hash.GET_SCRIPT_TASK_STATUS, buddy, 2166240316u);
                    bool idle = buddy.Velocity.Length() < 0.1f && !buddy.IsInCombat && !buddy.IsFleeing && !buddy.IsInVehicle();
                    if ((((task_status == 3) & idle && Recruited1.followcheck.Checked) | ((task_status == 1) & idle && Recruited1.followcheck.Checked)))
                    {
                        if (buddy.IsInVehicle())
                        { break; }
                        buddy.Task.ClearAll();
                        // Follows at offset (0, -2, 0) from the player with speed 2.0, timeout -1,
                        // follow distance 2.0 and persistence on. Because the order is given only
                        // from idle, it is not restarted while the recruit is already moving.
                        buddy.Task.FollowToOffsetFromEntity(Game.Player.Character, new Vector3(0, -2f, 0), 2.0f, -1, 2.0f, true);
                    }
                }
            }
            //Starting Place Marker And Blip
            //Marker Type 1 vertical cylinder          
            if (showMarker)
            {
                // Drawn every tick because a DrawMarker call lasts a single frame. Z is lowered by
                // 1, so 29.5366 becomes 28.5366, placing the 1.5 x 1.5 x 0.5 cylinder below the
                // blip's point.
                Vector3 markerPosition = new Vector3(0.4408f, -1824.528f, 29.5366f);
                markerPosition.Z -= 1.0f;
                World.DrawMarker(MarkerType.VerticalCylinder, markerPosition, Vector3.Zero, Vector3.Zero, new Vector3(1.5f, 1.5f, 0.5f), Color.White);
            }
            //E Button hint to open gang selection
            if (showMarker)
            {

                Vector3 markerPosition = new Vector3(0.4408f, -1824.528f, 29.5366f);
                // The prompt shows within 1.0 unit of the start point while neither
                // CharacterChoice menu is open, the same conditions OnKeyDown checks before acting
                // on E.
                if (Game.Player.Character.Position.DistanceTo(markerPosition) < 1.0)
                {
                    if (CharacterChoice.mainMenu.Visible == false && CharacterChoice.characterMenu.Visible == false)
                        Screen.ShowHelpText("Press ~INPUT_CONTEXT~ To Enter", -1, true, false);
                }
            }
            // Lets LemonUI draw and drive mainMenu; without it the menu never appears.
            pool.Process();
        }


        /// <summary>
        /// The menu key toggles mainMenu, but only while in a gang. Pressing E at the start point,
        /// outside a gang and with no CharacterChoice menu open, hands control to CharacterChoice.
        /// </summary>
        void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == GangModConfigFile.menu_key)
            {
                if (in_gang == false)
                {
                    GTA.UI.Notification.PostTicker("~r~You must join a gang to open the menu", true, true);
                    return;
                }
                mainMenu.Visible = !mainMenu.Visible;
            }

            // E is read from the keyboard directly, and the 1.0-unit distance check repeats the
            // one OnTick uses for the prompt.
            if (e.KeyCode == Keys.E && CharacterChoice.mainMenu.Visible == false && CharacterChoice.characterMenu.Visible == false && in_gang == false)
            {
                Vector3 markerPosition = new Vector3(0.4408f, -1824.528f, 29.5366f);
                if (Game.Player.Character.Position.DistanceTo(markerPosition) < 1.0)
                {
                    //fade out,and all
                    Screen.FadeOut(2000);
                    // Script.Wait pauses this script for the 2000 ms fade-out, so its ticks do not
                    // run until the wait ends and the fade-in starts.
                    Script.Wait(2000);
                    Screen.FadeIn(2000);
                    // The player is frozen and made invincible and the radar is hidden before
                    // CharacterChoice.EnableMenu is set. Nothing in this class turns these
                    // settings back.
                    Game.Player.Character.IsPositionFrozen = true;
                    Game.Player.Character.IsInvincible = true;
                    Function.Call(Hash.DISPLAY_RADAR, false);
                    CharacterChoice.EnableMenu = true;
                    // Creates a scripted camera at CharacterChoice.camPos and camRot with field of
                    // view 65, aims it at spawnPos and switches rendering to script cameras.
                    CharacterChoice.menuCam = Camera.Create(ScriptedCameraNameHash.DefaultScriptedCamera, CharacterChoice.camPos, CharacterChoice.camRot, 65f);
                    CharacterChoice.menuCam.PointAt(CharacterChoice.spawnPos);
                    CharacterChoice.menuCam.IsActive = true;
                    ScriptCameraDirector.StartRendering();
                }
            }

        }
    }
}
