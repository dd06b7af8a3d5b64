/*
 * Keeps at most one gang vehicle for the player while they are in a gang. The model, spawn point,
 * heading and colour come from whichever respect flag on Main is set. Each tick clears the shared
 * static vh once its entity is gone, spawns a replacement while vh is null, and hides or shows the
 * map blip depending on whether the player is inside. A car that is dead or in water loses its
 * blip and is deleted or released, vh is reset, and a ticker message is posted.
 */
using GTA;
using GTA.Math;
using GTA.UI;
using System;

namespace GangModV1 {
    public class VehicleSpawn : Script {
        /// <summary>
        /// Shared static handle to the current car; null means no car exists and the next tick
        /// spawns one.
        /// </summary>
        public static Vehicle vh;
        public VehicleSpawn() {
            Tick += new EventHandler(OnTick);
            Aborted += new EventHandler(OnAborted);
        }

        void OnAborted(object sender, EventArgs e) {
            // Only a car that is not dead is removed here, together with its blip.
            if (vh != null && !vh.IsDead) {
                if (vh.AttachedBlip != null) {
                    vh.AttachedBlip.Delete();
                }
                vh.Delete();
                vh = null;
            }
        }

        void OnTick(object sender, EventArgs e) {
            // vh can still point at an entity the game has removed; clearing it lets the spawn
            // block below create a new car on this same tick.
            if (vh != null && !vh.Exists()) {
                vh = null;
            }
            if (vh == null) {
                // The branches are tried in order: families, then ballas, then vagos, so only the
                // first set flag picks the car.
                if (Main.respect_families && Main.in_gang) {
                    Vector3 spawn = new Vector3(-178.2943f, -1629.669f, 33.1786f);
                    var model = new Model(VehicleHash.Voodoo);
                    model.Request();
                    // Script.Yield hands control back to the game each pass, so the tick waits for
                    // the model over several frames.
                    while (!model.IsLoaded) {
                        Script.Yield();
                    }
                    Vehicle familiesCar = World.CreateVehicle(model, spawn, 359.9075f);
                    // If creation fails, vh stays null and the next tick tries again.
                    if (familiesCar != null && familiesCar.Exists()) {
                        familiesCar.Mods.PrimaryColor = VehicleColor.Green;
                        familiesCar.Mods.SecondaryColor = VehicleColor.Green;
                        var blip = familiesCar.AddBlip();
                        blip.Sprite = BlipSprite.PersonalVehicleCar;
                        blip.Color = BlipColor.Green;
                        blip.Scale = 1.0f;
                        blip.Name = "Vehicle";
                        vh = familiesCar;
                    }
                    // The model is released after every spawn attempt, whether or not a car was
                    // created.
                    model.MarkAsNoLongerNeeded();
                }
                else if (Main.respect_ballas && Main.in_gang) {
                    Vector3 spawn = new Vector3(91.4093f, -1964.629f, 20.7475f);
                    // Ballas and Vagos both use the Chino2 model and differ only in spawn point,
                    // heading and colour.
                    var model = new Model(VehicleHash.Chino2);
                    model.Request();
                    while (!model.IsLoaded) {
                        Script.Yield();
                    }
                    Vehicle ballasCar = World.CreateVehicle(model, spawn, 319.0319f);
                    if (ballasCar != null && ballasCar.Exists()) {
                        ballasCar.Mods.PrimaryColor = VehicleColor.MattePurple;
                        ballasCar.Mods.SecondaryColor = VehicleColor.MattePurple;
                        var blip = ballasCar.AddBlip();
                        blip.Sprite = BlipSprite.PersonalVehicleCar;
                        blip.Color = BlipColor.Purple;
                        blip.Scale = 1.0f;
                        blip.Name = "Vehicle";
                        vh = ballasCar;
                    }
                    model.MarkAsNoLongerNeeded();
                }
                else if (Main.respect_vagos && Main.in_gang) {
                    Vector3 spawn = new Vector3(285.3172f, -1984.262f, 21.173f);
                    var model = new Model(VehicleHash.Chino2);
                    model.Request();
                    while (!model.IsLoaded) {
                        Script.Yield();
                    }
                    Vehicle vagosCar = World.CreateVehicle(model, spawn, 222.433f);
                    if (vagosCar != null && vagosCar.Exists()) {
                        vagosCar.Mods.PrimaryColor = VehicleColor.MatteYellow;
                        vagosCar.Mods.SecondaryColor = VehicleColor.MatteYellow; 
                        var blip = vagosCar.AddBlip();
                        blip.Sprite = BlipSprite.PersonalVehicleCar;
                        blip.Color = BlipColor.Yellow;
                        blip.Scale = 1.0f;
                        blip.Name = "Vehicle";
                        vh = vagosCar;
                    }
                    model.MarkAsNoLongerNeeded();
                }
            }
            if (vh != null && vh.Exists()) {
                if (vh.AttachedBlip != null && vh.AttachedBlip.Exists()) {
                    // Alpha 0 hides the blip while the player is driving, and 255 shows it fully
                    // once they leave.
                    if (Game.Player.Character.IsInVehicle(vh)) {
                        vh.AttachedBlip.Alpha = 0;
                    }
                    else {
                        vh.AttachedBlip.Alpha = 255;
                    }
                }
                // Sinking in water is treated the same as the car being destroyed.
                if (vh.IsDead || vh.IsInWater) {
                    if (vh.AttachedBlip != null && vh.AttachedBlip.Exists()) {
                        vh.AttachedBlip.Delete();
                    }
                    if (Main.respect_ballas && Main.in_gang) {
                        Vector3 spawn = new Vector3(91.4093f, -1964.629f, 20.7475f);
                        // A wreck 4 units from its spawn point is deleted outright, while one 50
                        // units away is only marked as no longer needed and is left for the game
                        // to clean up.
                        if (vh.Position.DistanceTo(spawn) < 10.0f) {
                            vh.Delete();
                        }
                        else {
                            vh.MarkAsNoLongerNeeded();
                        }
                    }
                    else if (Main.respect_families && Main.in_gang) {
                        Vector3 spawn = new Vector3(-178.2943f, -1629.669f, 33.1786f);
                        if (vh.Position.DistanceTo(spawn) < 10.0f) {
                            vh.Delete();
                        }
                        else {
                            vh.MarkAsNoLongerNeeded();
                        }
                    }
                    else if (Main.respect_vagos && Main.in_gang) {
                        Vector3 spawn = new Vector3(285.3172f, -1984.262f, 21.173f);
                        if (vh.Position.DistanceTo(spawn) < 10.0f) {
                            vh.Delete();
                        }
                        else {
                            vh.MarkAsNoLongerNeeded();
                        }
                    }
                    // Resetting vh makes the next tick spawn a fresh car if the gang flags are
                    // still set.
                    vh = null;
                    Notification.PostTicker("~r~Your vehicle has been destroyed", true, true);
                }
            }
        }
    }
}
