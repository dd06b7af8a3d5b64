// Stand-in for ScriptHookVDotNet 3's entities (Entity, Ped, Vehicle), blips and models, kept in
// the stand-in game's memory (GameState) with only what the mod reads and writes.
using System.Collections.Generic;
using System.Linq;
using GTA.Math;

namespace GTA
{
    public abstract class Entity
    {
        public int Handle { get; } = GameState.NewHandle();
        public Model Model { get; internal set; }
        public Vector3 Position { get; set; }
        public float Heading { get; set; }
        public int Health { get; set; } = 200;
        /// <summary>
        /// What a script creates stays until it is marked no longer needed.
        /// </summary>
        public bool IsPersistent { get; set; } = true;
        public bool IsInvincible { get; set; }
        public bool IsPositionFrozen { get; set; }
        /// <summary>
        /// This is always zero, and IsInWater is always false, unlike ScriptHookVDotNet, where both
        /// read the entity's real state.
        /// </summary>
        public Vector3 Velocity => Vector3.Zero;
        public bool IsInWater => false;
        public bool IsDead => Health <= 0;
        public bool IsAlive => !IsDead;
        bool deleted;

        public bool Exists() => !deleted;

        public virtual void Delete()
        {
            if (deleted)
            {
                return;
            }
            AttachedBlip?.Delete();
            GameState.Deleted(this);
            deleted = true;
            GameState.Entities.Remove(this);
        }

        /// <summary>
        /// This only clears IsPersistent and the entity stays in GameState.Entities, whereas the
        /// game may later clean up an entity marked this way.
        /// </summary>
        public void MarkAsNoLongerNeeded()
        {
            IsPersistent = false;
        }

        public Blip AttachedBlip => GameState.Blips.FirstOrDefault(b => b.Entity == this);

        public Blip AddBlip()
        {
            return new Blip(Position, 0f, this);
        }

