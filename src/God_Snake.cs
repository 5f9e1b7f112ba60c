/*
 * Defines She Who Will Feast, a selectable god whose setup registers five powers, each paired with
 * the seals-broken count that unlocks it. getPowers later reads those two lists by shared index.
 * Her supplicant starts with three snake traits. At awakening she erupts from the location holding
 * a Set_TombOfGods settlement, damaging hexes, units and settlements within a ragged radius. The
 * terrain is then redrawn, and she is placed there as a map unit of the dark society.
 */
using Assets.Code;
using System;
using UnityEngine;
namespace Assets.Code
{
    public class God_Snake : God
    {
        public God_Snake() : base() { }
        public override void setup(Map map)
        {
            // base.setup runs before the Adds, so these powers are appended after anything the
            // base puts in the lists.
            base.setup(map);
            // powers and powerLevelReqs are parallel lists, so each Add to one must be matched by
            // an Add to the other or getPowers will pair powers with the wrong requirement; Cloud
            // Senses needs 0 seals.
            powers.Add((Power)new P_CloudSenses(map)); powerLevelReqs.Add(0);
            // The requirement is taken from the power just added: its cost minus one, so a cost of
            // 3 would unlock it after 2 seals are broken.
            powers.Add((Power)new P_EyesInShadow(map)); powerLevelReqs.Add(powers[powers.Count - 1].getCost() - 1);
            // This requirement comes from map.param rather than from the power's cost.
            powers.Add((Power)new P_DangersInTheDark(map)); powerLevelReqs.Add(map.param.power_dangerInTheDarkReq);
            powers.Add((Power)new P_SplitShadow(map)); powerLevelReqs.Add(powers[powers.Count - 1].getCost() - 1);
            // Added on its own line, with its requirement added next, again by the cost-minus-one
            // rule on the last power in the list.
            powers.Add((Power)new P_FleetingServant(map));
            powerLevelReqs.Add(powers[powers.Count-1].getCost()-1);
        }
        public override string getDescFlavour()
        {
            return "She who will feast is a god-wyrm,  a terrible creature from the black of the void between stars, who has lain dormant for millions of years, until the stars are ripe for her hatching. \n\nA time will come when she will devour the world, and journey forth to lay her brood, dooming other worlds to be consumed by her offspring.";
        }
        public override string getDescMechanics() { return "This Elder God provides a range of powers which will support many different gameplay styles. She is a good starting point, as her powers allow exploration of all types of strategy, by disabling heroes and providing additional temporary agents to support your plans.\n\nWhen her last seal breaks, and She Who Will Feast emerges into the world she will exist on the world map as a controllable military unit. If she dies you will lose, but she will rapidly grow into a powerful military asset by herself. Her birth will destroy nearby settlements and devastate the local terrain."; }
        public override string getDetailedMechanics() {
            string s = "She Who Will Feast is designed to be simpler than others, ideal for either new players or for games focusing on the agents themselves, as opposed to a God's unique mechanics";
            s += "\n\n<b>Powers</b>";
            s += "\nThe powers of She Who Will Feast focus on the spread of shadow, which is one of the baseline strategies in the game. She allows infiltration of locations, to grant your agents faster access to cities and witches' covens, enabling faster and easier spread of shadow, which then unlocks powers available in the enshadowed regions, to harm the heroes who venture within.";
            s += "\n\n<b>Awakening</b>";
            s += "\nWhen She Who Will Feast awakens she emerges from her birth-tomb as a vast god-worm, a serpent the size of a village, and continues to grow as the turns pass. While in this state she will fight as an army which able to devour entire cities. If humanity's armies can kill her they will win, so she must be careful to avoid their strongest bastions. Minor kingdoms, or those already weakened by plague, war, or famine will easily fall to her assault.";
            s += "\n\n<b>Basic Strategy</b>";
            s += "\nA core strategy of this god is to take control of certain centrally-placed cities by first infiltrating them, then enshadowing them. After this, spreading shadow via Wells of Shadow lets you spread across entire continents. The most powerful of these nations can be turned into a Dark Empire by The Monarch agent, who can then command her forces to invade the other shadowed nations, to form a powerful fighting force.";

            return s;
        }
        public override string getName() { return "She Who Will Feast"; }
        public override Sprite getSupplicant()
        {
            return map.world.textureStore.agent_supplicantSnake;
        }
        /// <summary>
        /// Nine rising seal thresholds, ending at 375.
        /// </summary>
        public override int[] getSealLevels() { return new int[] { 12, 24, 44, 72, 108, 152, 204, 264, 375 }; }
        /// <summary>
        /// Ten agent caps, one more than the seal thresholds, starting at 2 and ending at 6.
        /// </summary>
        public override int[] getAgentCaps() { return new int[] { 2,  2, 3, 3, 4, 4, 4, 5, 5, 6 }; }
        public override bool selectable() { return true; }
        public override int getMaxTurns() { return 500; }

