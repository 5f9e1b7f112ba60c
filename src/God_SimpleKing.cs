/*
 * Sets up a selectable tutorial god with the Laughing King's portrait, background and flavour
 * text. Its own setup adds no powers and its onStart does nothing. Its awakening follows the same
 * steps: it finds the location holding a Set_TombOfGods settlement, or else the first location. It
 * scars the hexes within a ragged radius of that location, halves the health of units there and
 * ruins settlements. It then reassigns terrain, spawns She Who Will Feast for the dark society and
 * pans the camera to her.
 */
using Assets.Code;
using System;
using UnityEngine;
namespace Assets.Code
{
    public class God_SimpleKing : God
    {
        public God_SimpleKing() : base() { }
        public override void setup(Map map)
        {
            base.setup(map);
        }
        public override string getDescFlavour()
        {
            return "A certain cursed scripture, lost to the ages aeons ago, tells a tale of The Laughing King. Both incredulous occult circles and respected divination schools claim that once every millennia this same Tome resurfaces, driving it's readers insane and spreading a terrible darkness across the world.\n\nReaders of The Laughing King know the truth of this world, the worlds to come and the worlds that preceded this one.";
        }
        public override string getDescMechanics()
        {
            return "For the purposes of this tutorial, Iastur has neither powers nor an awakening";
        }
        public override String getName()
        {
            return "Tutorial: Basics";
        }
        public override string getDetailedMechanics()
        {
            // Builds the help text by appending headed sections in order; the <b> tags stay in the
            // string as rich-text bold, and each heading starts after a blank line.
            string s = "She Who Will Feast is designed to be simpler than others, ideal for either new players or for games focusing on the agents themselves, as opposed to a God's unique mechanics";
            s += "\n\n<b>Powers</b>";
            s += "\nThe powers of She Who Will Feast focus on the spread of shadow, which could be considered the baseline strategy for the game. She allows infiltration of locations, to allow your agents faster access to cities and witches' covens, to allow faster and easier spread of shadow, and then unlocks powers which operate in these shadow regions, to harm the heroes who venture within";
            s += "\n\n<b>Awakening</b>";
            s += "\nWhen She Who Will Feast awakenes she emerges from her birth-tomb as a vast god-worm, a serpent the size of a village, and continues to grow as the turns pass. While in this state she will fight as an army, and is able to devour entire cities. If humanity's armies can kill her they will win, so she must be careful to avoid their strongest bastions, but minor kingdoms, or those already weakened by plague, war or famine will easily fall to her assault.";
            s += "\n\n<b>Basic Strategy</b>";
            s += "\nA core strategy of this god is to take control of certain centrally-placed cities by infiltrating them, then enshadowing them. After this, spreading shadow via Wells of Shadow lets you spread across entire continents. The most powerful of these nations can be turned into a Dark Empire by The Monarch agent, who can then command her forces to invade the other shadowed nations, to form a powerful fighting force.";
            return s;
        }
        public override int[] getSealLevels() { return new int[] { 12, 24, 44, 72, 108, 152, 204, 264, 332 }; }
        /// <summary>
        /// Ten caps, one more than the nine seal levels; the first two entries are 2.
        /// </summary>
        public override int[] getAgentCaps() { return new int[] { 2, 2, 3, 3, 4, 4, 4, 5, 5, 6 }; }
        public override Sprite getSupplicant()
        {
            return map.world.textureStore.agent_supplicantSnake;
        }
        public override bool selectable() { return true; }
        public override int getMaxTurns() { return 500; }
        public override Sprite getGodPortrait(World world) { return world.textureStore.god_laughing_portrait; }
        public override Sprite getGodBackground(World world) { return world.textureStore.god_laughing; }
        /// <summary>
        /// Builds a fresh list on each call from the parallel powers and powerLevelReqs lists,
        /// taking each power whose requirement does not exceed the seals broken.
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
            // If no location holds a Set_TombOfGods settlement, the first location is used as the
            // centre.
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
                    // Straight-line distance in grid coordinates: a hex 3 across and 4 down lies
                    // at distance 5 and stays outside the blast even when the roll adds 1, since
                    // the test is strict.
                    double dist = Math.Sqrt(((centreHex.x - h.x) * (centreHex.x - h.x) + (centreHex.y - h.y) * (centreHex.y - h.y)));
                    // The radius roll is made inside the loop, once per hex, so the blast edge
                    // differs from hex to hex.
                    if (dist < 4 + Eleven.random.Next(2))
                    {
                        h.volcanicDamage = (int)(map.param.mg_volcanicBaseEffect + Eleven.random.Next(map.param.mg_volcanicBaseRand) - dist * map.param.mg_volcanicBaseDist);
                        World.log("Volcanic effect applied " + h.x.ToString() + ", " + h.y.ToString());
                        // Only hexes at distance 3 or more can become mountains, and then only
                        // when the Next(3) roll is not zero; nearer hexes keep their mountain flag
                        // as it was.
                        if (dist >= 3 && Eleven.random.Next(3) != 0)
                            h.isMountain = true;
                        if (h.location != null)
                        {
                            System.Collections.Generic.List<Unit> kill = new System.Collections.Generic.List<Unit>();
                            foreach (Unit u in h.location.units)
                            {
                                u.hp -= u.maxHp / 2;
                                // The test is strictly below zero, so a unit left at exactly 0 hp
                                // is not passed to die here.
                                if (u.hp < 0)
                                {
                                    kill.Add(u);
                                }
                            }
                            // Killing is done in a second pass over the collected list, so the
                            // location's unit list is not altered mid-enumeration if die removes
                            // from it.
                            foreach (Unit u in kill) u.die(map, "Killed by a volcano");
                            if (h.location.settlement != null)
                            {
                                // Ruin does not depend on any unit dying, so a settlement inside
                                // the radius falls even when it holds no units.
                                h.location.settlement.fallIntoRuin("Destroyed by volcanic eruption", null);
                            }
                        }
                    }
                }
            }
            // Called once, after the whole grid pass has set every volcanicDamage and mountain
            // flag.
            GraphicalMap.map.assignTerrainFromClimate();
            // The new unit is added both to map.units and to centre.units, so it is listed on the
            // map and present at the centre location.
            UM_SheWhoWillFeast swwf = new UM_SheWhoWillFeast(centre, map.soc_dark);
            map.units.Add(swwf);
            centre.units.Add(swwf);
            GraphicalMap.panTo(centreHex.x, centreHex.y);
        }
        public override bool usesConventionalSeals() { return false; }
        /// <summary>
        /// Empty override: the tutorial does no start setup and does not run the base onStart.
        /// </summary>
        public override void onStart(Map map)
        {
        }
        public override string getAwakenMessage() { return "She Who Will Feast will one day grow to devour the entire world, but newly born she is weak, and can be killed by mortal hands. She will grow constantly, and can be used to assault human forces, but be warned, you will lose if she is killed."; }
    }
}
