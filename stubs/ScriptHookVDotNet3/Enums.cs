// Stand-in for ScriptHookVDotNet 3's enums, with the members the mod names. Model and weapon
// members are the hashes of their game names, as GameState.Hash computes them.
namespace GTA
{
    public enum PedHash : uint
    {
        BallaEast01GMY = 4096714883u,
        BallaOrig01GMY = 588969535u,
        BallaSout01GMY = 599294057u,
        Famca01GMY = 3896218551u,
        Famdnf01GMY = 3681718840u,
        Famfor01GMY = 2217749257u,
        MexGoon01GMY = 653210662u,
        MexGoon02GMY = 832784782u,
        MexGoon03GMY = 2521633500u,
        Swat01SMY = 2374966032u,
        Cop01SMY = 1581098148u,
    }

    public enum VehicleHash : uint
    {
        Voodoo = 2006667053u,
        Chino2 = 2933279331u,
        Riot = 3089277354u,
        Police = 2046537925u,
    }

    public enum WeaponHash : uint
    {
        Unarmed = 2725352035u,
        Knife = 2578778090u,
        Pistol = 453432689u,
        MiniSMG = 3173288789u,
        AssaultRifle = 3220176749u,
        HeavySniperMk2 = 177293209u,
    }

    public enum BlipSprite
    {
        PersonalVehicleCar = 225,
    }

    public enum BlipColor
    {
        Red = 1,
        Green = 2,
        Yellow = 5,
        Purple = 27,
    }

    public enum VehicleColor
    {
        Green = 53,
        MattePurple = 149,
        MatteYellow = 42,
    }

    public enum VehicleSeat
    {
        Driver = -1,
    }

    public enum MarkerType
    {
        VerticalCylinder = 1,
    }

    public enum Control
    {
        /// <summary>
        /// These members take values from zero here, whereas ScriptHookVDotNet gives each control
        /// the game's own control index.
        /// </summary>
        FrontendUp,
        FrontendDown,
        FrontendAccept,
        FrontendCancel,
    }

    public enum ScriptedCameraNameHash
    {
        DefaultScriptedCamera,
    }
}