        public override string getCredits()
        {
            return "Contributing Designer: Jordan Vale";
        }
        public override Sprite getGodPortrait(World world) { return world.textureStore.god_snake_portrait; }
        public override Sprite getGodBackground(World world) { return world.textureStore.god_snake; }
        public override System.Collections.Generic.List<Power> getPowers()
        {
            System.Collections.Generic.List<Power> enabledPowers = new System.Collections.Generic.List<Power>();
            for (int c = 0; c < powers.Count; c++)
                if (!(powerLevelReqs[c] > map.overmind.sealsBroken))
                    enabledPowers.Add(powers[c]);
            return enabledPowers;
        }
        /// <summary>
        /// Returns a new list of three traits on each call, so callers may change it freely;
        /// hasSupplicantStartingTraits returns true alongside it.
        /// </summary>
        public override System.Collections.Generic.List<Trait> getSupplicantStartingTraits()
        {
            System.Collections.Generic.List<Trait> traits = new System.Collections.Generic.List<Trait>();
            traits.Add(new T_Snake_Conduit());
            traits.Add(new T_Snake_Enshadower());
            traits.Add(new T_Snake_MartyrForTheDark());
            return traits;
        }
        public override bool hasSupplicantStartingTraits() { return true; }
        public override double getWorldPanicOnAwake() { return 0.75; }
        public override void awaken()
        {
            base.awaken();
            // Defaults to the first location so the eruption has a centre even when no
            // Set_TombOfGods settlement is found; the loop stops at the first tomb.
            Location centre = map.locations[0];
            foreach(Location l in map.locations)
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
                    // Euclidean distance between grid coordinates; a hex at offset (2, 2) lies at
                    // about 2.83, inside the blast but short of the mountain ring at 3.
                    double dist = Math.Sqrt(((centreHex.x - h.x) * (centreHex.x - h.x) + (centreHex.y - h.y) * (centreHex.y - h.y)));
                    // With the per-hex roll the cutoff is 4 or higher, so hexes just beyond 4 are
                    // hit on some rolls only.
                    if (dist < 4+Eleven.random.Next(2))
                    {
                        // At dist 2 the hex gets base effect plus a random part, less 2 times
                        // mg_volcanicBaseDist; the result is cut to an int, not rounded.
                        h.volcanicDamage = (int)(map.param.mg_volcanicBaseEffect + Eleven.random.Next(map.param.mg_volcanicBaseRand) - dist * map.param.mg_volcanicBaseDist);
                        World.log("Volcanic effect applied "+h.x.ToString()+", "+h.y.ToString());
                        // Mountains form only in the outer ring, at distance 3 or more, and only
                        // when Next(3) does not return zero.
                        if (dist >= 3 && Eleven.random.Next(3) != 0)
                            h.isMountain = true;
                        if (h.location != null)
                        {
                            System.Collections.Generic.List<Unit> kill = new System.Collections.Generic.List<Unit>();
                            foreach (Unit u in h.location.units)
                            {
                                // Every unit at the location takes half its maxHp, rounded down;
                                // with maxHp 7 it loses 3.
                                u.hp -= u.maxHp / 2;
                                // Marked for death only below zero; a unit left at exactly 0 hp is
                                // not passed to die here.
                                if (u.hp < 0)
                                {
                                    kill.Add(u);
                                }
                            }
                            // die is called after the enumeration ends, so any removal it makes
                            // from location.units cannot disturb the loop.
                            foreach (Unit u in kill) u.die(map, "Killed by a volcano");
                            if (h.location.settlement != null)
                            {
                                // Any settlement in the blast falls into ruin whether or not units
                                // died there.
                                h.location.settlement.fallIntoRuin("Destroyed by volcanic eruption", null);
                            }
                        }
                    }
                }
            }
            // Terrain is reassigned once, after every hex in the grid has its final volcanic
            // damage and mountain flag.
            GraphicalMap.map.assignTerrainFromClimate();
            // The unit is created at the centre location for map.soc_dark and added both to the
            // map's units and to that location's units.
            UM_SheWhoWillFeast swwf = new UM_SheWhoWillFeast(centre, map.soc_dark);
            map.units.Add(swwf); centre.units.Add(swwf);
            // Moves the view to the centre hex so the spawn is on screen.
            GraphicalMap.panTo(centreHex.x, centreHex.y);
        }
        public override string getAwakenMessage() { return "She Who Will Feast will one day grow to devour the entire world, but newly born she is weak, and can be killed by mortal hands. She will grow constantly, and can be used to assault human forces, but be warned, you will lose if she is killed."; }
    }
}
