/*
 * Sets up a selectable scenario god. At the start it places the tomb and shows the Dark Empire
 * hint. At awakening it centres an eruption on the location holding a Set_TombOfGods settlement.
 * The eruption scars nearby hexes, halves the health of units there and ruins their settlements,
 * then the terrain is redrawn and She Who Will Feast is spawned for the dark society. Powers are
 * offered only once enough seals are broken, though this class's setup adds no powers of its own.
 */
using Assets.Code;
using System;
using UnityEngine;
namespace Assets.Code
{
    public class God_ScenarioDarkEmpire : God
    {
        public God_ScenarioDarkEmpire() : base() { }
        public override void setup(Map map)
        {
            base.setup(map);
        }
        public override string getDescFlavour()
        {
            return "";
        }
        public override string getDescMechanics()
        {
            return "This scenario assumes you have enshadowed a medium sized kingdom, and lets you play through certain approaches to using a Dark Empire to win the game.\n\nRecruit 'The Monarch' unique agent, take control of an enshadowed nation, then undermine your neighbour to prevail in war, with your Monarch leading your Dark Empire to victory";
        }
        public override String getName()
        {
            return "Scenario: Dark Empire";
        }
        public override string getDetailedMechanics() { return ""; }
        /// <summary>
        /// Nine seal thresholds in rising order; the agent caps below hold ten entries, one more
        /// than this list.
        /// </summary>
        public override int[] getSealLevels() { return new int[] { 12, 24, 44, 72, 108, 152, 204, 264, 332 }; }
        public override int[] getAgentCaps() { return new int[] { 3, 3, 3, 3, 4, 4, 4, 5, 5, 6 }; }
        public override Sprite getSupplicant()
        {
            return map.world.textureStore.agent_supplicantSnake;
        }
        public override bool selectable() { return true; }
        public override int getMaxTurns() { return 500; }
        public override Sprite getGodPortrait(World world) { return world.textureStore.god_snake_portrait; }
        public override Sprite getGodBackground(World world) { return world.textureStore.god_snake; }
        /// <summary>
        /// Keeps each power whose entry in the parallel powerLevelReqs list is at most
        /// map.overmind.sealsBroken; a requirement of 2 is met once two seals are broken, and a
        /// requirement of 0 from the start.
        /// </summary>
        public override System.Collections.Generic.List<Power> getPowers()
        {
            System.Collections.Generic.List<Power> enabledPowers = new System.Collections.Generic.List<Power>();
            for (int c = 0; c < powers.Count; c++)
                if (!(powerLevelReqs[c] > map.overmind.sealsBroken))
                    enabledPowers.Add(powers[c]);
            return enabledPowers;
        }
        public override double getWorldPanicOnAwake() { return 0.75; }
        public override void awaken()
        {
            base.awaken();
            // Falls back to the first location when no location has a Set_TombOfGods settlement,
            // so the eruption and the spawn still have a centre.
            Location centre = map.locations[0];
            foreach (Location l in map.locations)
            {
                if (l.settlement is Set_TombOfGods)
                {
                    centre = l;
                    break;
                }

            }
            Hex centreHex = centre.hex;
            foreach (Hex[] hexArray in World.staticMap.grid)
            {
                foreach (Hex h in hexArray)
                {
                    double dist = Math.Sqrt(((centreHex.x - h.x) * (centreHex.x - h.x) + (centreHex.y - h.y) * (centreHex.y - h.y)));
                    // The cutoff is 4 plus a Next(2) roll made afresh for each hex, so hexes near
                    // the rim are caught on some rolls and missed on others.
                    if (dist < 4 + Eleven.random.Next(2))
                    {
                        // Damage shrinks with distance: base effect plus a random part, minus dist
                        // times mg_volcanicBaseDist, truncated to an int.
                        h.volcanicDamage = (int)(map.param.mg_volcanicBaseEffect + Eleven.random.Next(map.param.mg_volcanicBaseRand) - dist * map.param.mg_volcanicBaseDist);
                        World.log("Volcanic effect applied " + h.x.ToString() + ", " + h.y.ToString());
                        if (dist >= 3 && Eleven.random.Next(3) != 0)
                            h.isMountain = true;
                        if (h.location != null)
                        {
                            System.Collections.Generic.List<Unit> kill = new System.Collections.Generic.List<Unit>();
                            foreach (Unit u in h.location.units)
                            {
                                // Each unit loses half its maxHp by integer division; with maxHp
                                // 10, a unit at hp 4 drops to -1 and is marked, while one at hp 5
                                // drops to 0 and is not.
                                u.hp -= u.maxHp / 2;
                                if (u.hp < 0)
                                {
                                    kill.Add(u);
                                }
                            }
                            // Deaths run after the loop, so if die takes the unit out of
                            // location.units, that list is not changed while it is being
                            // enumerated.
                            foreach (Unit u in kill) u.die(map, "Killed by a volcano");
                            if (h.location.settlement != null)
                            {
                                h.location.settlement.fallIntoRuin("Destroyed by volcanic eruption", null);
                            }
                        }
                    }
                }
            }
            GraphicalMap.map.assignTerrainFromClimate();
            UM_SheWhoWillFeast swwf = new UM_SheWhoWillFeast(centre, map.soc_dark);
            map.units.Add(swwf);
            centre.units.Add(swwf);
            GraphicalMap.panTo(centreHex.x, centreHex.y);
        }
        public override bool usesConventionalSeals() { return false; }
        /// <summary>
        /// Places the tomb on the map, then raises the Dark Empire hint; the base onStart is not
        /// called.
        /// </summary>
        public override void onStart(Map map)
        {
            map.placeTomb();
            map.hintSystem.popHint(HintSystem.hintType.SCENARIO_DARK_EMPIRE);
        }
        public override string getAwakenMessage() { return "She Who Will Feast will one day grow to devour the entire world, but newly born she is weak, and can be killed by mortal hands. She will grow constantly, and can be used to assault human forces, but be warned, you will lose if she is killed."; }
    }
}