        protected string Flags(params object[] pairs)
        {
            var set = new List<string>();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                if ((bool)pairs[i])
                {
                    set.Add((string)pairs[i + 1]);
                }
            }
            set.AddRange(new[] { deleted ? "deleted" : null, IsDead ? "dead" : null, IsPersistent ? "persistent" : null,
                IsInvincible ? "invincible" : null, IsPositionFrozen ? "frozen" : null }.Where(s => s != null));
            return " [" + string.Join(",", set) + "]" + (AttachedBlip != null ? " blip \"" + AttachedBlip.Name + "\"" : "");
        }
    }

    public class Ped : Entity
    {
        public TaskInvoker Task { get; }
        public WeaponCollection Weapons { get; } = new WeaponCollection();
        public RelationshipGroup RelationshipGroup { get; set; } = new RelationshipGroup(GameState.Hash("CIVMALE"));
        public bool BlockPermanentEvents { get; set; }
        /// <summary>
        /// Always false in this stub, unlike ScriptHookVDotNet, which reads the ped's state.
        /// </summary>
        public bool IsEnteringVehicle => false;
        public bool IsFleeing => false;
        public int Accuracy { get; set; } = 50;
        public Vehicle CurrentVehicle { get; set; }
        /// <summary>
        /// What the ped is doing, as text; TaskType is the name of its script task, whose hash
        /// GET_SCRIPT_TASK_STATUS compares.
        /// </summary>
        public string CurrentTask { get; private set; }
        public string TaskType { get; private set; }
        public Ped CombatTarget { get; private set; }
        /// <summary>
        /// The weapon hold style that SET_WEAPON_ANIMATION_OVERRIDE sets.
        /// </summary>
        public string WeaponAnimation { get; internal set; } = "Default";
        PedGroup group;

        internal Ped(Model model, Vector3 position, float heading)
        {
            Model = model;
            Position = position;
            Heading = heading;
            Task = new TaskInvoker(this);
            GameState.Entities.Add(this);
            GameState.Created(this);
        }

        public bool IsInCombat => CombatTarget != null;
        public bool IsInCombatAgainst(Ped target) => CombatTarget == target && target != null;
        public bool IsInVehicle() => CurrentVehicle != null;
        public bool IsInVehicle(Vehicle vehicle) => CurrentVehicle == vehicle && vehicle != null;

        /// <summary>
        /// The player's ped always leads the player's group.
        /// </summary>
        public PedGroup PedGroup => this == Game.Player.Character ? Game.Player.Group : group;

        public void LeaveGroup()
        {
            group = null;
        }

        internal void Join(PedGroup pedGroup)
        {
            group = pedGroup;
        }

        internal void SetTask(string type, string task, Ped target = null)
        {
            // An animation is shown each time it is played, even when it is the same one.
            if (task != CurrentTask || type == "SCRIPT_TASK_PLAY_ANIM")
            {
                GameState.Print("task", "#" + Handle + " " + (task ?? "none"));
            }
            TaskType = type;
            CurrentTask = task;
            CombatTarget = target;
        }

        public override string ToString()
        {
            return "#" + Handle + " " + Model + " " + Position + " group " + GameState.Name(RelationshipGroup.Hash) + " task " + (CurrentTask ?? "-")
                + Flags(BlockPermanentEvents, "events-blocked", PedGroup == Game.Player.Group && this != Game.Player.Character, "in-player-group",
                    IsInVehicle(), "in-vehicle #" + CurrentVehicle?.Handle);
        }
    }

    public class Vehicle : Entity
    {
        public VehicleModCollection Mods { get; } = new VehicleModCollection();
        public bool IsSirenActive { get; set; }

        internal Vehicle(Model model, Vector3 position, float heading)
        {
            Model = model;
            Position = position;
            Heading = heading;
            Health = 1000;
            GameState.Entities.Add(this);
            GameState.Created(this);
        }

        public Ped CreatePedOnSeat(VehicleSeat seat, Model model)
        {
            // The seat argument is ignored: the ped is placed at the vehicle's position with
            // CurrentVehicle set, while ScriptHookVDotNet puts it in the given seat.
            return new Ped(model, Position, Heading) { CurrentVehicle = this };
        }

        public override string ToString()
        {
            return "#" + Handle + " " + Model + " " + Position + " colour " + Mods.PrimaryColor + "/" + Mods.SecondaryColor + Flags(IsSirenActive, "siren");
        }
    }

    public class VehicleModCollection
    {
        public VehicleColor PrimaryColor { get; set; }
        public VehicleColor SecondaryColor { get; set; }
    }

    public class Blip
    {
        public int Handle { get; } = GameState.NewHandle();
        public Vector3 Position { get; }
        public float Radius { get; }
        public Entity Entity { get; }
        public BlipSprite Sprite { get; set; }
        public BlipColor Color { get; set; }
        public string Name { get; set; } = "";
        public int Alpha { get; set; } = 255;
        public float Scale { get; set; } = 1f;

        internal Blip(Vector3 position, float radius, Entity entity)
        {
            Position = position;
            Radius = radius;
            Entity = entity;
            GameState.Blips.Add(this);
            GameState.Created(this);
        }

        public bool Exists() => GameState.Blips.Contains(this);

        public void Delete()
        {
            if (Exists())
            {
                GameState.Deleted(this);
                GameState.Blips.Remove(this);
            }
        }

        public override string ToString()
        {
            return "#" + Handle + " \"" + Name + "\" sprite " + Sprite + " colour " + Color + " alpha " + Alpha
                + (Entity != null ? " on #" + Entity.Handle : " at " + Position + (Radius > 0 ? " radius " + Radius : ""));
        }
    }

    /// <summary>
    /// A model is its hash: that of its name, so a name and the PedHash member are equal.
    /// Models load at once.
    /// </summary>
    public struct Model
    {
        public int Hash { get; }

        public Model(int hash)
        {
            Hash = hash;
        }

        public Model(string name) : this(GameState.Hash(name)) { }
        public Model(PedHash hash) : this((int)hash) { }
        public Model(VehicleHash hash) : this((int)hash) { }

        public static implicit operator Model(PedHash hash) => new Model(hash);
        public static implicit operator Model(VehicleHash hash) => new Model(hash);

        /// <summary>
        /// Models count as loaded at once and Request does nothing, whereas in the game a model
        /// streams in after a request and may not be loaded yet.
        /// </summary>
        public bool IsLoaded => true;
        public void Request() { }
        public void MarkAsNoLongerNeeded() { }
        public override string ToString() => GameState.Name(Hash);
    }

    public struct RelationshipGroup
    {
        public int Hash { get; }

        public RelationshipGroup(int hash)
        {
            Hash = hash;
        }

        public static implicit operator RelationshipGroup(int hash) => new RelationshipGroup(hash);
        public static bool operator ==(RelationshipGroup a, RelationshipGroup b) => a.Hash == b.Hash;
        public static bool operator !=(RelationshipGroup a, RelationshipGroup b) => a.Hash != b.Hash;
        public override bool Equals(object obj) => obj is RelationshipGroup && ((RelationshipGroup)obj).Hash == Hash;
        public override int GetHashCode() => Hash;
    }

    public class PedGroup
    {
        /// <summary>
        /// The leader argument is ignored here, unlike ScriptHookVDotNet, where true makes the ped
        /// the group's leader.
        /// </summary>
        public void Add(Ped ped, bool leader)
        {
            ped.Join(this);
        }
    }
}
