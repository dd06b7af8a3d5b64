using GTA;
using GTA.Native;
using System.Collections.Generic;

namespace GangModV1
{
    /// <summary>
    /// Called by Main every tick for the joined gang. XRespect puts nearby peds of the joined gang
    /// into its ambient group, the player's companion, with events blocked so they stay on his
    /// side when he aims at them. XRespect2 puts nearby peds of the rival gangs into their own
    /// ambient groups, so the hate written on joining applies to them.
    /// </summary>
    public static class GangRespect
    {
        public static void BallasRespect() { Respect(Main.ballasPedModels, "AMBIENT_GANG_BALLAS", true); }
        public static void BallasRespect2() { Respect(Main.famPedModels, "AMBIENT_GANG_FAMILY", false); Respect(Main.vagosPedModels, "AMBIENT_GANG_MEXICAN", false); }
        public static void FamiliesRespect() { Respect(Main.famPedModels, "AMBIENT_GANG_FAMILY", true); }
        public static void FamiliesRespect2() { Respect(Main.ballasPedModels, "AMBIENT_GANG_BALLAS", false); Respect(Main.vagosPedModels, "AMBIENT_GANG_MEXICAN", false); }
        public static void VagosRespect() { Respect(Main.vagosPedModels, "AMBIENT_GANG_MEXICAN", true); }
        public static void VagosRespect2() { Respect(Main.ballasPedModels, "AMBIENT_GANG_BALLAS", false); Respect(Main.famPedModels, "AMBIENT_GANG_FAMILY", false); }

        static void Respect(List<Model> models, string group, bool own)
        {
            int groupHash = Function.Call<int>(Hash.GET_HASH_KEY, group);
            foreach (Ped ped in World.GetNearbyPeds(Game.Player.Character, 200f))
            {
                if (!ped.Exists() || ped.IsDead || !models.Contains(ped.Model) || Main.recruited.Contains(ped))
                    continue;
                ped.RelationshipGroup = new RelationshipGroup(groupHash);
                if (own)
                    ped.BlockPermanentEvents = true;
            }
        }
    }
}
