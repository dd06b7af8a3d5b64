/*
 * Tests recruiting homies by aiming and pressing E, the Follow Me checkbox, and the per-tick pass
 * that sorts nearby gang peds into relationship groups. Peds are spawned close to the player, and
 * the test drives key presses and frames through the script domain. It then checks each ped's
 * groups, persistence, blip and task text, along with the tickers in Said.
 */
using System.Windows.Forms;
using GTA;
using GTA.Math;
using Xunit;

namespace GangModV1.Tests
{
    /// <summary>
    /// Control Homies (recruiting by aiming, Follow Me) and the gang respect that Main runs each
    /// tick.
    /// </summary>
    public class HomiesTests : ModTest
    {
        /// <summary>
        /// The aim is set only around the E press and cleared afterwards, so later frames run with
        /// nothing targeted.
        /// </summary>
        void AimAndPressE(Ped ped)
        {
            Game.Player.TargetedEntity = ped;
            domain.Key(Keys.E);
            Game.Player.TargetedEntity = null;
        }

        [Fact]
        public void RecruitThenDismissAHomie()
        {
            Join();
            Ped homie = Spawn("G_M_Y_BallaEast_01", new Vector3(2f, 0f, 0f));
            // The first E recruits the ped: it becomes persistent, joins the player's ped group
            // and relationship group, and gets a Homie blip.
            AimAndPressE(homie);
            Assert.Contains(homie, Main.recruited);
            Assert.True(homie.IsPersistent && homie.PedGroup == Player.PedGroup);
            Assert.Equal(Player.RelationshipGroup, homie.RelationshipGroup);
            Assert.Equal("Homie", homie.AttachedBlip.Name);
            Assert.Contains("[ticker] ~g~Homie recruited", Said);

            // A second E on the same ped dismisses it. Each recruit change is undone, the ped goes
            // back to ambient Ballas, and it is set to wander.
            AimAndPressE(homie);
            Assert.DoesNotContain(homie, Main.recruited);
            Assert.False(homie.IsPersistent || homie.PedGroup != null || homie.AttachedBlip != null);
            Assert.Equal(Group("AMBIENT_GANG_BALLAS"), homie.RelationshipGroup.Hash);
            Assert.Equal("wander", homie.CurrentTask);
            Assert.Contains("[ticker] ~r~Homie dismissed", Said);
        }

        [Fact]
        public void OnlyPedsOfTheJoinedGangAreRecruited()
        {
            // Before Join, pressing E only posts the refusal ticker.
            Ped homie = Spawn("G_M_Y_BallaEast_01", new Vector3(2f, 0f, 0f));
            AimAndPressE(homie);
            Assert.Contains("[ticker] ~r~You are not in gang to perfom this action", Said);

            Join();
            // After joining Ballas, both a Families ped and the mission contact are refused, so
            // nobody is recruited.
            AimAndPressE(Spawn("G_M_Y_FamCA_01", new Vector3(2f, 0f, 0f)));
            AimAndPressE(Mission.npc);
            Assert.Empty(Main.recruited);
        }

        [Fact]
        public void FollowMeGivesStillRecruitsTheFollowTask()
        {
            Join();
            Ped homie = Spawn("G_M_Y_BallaEast_01", new Vector3(2f, 0f, 0f));
            AimAndPressE(homie);
            // The follow task shows up one frame after recruiting, aimed at the player's handle.
            domain.Frame();
            Assert.StartsWith("follow #" + Player.Handle, homie.CurrentTask);

            domain.Key(GangModConfigFile.menu_key);
            Choose(2);
            // Item 2 opens a submenu whose item 0 is Follow Me. Unchecking it clears the recruit's
            // task on the next frame.
            Choose(0);
            domain.Frame();
            Assert.False(Recruited1.followcheck.Checked);
            Assert.Null(homie.CurrentTask);
        }

        [Fact]
        public void RespectSortsNearbyGangPedsIntoTheirGroups()
        {
            Join();
            Ped ballas = Spawn("G_M_Y_BallaSout_01", new Vector3(5f, 0f, 0f));
            Ped families = Spawn("G_M_Y_FamDNF_01", new Vector3(0f, 5f, 0f));
            Ped vagos = Spawn("G_M_Y_MexGoon_02", new Vector3(0f, -5f, 0f));
            // At 250 units this Ballas ped is outside the respect pass, which reaches the peds 5
            // units away. So it keeps CIVMALE and is not blocked.
            Ped far = Spawn("G_M_Y_BallaSout_01", new Vector3(250f, 0f, 0f));
            domain.Frame();
            Assert.Equal(Group("AMBIENT_GANG_BALLAS"), ballas.RelationshipGroup.Hash);
            Assert.True(ballas.BlockPermanentEvents);
            Assert.Equal(Group("AMBIENT_GANG_FAMILY"), families.RelationshipGroup.Hash);
            Assert.Equal(Group("AMBIENT_GANG_MEXICAN"), vagos.RelationshipGroup.Hash);
            // Only the joined gang's peds get BlockPermanentEvents. The Families ped is put into
            // its group but is not blocked.
            Assert.False(families.BlockPermanentEvents || far.BlockPermanentEvents);
            Assert.Equal(Group("CIVMALE"), far.RelationshipGroup.Hash);
        }

        [Fact]
        public void LeaveGangUnblocksFarBallasPeds()
        {
            Join();
            Ped ballas = Spawn("G_M_Y_BallaSout_01", new Vector3(5f, 0f, 0f));
            domain.Frame();
            // Moving the player 500 units puts the Ballas ped out of range, yet Leave Gang still
            // unblocks it.
            Player.Position += new Vector3(500f, 0f, 0f);
            domain.Key(GangModConfigFile.menu_key);
            Choose(4);
            Assert.False(ballas.BlockPermanentEvents);
        }
    }
}
