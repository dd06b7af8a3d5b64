using GTA;
using GTA.Native;
using System;

namespace GangModV1
{
    /// <summary>
    /// Gangster Aim: while aim_enable is set the player holds and aims weapons one-handed, gang
    /// style. The style is applied again when the player's ped changes.
    /// </summary>
    public class GangAimDraw : Script
    {
        public static bool aim_enable = false;

        bool applied;
        Ped styled;

        public GangAimDraw()
        {
            Tick += OnTick;
        }

        private void OnTick(object sender, EventArgs e)
        {
            Ped player = Game.Player.Character;
            if (player == styled && aim_enable == applied)
                return;
            styled = player;
            applied = aim_enable;
            Function.Call(Hash.SET_WEAPON_ANIMATION_OVERRIDE, player, Function.Call<int>(Hash.GET_HASH_KEY, applied ? "Gang1H" : "Default"));
        }
    }
}
