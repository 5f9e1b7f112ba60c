/*
 * Devastates the hexes around a chosen location. Nearby hexes get volcanic damage and may become
 * mountains, units there lose half their maximum HP, and settlements fall into ruin. cast scans
 * the whole world grid, picks hexes by straight-line distance with a randomised radius, and
 * rebuilds terrain from climate once every hex has been changed. Any location is a valid target.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class P_Opha_Smite : Power
    {

        public P_Opha_Smite(Map map) : base(map) { }

        public override string getName() { return "Smite"; }

        public override string getDesc()
        {
            return "Utterly destroys a city and potentially nearby other locations (within 3 hexes) with Ophanim's Holy Fire from the Heavens.";
        }

        public override Sprite getIconFore() { return map.world.iconStore.ophanimSmite; }

        public override bool validTarget(Unit unit) { return false; }

        public override bool validTarget(Location loc) { return true; }

        public override int getCost() { return map.param.power_opha_smiteCost; }

        public override void cast(Location location)
        {
            base.cast(location);
            Hex h = location.hex;
            int n = 0;
            int nkill = 0;
            // Every hex in the grid is visited, so the cost grows with map size rather than with
            // the blast radius.
            foreach (Hex[] hexes in World.staticMap.grid)
            {
                foreach (Hex nextHex in hexes)
                {
                    // This is Euclidean distance in grid coordinates, not step distance between
                    // locations.
                    double dist = System.Math.Sqrt((h.x - nextHex.x) * (h.x - nextHex.x) + (h.y - nextHex.y) * (h.y - nextHex.y));
                    // The radius is redrawn for each hex as 2 or 3. A hex at distance 1.41 is
                    // always hit, while one at exactly 2.0 is hit only when Next(2) returns 1.
                    if (dist < 2 + Eleven.random.Next(2))
                    {
                        // Damage falls off with distance: the base plus a random 0 to
                        // mg_volcanicBaseRand minus 1, minus dist times mg_volcanicBaseDist,
                        // truncated to int.
                        nextHex.volcanicDamage = (int)(map.param.mg_volcanicBaseEffect + Eleven.random.Next(map.param.mg_volcanicBaseRand) - dist * (map.param.mg_volcanicBaseDist));
                        World.log("Volcanic effect applied " + nextHex.x+", "+nextHex.y);
                        // The centre hex, at distance 0, never becomes a mountain. Every other hit
                        // hex does with two chances in three.
                        if (dist >= 1 && Eleven.random.Next(3) != 0)
                        {
                            nextHex.isMountain = true;
                        }
                        if (nextHex.location != null)
                        {
                            // Deaths are collected first and applied after the loop, so
                            // location.units is not walked while units are dying.
                            List<Unit> kill = new List<Unit>();
                            foreach (Unit unit in nextHex.location.units)
                            {
                                // Damage is half of maxHp whatever the distance, so a unit already
                                // at or below half its maximum dies.
                                unit.hp -= unit.maxHp / 2;
                                if (unit.hp <= 0)
                                {
                                    kill.Add(unit);
                                    nkill++;
                                }
                            }
                            foreach (Unit unit in kill)
                            {
                                unit.die(map, "Killed by Ophanim's Smite", null);
                            }

                            if (nextHex.location.settlement != null)
                            {
                                n++;
                                nextHex.location.settlement.fallIntoRuin("Destroyed by smite");
                            }

                        }
                    }
                }
            }
            // Terrain is reassigned once, after every hex has been updated, so it is rebuilt from
            // the changed hex data.
            GraphicalMap.map.assignTerrainFromClimate();
        }

        public override string getFlavour() { return "The celestial orbs descend like burning hammer strikes from above. The skies light up brighter than any day, despite the late hour, but the people have barely time to look up before the impact. Death comes too fast to scream, for those caught in the immediate area, while those surrounding the sinful city are thrown to the floor as if kicked by a horse as the shockwave reaches them. Not one stone atop another will stand, when Ophanim's rage descends upon them."; }

        public override string getRestrictionText() { return "Can be cast anywhere"; }
    }
}
