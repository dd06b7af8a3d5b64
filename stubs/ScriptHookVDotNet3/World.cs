// Stand-in for ScriptHookVDotNet 3's World, Game, Player, tasks, weapons and cameras, over the
// stand-in game's memory (GameState). Markers are drawn by the game's renderer, which is not here.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GTA.Math;

namespace GTA
{
    public static class World
    {
        public static Blip CreateBlip(Vector3 position, float radius = 0f) => new Blip(position, radius, null);
        public static Ped CreatePed(Model model, Vector3 position, float heading = 0f) => new Ped(model, position, heading);
        public static Vehicle CreateVehicle(Model model, Vector3 position, float heading = 0f) => new Vehicle(model, position, heading);
        public static Ped[] GetAllPeds() => GameState.Entities.OfType<Ped>().ToArray();

        public static Ped[] GetNearbyPeds(Vector3 position, float radius)
        {
            return GetAllPeds().Where(p => p.Position.DistanceTo(position) <= radius).ToArray();
        }

        public static Ped[] GetNearbyPeds(Ped ped, float radius)
        {
            return GetNearbyPeds(ped.Position, radius).Where(p => p != ped).ToArray();
        }

        public static void DrawMarker(MarkerType type, Vector3 position, Vector3 direction, Vector3 rotation, Vector3 scale, Color color) { }
    }

    public static class Game
    {
        public static Player Player { get; } = new Player();

        public static bool IsControlJustPressed(Control control) => GameState.Pressed.Contains(control);
    }

    /// <summary>
    /// Nothing of the gameplay camera is used; the mod imports the type.
    /// </summary>
    public static class GameplayCamera { }

    public class Player
    {
        public Ped Character { get; internal set; }
        /// <summary>
        /// What the player aims at; the host and the tests set it, as the player's aim does.
        /// </summary>
        public Entity TargetedEntity { get; set; }
        internal PedGroup Group = new PedGroup();
    }

    public class TaskInvoker
    {
        readonly Ped ped;

        internal TaskInvoker(Ped ped)
        {
            this.ped = ped;
        }

        public void ClearAll() => ped.SetTask(null, null);
        /// <summary>
        /// Here this acts exactly like ClearAll, whereas in the game it also stops the ped's
        /// current animation at once.
        /// </summary>
        public void ClearAllImmediately() => ped.SetTask(null, null);
        public void Wander(float radius, bool flag) => ped.SetTask("SCRIPT_TASK_WANDER_STANDARD", "wander");
        public void Combat(Ped target) => ped.SetTask("SCRIPT_TASK_COMBAT", "combat #" + target.Handle, target);

        public void LeaveVehicle()
        {
            // Here the ped is out of the vehicle at once, whereas the game's exit task takes time.
            ped.CurrentVehicle = null;
            ped.SetTask("SCRIPT_TASK_LEAVE_VEHICLE", "leave vehicle");
        }

        public void FollowToOffsetFromEntity(Entity target, Vector3 offset, float speed, int timeout, float stoppingRange, bool persistFollowing)
        {
            // Speed, timeout, stopping range and persistence are ignored here, whereas
            // ScriptHookVDotNet passes them to the follow native.
            ped.SetTask("SCRIPT_TASK_FOLLOW_TO_OFFSET_OF_ENTITY", "follow #" + target.Handle + " offset " + offset);
        }
    }

    public class Weapon
    {
        public WeaponHash Hash { get; internal set; }
    }

    public class WeaponCollection
    {
        public List<WeaponHash> Carried = new List<WeaponHash>();
        public Weapon Current { get; } = new Weapon { Hash = WeaponHash.Unarmed };

        /// <summary>
        /// Ammo and isAmmoLoaded are ignored here because no ammo is tracked, whereas the game
        /// loads the given ammo.
        /// </summary>
        public void Give(WeaponHash hash, int ammo, bool equipNow, bool isAmmoLoaded)
        {
            if (!Carried.Contains(hash))
            {
                Carried.Add(hash);
            }
            if (equipNow)
            {
                Current.Hash = hash;
            }
        }

        public bool Select(WeaponHash hash)
        {
            if (hash != WeaponHash.Unarmed && !Carried.Contains(hash))
            {
                return false;
            }
            Current.Hash = hash;
            return true;
        }

        public void RemoveAll()
        {
            Carried.Clear();
            Current.Hash = WeaponHash.Unarmed;
        }
    }

    /// <summary>
    /// What a script camera shows is the renderer's work; only its state is kept.
    /// </summary>
    public class Camera
    {
        public bool IsActive { get; set; }

        public static Camera Create(ScriptedCameraNameHash name, Vector3 position, Vector3 rotation, float fieldOfView) => new Camera();

        public void PointAt(Vector3 target) { }

        public void Delete()
        {
            IsActive = false;
        }
    }

    public static class ScriptCameraDirector
    {
        public static void StartRendering() => Render(true);
        /// <summary>
        /// The ease argument is ignored here and the switch back is immediate, whereas the game can
        /// blend back to the gameplay camera.
        /// </summary>
        public static void StopRendering(bool ease) => Render(false);

        static void Render(bool scripted)
        {
            if (GameState.ScriptCameraRendering != scripted)
            {
                GameState.ScriptCameraRendering = scripted;
                GameState.Print("camera", scripted ? "scripted camera rendering" : "gameplay camera");
            }
        }
    }
}
