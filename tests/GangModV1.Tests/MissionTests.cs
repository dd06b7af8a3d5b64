/*
 * Tests the gang contact's mission and the riot that begins when it is passed. StartAtContact
 * joins a gang and moves the player onto the contact before pressing E. Pass kills the boss and
 * every manager, then runs one frame so the script can notice. The tests follow the mission from
 * its spawns, through the riot and its end, and also check failure when the player dies.
 */
using System.Linq;
using System.Windows.Forms;
using GTA;
using LS_FactionWarfare;
using Xunit;

namespace GangModV1.Tests
{
    /// <summary>
    /// The gang contact's mission and the LSPD riot that follows a pass.
    /// </summary>
    public class MissionTests : ModTest
    {
        /// <summary>
        /// The frame between moving and pressing E lets the script register the player at the
        /// contact and show its help prompt before the key arrives.
        /// </summary>
        void StartAtContact()
        {
            Join();
            Player.Position = Mission.npc.Position;
            domain.Frame();
            domain.Key(Keys.E);
        }

        void Pass()
        {
            Mission.boss.Health = 0;
            Mission.managers.ForEach(m => m.Health = 0);
            domain.Frame();
        }

        [Fact]
        public void EAtTheContactStartsTheMission()
        {
            StartAtContact();
            Assert.Contains("[help] Press ~INPUT_CONTEXT~ To Start Mission", Said);
            Assert.True(Mission.running);
            Assert.Equal("Target", Mission.boss.AttachedBlip.Name);
            // A started mission has three managers fighting the player, two police cars with
            // sirens, two cops fighting on foot, and two homies in the player's group with blips.
            Assert.Equal(3, Mission.managers.Count);
            Assert.All(Mission.managers, m => Assert.True(m.IsInCombatAgainst(Player)));
            Assert.Equal(2, Mission.policeCars.Count(v => v.IsSirenActive));
            Assert.Equal(2, Mission.cops.Count(c => c.IsInCombatAgainst(Player) && !c.IsInVehicle()));
            Assert.Equal(2, Mission.homies.Count(h => h.PedGroup == Player.PedGroup && h.AttachedBlip != null));
        }

        [Fact]
        public void PassingStartsTheRiotWhichEndsWithTheLastOfficer()
        {
            StartAtContact();
            // Killing one manager removes it from the list but leaves the mission running, since
            // the boss is still alive.
            Ped manager = Mission.managers[0];
            manager.Health = 0;
            domain.Frame();
            Assert.DoesNotContain(manager, Mission.managers);
            Assert.True(Mission.running && Mission.boss != null);

            Pass();
            Assert.Contains("[ticker] ~g~Mission passed", Said);
            Assert.Null(Mission.boss);
            Assert.Empty(Mission.managers.Concat(Mission.cops).Concat(Mission.homies));
            Assert.Empty(Mission.policeCars);
            Assert.True(Mission.running && RiotingMission.IsMissionPlaying);
            // A pass clears every mission list and spawns 21 riot cops, each with a blip.
            Assert.Equal(21, RiotingMission.COPS.Count(c => c.AttachedBlip != null));

            // When one cop attacks, all the others join the combat on the next frame.
            RiotingMission.COPS[3].Task.Combat(Player);
            domain.Frame();
            Assert.All(RiotingMission.COPS, c => Assert.True(c.IsInCombatAgainst(Player)));

            // E is refused while the riot is running, because the mission still counts as running.
            domain.Key(Keys.E);
            Assert.Contains("[ticker] ~r~A mission is already running", Said);

            Vehicle[] vans = RiotingMission.VANS.ToArray();
            // The seven riot vans stay persistent only until the riot ends.
            Assert.Equal(7, vans.Count(v => v.IsPersistent));
            RiotingMission.COPS.ForEach(c => c.Health = 0);
            // The end check has to get past a null entry in COPS without failing.
            RiotingMission.COPS.Add(null); // a spawn that gave no ped
            domain.Frame();
            Assert.Contains("[ticker] ~g~Riot ended, lspd has been deafeted", Said);
            Assert.False(Mission.running || RiotingMission.IsMissionPlaying);
            // Once the riot ends, its vans are released and are no longer persistent.
            Assert.DoesNotContain(vans, v => v.IsPersistent);
        }

        [Fact]
        public void ThePlayersDeathFailsTheMission()
        {
            StartAtContact();
            Ped homie = Mission.homies[0];
            // The player's death fails the mission and ends any riot. Homies are removed from the
            // player's group and lose persistence, so the game can clean them up.
            Player.Health = 0;
            domain.Frame();
            Assert.Contains("[ticker] ~r~Mission failed", Said);
            Assert.False(Mission.running || RiotingMission.IsMissionPlaying);
            Assert.True(homie.PedGroup == null && !homie.IsPersistent);
        }
    }
}
