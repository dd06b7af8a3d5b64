using System.Windows.Forms;
using GTA;
using GTA.Math;
using Xunit;

namespace GangModV1.Tests
{
    /// <summary>
    /// The gang menu (Gangster Aim, Gangster Draw, Emotes, Leave Gang) and the gang car.
    /// </summary>
    public class GangMenuTests : ModTest
    {
        /// <summary>
        /// Opens the Emotes submenu. Inside it, the tests use item 0 for smoking, item 1 for
        /// drinking and item 2 for lying down.
        /// </summary>
        void OpenEmotes()
        {
            domain.Key(GangModConfigFile.menu_key);
            Choose(3);
        }

        [Fact]
        public void SmokeUnchecksGangsterDrawAndXStopsIt()
        {
            Join();
            OpenEmotes();
            Choose(0);
            Assert.Equal("scenario WORLD_HUMAN_SMOKING", Player.CurrentTask);
            // Starting an emote clears Gangster Draw in both places, the menu checkbox and
            // GangDraw's flag, and it also closes the emote menu.
            Assert.False(Main.gangsterDrawItem.Checked || GangDraw.enable_wponback);
            Assert.False(Emotes.emote_menu.Visible);

            // Pressing X ends the emote: the task is cleared, and Gangster Draw is checked and
            // enabled again.
            domain.Key(Keys.X);
            Assert.Null(Player.CurrentTask);
            Assert.True(Main.gangsterDrawItem.Checked && GangDraw.enable_wponback);
        }

        [Fact]
        public void LayStartsTheLyingScenario()
        {
            Join();
            OpenEmotes();
            Choose(2);
            Assert.Equal("scenario WORLD_HUMAN_SUNBATHE_BACK", Player.CurrentTask);
        }

        [Fact]
        public void EmotesAreRefusedInAVehicle()
        {
            Join();
            // With the player in the gang car, choosing smoke posts a refusal ticker and no
            // smoking scenario starts.
            Player.CurrentVehicle = VehicleSpawn.vh;
            OpenEmotes();
            Choose(0);
            Assert.Contains("[ticker] ~r~You can't smoke while in vehicle", Said);
            Assert.NotEqual("scenario WORLD_HUMAN_SMOKING", Player.CurrentTask);
        }

        [Fact]
        public void GangsterAimFollowsItsCheckbox()
        {
            Join();
            // Joining sets the Gang1H weapon animation. Item 0 is Gangster Aim, and after one more
            // frame the override reads Default.
            Assert.Equal("Gang1H", Player.WeaponAnimation);
            domain.Key(GangModConfigFile.menu_key);
            Choose(0);
            domain.Frame();
            Assert.Equal("Default", Player.WeaponAnimation);
        }

        [Fact]
        public void GangsterDrawPlaysOnceFromUnarmedButNotDuringAnEmote()
        {
            Join();
            // The weapon is unarmed in one frame and a pistol in the next. That change from
            // unarmed is what starts the upper-body intimidation intro.
            Player.Weapons.Select(WeaponHash.Unarmed);
            domain.Frame();
            Player.Weapons.Select(WeaponHash.Pistol);
            domain.Frame();
            Assert.Equal("anim reaction@intimidation@1h intro upper body", Player.CurrentTask);
            // After the task is cleared, keeping the pistol for another frame does not restart the
            // intro, so it plays once per draw.
            Player.Task.ClearAll();
            domain.Frame();
            Assert.Null(Player.CurrentTask);

            OpenEmotes();
            Choose(1);
            // A draw during the drinking emote leaves the scenario running.
            Player.Weapons.Select(WeaponHash.Pistol);
            domain.Frame();
            Assert.Equal("scenario WORLD_HUMAN_DRINKING", Player.CurrentTask);
        }

        [Fact]
        public void GangCarHasTheGangColourAndComesBackWhenWrecked()
        {
            Join();
            Vehicle car = VehicleSpawn.vh;
            Assert.Equal(VehicleColor.MattePurple, car.Mods.PrimaryColor);
            Assert.Equal(BlipColor.Purple, car.AttachedBlip.Color);

            // A health of 0 counts as wrecked. The next frame posts the ticker and deletes the
            // car, and the frame after that puts a new car in VehicleSpawn.vh.
            car.Health = 0;
            domain.Frame();
            Assert.Contains("[ticker] ~r~Your vehicle has been destroyed", Said);
            Assert.False(car.Exists());
            domain.Frame();
            Assert.True(VehicleSpawn.vh.Exists() && VehicleSpawn.vh != car);
        }

        [Fact]
        public void LeaveGangCleansUpAndBringsTheJoinBlipBack()
        {
            Join();
            // A homie is recruited first, so the test can show that leaving undoes recruitment.
            Ped homie = Spawn("G_M_Y_BallaOrig_01", new Vector3(2f, 0f, 0f));
            Game.Player.TargetedEntity = homie;
            domain.Key(Keys.E);
            Vehicle car = VehicleSpawn.vh;
            Ped contact = Mission.npc;
            domain.Key(GangModConfigFile.menu_key);
            Choose(4);

            // Leaving clears the gang flags, deletes the gang car and the mission contact, and
            // turns the homie back into a plain ambient Ballas ped.
            Assert.False(Main.in_gang || Main.respect_ballas || car.Exists() || contact.Exists());
            Assert.Empty(Main.recruited);
            Assert.False(homie.IsPersistent || homie.PedGroup != null || homie.AttachedBlip != null);
            Assert.Equal(Group("AMBIENT_GANG_BALLAS"), homie.RelationshipGroup.Hash);
            // The join blip is the only blip left.
            Assert.Equal("Start - Gang", Assert.Single(GameState.Blips).Name);
            // The relationship from the player's group to the Ballas group, keyed (from, to) in
            // GameState.Relationships, is left at level 2.
            Assert.Equal(2, GameState.Relationships[System.Tuple.Create(Player.RelationshipGroup.Hash, Group("AMBIENT_GANG_BALLAS"))]);
        }

        [Fact]
        public void LeaveGangIsRefusedDuringAMission()
        {
            Join();
            // While Mission.running is set, Leave Gang posts a refusal ticker and in_gang stays
            // true.
            Mission.running = true;
            domain.Key(GangModConfigFile.menu_key);
            Choose(4);
            Assert.Contains("[ticker] ~r~You are currently in mission", Said);
            Assert.True(Main.in_gang);
        }
    }
}
