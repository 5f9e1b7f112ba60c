/*
 * Lets an orc agent extend its own society's horde onto a new land location by turning it into an
 * orc camp. validFor decides where the ritual may be cast, based on settlement type, habitability,
 * ocean, and how the location can be reached. The location must border the horde, or be coastal
 * with a NEW_SHIPS camp in the same society, or the society must have had no locations last turn.
 * Progress per turn comes from the caster's command stat. complete hands the location to the
 * caster's society and rebuilds its settlement as an infiltrated orc camp.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Rt_Orcs_ClaimTerritory : Ritual
    {
        public Rt_Orcs_ClaimTerritory(Location location) : base(location)
        {
        }

        public override string getName()
        {
            return "Claim Territory";
        }

        public override string getDesc()
        {
            return "Expands the horde your warlord belongs to into a new location. Useful to begin massing for attacks on human nations.";
        }

        public override string getRestriction()
        {
            return "Requires an empty location (can include city ruins or ancient ruins) with habilitability > 5%. If not adjacent to your existing horde requires the location to be coastal and you to have an orcish shipyard (with ships), OR for your horde to currently occupy no locations.";
        }
        public override string getCastFlavour()
        {
            return "New lands are settled by the orcs. Hardy, fast to reproduce and able to eat almost anything, the orcs are capable colonists, rapidly expanding their society to the newly acquired locations.";
        }

        public override double getProfile()
        {
            return 30;
        }

        public override double getMenace()
        {
            return 10;
        }


        public override Sprite getSprite()
        {
            return map.world.iconStore.orcDefences;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.COMMAND;
        }

        public override bool validFor(UA ua)
        {
            // An occupied location qualifies only if its settlement is city ruins, ancient ruins
            // or a Set_MinorOther. Any other settlement type fails here.
            if (ua.location.settlement != null)
            {
                if (!(ua.location.settlement is Set_CityRuins) && !(ua.location.settlement is Set_AncientRuins) && !(ua.location.settlement is Set_MinorOther))
                {
                    return false;
                }

                // A Set_MinorOther passes only when every subsettlement is Sub_AncientRuins. One
                // with an empty subs list also passes.
                if (ua.location.settlement is Set_MinorOther sm)
                {
                    foreach (Subsettlement s in sm.subs)
                    {
                        if (!(s is Sub_AncientRuins))
                        {
                            return false;
                        }
                    }
                }
            }

            // Habitability is compared as a fraction, so 0.05 is the 5% from the restriction text:
            // 0.049 fails and 0.05 passes.
            if (ua.location.hex.getHabilitability() < 0.05)
            {
                return false;
            }

            if (ua.location.isOcean)
            {
                return false;
            }

            // A society that held no locations last turn may claim anywhere that passed the checks
            // above, with no adjacency or shipyard test.
            if (ua.society.lastTurnLocs.Count == 0)
                return true;

            // Any neighbour already owned by the caster's society makes the location a direct land
            // expansion.
            foreach (Location ln in ua.location.getNeighbours())
            {
                if (ln.soc == ua.society)
                {
                    return true;
                }
            }

            // A coastal location that is not adjacent is still valid if any location of the same
            // society holds an orc camp with the NEW_SHIPS specialism, which
            // Rt_Orcs_CommandeerShips sets.
            if (ua.location.isCoastal)
            {
                foreach (Location l in map.locations)
                {
                    if (l.soc == ua.society && l.settlement is Set_OrcCamp so && so.specialism == (int)Set_OrcCamp.orcCampSpecialism.NEW_SHIPS)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public override bool valid()
        {
            return true;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override int getCompletionMenace()
        {
            return 5;
        }

        public override int getCompletionProfile()
        {
            return 10;
        }

        /// <summary>
        /// Progress per turn is the command stat. A total below 1 is raised by one, so command 0
        /// yields 1, and the "Base" reason is recorded only in that case.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {


            int contribution = 0;
            contribution += unit.getStatCommand();

            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Command", unit.getStatCommand()));
            }

            if (contribution < 1)
            {
                contribution++;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Base", 1));
                }

            }

            return contribution;


        }

        public override double getComplexity()
        {
            return 45;
        }

        public override void complete(UA u)
        {
            // Ownership moves to the caster's society before the settlement is rebuilt.
            Location l = u.location;
            l.soc = u.society;

            // The old settlement is read before it is replaced so its subsettlements, such as
            // ancient ruins, can be appended to the new camp. Swapping these steps would lose
            // them.
            Settlement s = l.settlement;

            l.settlement = new Set_OrcCamp(l);

            if (s != null)
            {
                foreach (Subsettlement s1 in s.subs)
                {
                    l.settlement.subs.Add(s1);
                }
            }

            // The new camp is flagged infiltrated as soon as it is created.
            l.settlement.isInfiltrated = true;

            
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.ORC };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] {  };
        }
    }
}
