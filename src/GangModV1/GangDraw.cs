using GTA;
using GTA.Native;
using System;

namespace GangModV1
{
    /// <summary>
    /// Gangster Draw: while enable_wponback is set, the player on foot plays the gang pull-out
    /// animation once when he switches from unarmed to a weapon.
    /// </summary>
    public class GangDraw : Script
    {
        public static bool enable_wponback = false;

        WeaponHash last = WeaponHash.Unarmed;

        public GangDraw()
        {
            Tick += OnTick;
        }

        private void OnTick(object sender, EventArgs e)
        {
            Ped player = Game.Player.Character;
            WeaponHash current = player.Weapons.Current.Hash;
            if (enable_wponback && last == WeaponHash.Unarmed && current != WeaponHash.Unarmed && !player.IsInVehicle())
            {
                Function.Call(Hash.REQUEST_ANIM_DICT, "reaction@intimidation@1h");
                // Flag 48 plays the clip on the upper body only, so the player can keep moving.
                Function.Call(Hash.TASK_PLAY_ANIM, player, "reaction@intimidation@1h", "intro", 8f, -8f, -1, 48, 0f, false, false, false);
            }
            last = current;
        }
    }
}
