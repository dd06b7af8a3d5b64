/*
 * Tests the join flow end to end through the script domain that ModTest builds fresh for each
 * test, with the player's ped standing three units from the join point. Each test feeds keys or
 * menu controls, advances frames, and then checks game state, menu visibility, static fields of
 * Main and CharacterChoice, and the console text gathered in Said. Choose only moves within a menu
 * that is already open, so OpenSelection has to come first.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using GTA.UI;
using Xunit;
using Screen = GTA.UI.Screen;

namespace GangModV1.Tests
{
    public class JoinTests : ModTest
    {
        [Fact]
        public void LoadPostsTickerAndJoinBlip()
        {
            // The ticker is posted while the domain loads in the ModTest constructor, and the
            // console is redirected before that, so the text is already in Said.
            Assert.Contains("[ticker] ~b~Gang Mod V1:", Said);
            // Assert.Single also proves that no zone blips exist before joining: at this point the
            // join blip is the only blip.
            Assert.Equal("Start - Gang", Assert.Single(GameState.Blips).Name);
            Assert.Equal(JoinPoint, Main.joinBlips[0].Position);
        }

        [Fact]
        public void JoinFlowMakesThePlayerAGangMember()
        {
            // Opening the selection freezes and protects the player, hides the radar and hands the
            // view to a script camera, and all of these must be undone on join or exit.
            OpenSelection();
            Assert.True(Player.IsPositionFrozen && Player.IsInvincible);
            Assert.False(GameState.RadarShown);
            Assert.True(GameState.ScriptCameraRendering && CharacterChoice.mainMenu.Visible);

            // The first Choose(0) picks Ballas in the main menu and shows its first preview. Each
            // later Choose(0) on item 0 steps on to the next preview model.
            Choose(0);
            Assert.Equal(new Model("G_M_Y_BallaEast_01"), CharacterChoice.currentPed.Model);
            Choose(0);
            Assert.Equal(new Model("G_F_Y_Ballas_01"), CharacterChoice.currentPed.Model);
            Choose(0);
            Assert.Equal(new Model(PedHash.BallaOrig01GMY), CharacterChoice.currentPed.Model);
            // Item 1 confirms whatever preview is current, so the player ends up with the third
            // model, not the first.
            Choose(1);

            Assert.Equal(new Model("G_M_Y_BallaOrig_01"), Player.Model);
            // A distance below 0.1 allows for float rounding around the gang's spawn point.
            Assert.True(Player.Position.DistanceTo(new Vector3(94.5712f, -1953.054f, 20.7504f)) < 0.1f);
            Assert.False(Player.IsPositionFrozen || Player.IsInvincible);
            Assert.True(Main.in_gang && Main.respect_ballas && GameState.RadarShown && !GameState.ScriptCameraRendering);
            // Zone blips are created only on joining, and in this fixed order.
            Assert.Equal(new[] { "BALLAS_ZONE", "FAMILIES_ZONE", "VAGOS_ZONE" }, Main.zoneBlips.Select(b => b.Name));
            Assert.Equal("MiniSMG,Knife,Pistol", string.Join(",", Player.Weapons.Carried));
            // Relations are checked both ways for the player's own gang, which is 0 each way. For
            // rivals only one direction is checked per gang, and both rivals are 5.
            int player = Player.RelationshipGroup.Hash;
            Assert.Equal(0, GameState.Relationships[Tuple.Create(player, Group("AMBIENT_GANG_BALLAS"))]);
            Assert.Equal(0, GameState.Relationships[Tuple.Create(Group("AMBIENT_GANG_BALLAS"), player)]);
            Assert.Equal(5, GameState.Relationships[Tuple.Create(Group("AMBIENT_GANG_FAMILY"), player)]);
            Assert.Equal(5, GameState.Relationships[Tuple.Create(player, Group("AMBIENT_GANG_MEXICAN"))]);
        }

        /// <summary>
        /// Gang indices follow Join: 0 Ballas, 1 Vagos, 2 Families.
        /// </summary>
        [Theory, InlineData(0), InlineData(1), InlineData(2)]
        public void StartKeepsThePlayersNewPed(int gang)
        {
            Join(gang);
            // Swapping models replaces the player's ped, so this checks the new ped still exists
            // and is still tracked by the game.
            Assert.True(Main.in_gang && Player.Exists() && GameState.Entities.Contains(Player));
        }

        [Fact]
        public void ExitGivesCameraRadarAndControlBack()
        {
            OpenSelection();
            // Item 3 is the exit entry of the selection menu.
            Choose(3);
            Assert.False(Player.IsPositionFrozen || Player.IsInvincible || GameState.ScriptCameraRendering);
            Assert.True(GameState.RadarShown);
            Assert.False(CharacterChoice.mainMenu.Visible || Main.in_gang);
        }

        [Fact]
        public void EAwayFromTheJoinPointDoesNothing()
        {
            // The player starts three units away from JoinPoint, which is too far for E to open
            // the selection.
            domain.Key(Keys.E);
            Assert.False(Player.IsPositionFrozen || GameState.ScriptCameraRendering);
        }

        [Fact]
        public void EDuringChangeCharacterDoesNothing()
        {
            OpenSelection();
            Choose(0);
            // Clearing the captured output means only what E produces from here on is checked.
            output.GetStringBuilder().Clear();
            domain.Key(Keys.E);
            domain.Frame();
            // While a character is being changed, E must not start a fade or show the enter prompt
            // again.
            Assert.DoesNotContain("[fade]", Said);
            Assert.DoesNotContain("To Enter", Said);
            Assert.False(CharacterChoice.mainMenu.Visible);
        }

        [Fact]
        public void MenuKeyFromTheIniTogglesTheGangMenuOnlyInAGang()
        {
            // Reading the ini directly confirms that F7 is the configured key, which the help text
            // asserted below depends on.
            Assert.Equal(Keys.F7, ScriptSettings.Load("scripts\\GangModV1.ini").GetValue("Settings", "MenuKey", Keys.None));
            domain.Key(GangModConfigFile.menu_key);
            Assert.Contains("[ticker] ~r~You must join a gang to open the menu", Said);
            Assert.False(Main.mainMenu.Visible);

            Join();
            domain.Key(GangModConfigFile.menu_key);
            Assert.True(Main.mainMenu.Visible);
            Assert.Contains("Press ~b~F7~w~ To Open Gang Menu", Said);
            // A second press on the same key closes the menu again.
            domain.Key(GangModConfigFile.menu_key);
            Assert.False(Main.mainMenu.Visible);
        }

        [Fact]
        public void DeathFadesTheScreenBackIn()
        {
            Join();
            // Setting health to zero counts as a death. The fade-out that follows must be reversed
            // within a single frame.
            Player.Health = 0;
            Screen.FadeOut(3000);
            domain.Frame();
            Assert.False(Screen.IsFadingOut || Screen.IsFadedOut);

            // A fade-out that starts frames after the death is faded back in too.
            domain.Frame();
            Screen.FadeOut(3000);
            domain.Frame();
            Assert.False(Screen.IsFadingOut || Screen.IsFadedOut);
        }

        [Fact]
        public void AbortedReleasesCameraAndGangCarAndRiot()
        {
            // The test exits once and joins again, so it also checks that a reopened selection
            // still works after an exit.
            OpenSelection();
            Choose(3);
            Join(2);
            Vehicle car = VehicleSpawn.vh;
            LS_FactionWarfare.RiotingMission.StartRioting();
            // Unloading aborts the scripts. The abort must hand back the camera, delete the gang
            // car, clear the riot cops and their vehicles, and remove the riot start blip.
            domain.Unload();
            Assert.False(GameState.ScriptCameraRendering);
            Assert.False(car.Exists());
            Assert.Empty(LS_FactionWarfare.RiotingMission.COPS);
            // No entity of the Riot model may stay in the world after the abort.
            Assert.DoesNotContain(GameState.Entities, v => v.Model.Equals((Model)VehicleHash.Riot));
            Assert.False(LS_FactionWarfare.RiotingMission.start_blip.Exists());
        }
    }
}
