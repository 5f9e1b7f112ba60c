/*
 * Defines the power that plants a Heart of the Forest on a land location and records the
 * location's index in the Vinerva god's hearts list. validTarget accepts land without a Heart in
 * three cases: no hearts exist yet, the location is within the growth distance of a recorded
 * heart, or a person there carries a seed item. cast can use up one seed, and it updates the two
 * fields that getCost reads. The first cast is free, and later casts cost more as timesUsed
 * climbs.
 */
using UnityEngine;
using System.Linq;
using System;

namespace Assets.Code
{
    public class P_Vinerva_HeartOfForest : Power
    {
        /// <summary>
        /// Set by the first cast. Until then getCost returns 0, so the opening Heart can always be
        /// afforded.
        /// </summary>
        public bool hasBeenCast;
        /// <summary>
        /// Raised only by casts that reach the end of cast. A cast that uses up a seed returns
        /// early and leaves it unchanged.
        /// </summary>
        public int timesUsed = 0;
        public P_Vinerva_HeartOfForest(Map map) : base(map)
        {

        }


        override public string getName()
        {
            return "Heart of the Forest";
        }

        override public string getDesc()
        {
            return "Vinerva grows at an alarming pace, expanding her dominion across the land via her Hearts. Her powers can only be used around them, and they grow one from the other, spread by powers or by agents gathering seeds from existing Hearts and planting them elsewhere. Cost grows as the power is used.";
        }

        override public Sprite getIconFore()
        {
            return map.world.iconStore.forest;
        }

        override public bool validTarget(Unit unit)
        {
            return false;
        }

        /// <summary>
        /// The Heart check runs before the god lookup, so a second Heart on the same settlement is
        /// refused even if a seed is present. If the god is not a God_Vinerva, the distance checks
        /// are skipped and only the seed check can accept the target.
        /// </summary>
        override public bool validTarget(Location loc)
        {
            if (loc.isOcean)
            {
                return false;
            }

            if(loc.settlement != null)
            {
                foreach(Subsettlement sub in loc.settlement.subs)
                {
                    if(sub is Sub_Vinerva_HeartOfForest)
                    {
                        return false;
                    }
                }
            }

            var god = map.overmind.god as God_Vinerva;

            if (god != null)
            {
                // With no hearts recorded, any land location without a Heart is valid. This lets
                // the first Heart be placed anywhere.
                if (god.hearts.Count == 0)
                {
                    return true;
                }

                foreach (int heartIndx in god.hearts)
                {
                    if (map.getStepDist(loc, map.locations[heartIndx]) <= map.param.power_vinerva_growthMaxDist)
                    {
                        return true;
                    }
                }
            }

            // Seed route: a person standing here who carries an I_VinervaSeed makes the location
            // valid, however far it is from any Heart.
            foreach(Unit unit in loc.units)
            {
                if(unit.person != null)
                {
                    foreach(Item item in unit.person.items)
                    {
                        if(item is I_VinervaSeed)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        override public int getCost()
        {
            if(!hasBeenCast)
            {
                return 0;
            }
            // Cost = min(4, max(1, timesUsed / 2)) with integer division. For example, timesUsed 0
            // to 3 gives 1, 4 gives 2, 6 gives 3, and 8 or more gives 4.
            return Math.Min(4, Math.Max(1, timesUsed / 2));
        }

        override public void cast(Location loc)
        {
            base.cast(loc);
            hasBeenCast = true;

            // Empty locations get a minor settlement to hold the Heart. Its subs are cleared so
            // the Heart is the only subsettlement.
            if (loc.settlement == null)
            {
                loc.settlement = new Set_MinorOther(loc);
                loc.settlement.subs.Clear();
            }

            // The Heart subsettlement is added only while fewer than 5 subs exist. The location
            // index is still added to god.hearts below either way.
            if (loc.settlement.subs.Count < 5)
            {
                loc.settlement.subs.Add(new Sub_Vinerva_HeartOfForest(loc.settlement));
            }

            God_Vinerva god = loc.map.overmind.god as God_Vinerva;
            if (god != null)
            {
                god.hearts.Add(loc.index);
            }

            // Only the first seed found is removed, on the first unit carrying one. The return
            // then skips the timesUsed increment below.
            foreach(Unit unit in loc.units)
            {
                if(unit.person != null)
                {
                    for(int i = 0; i < unit.person.items.Length; i++)
                    {
                        if(unit.person.items[i] is I_VinervaSeed)
                        {
                            unit.person.items[i] = null;
                            return;
                        }
                    }
                }
            }

            timesUsed++;
        }

        override public string getFlavour()
        {
            return "Hearts of the Forest are the nexus of the roots, vines and intertwined branches, from which a powerful non-human creature arises, shared amongst all her hearts. Completely alien, and driven by motives utterly unconcerned with human wellbeing or survival, it plots on scales humans cannot imagine, and plans over the course of millenia.";
        }

        override public string getRestrictionText()
        {   
            return "Must be cast on land";
        }
    }
}
