/*
 * Defines an INTRIGUE challenge, available once its city subsettlement is infiltrated, that lowers
 * diplomatic relations between the location's Society and each neighbouring Society. Profile grows
 * with how many locations the society held last turn, and menace grows with its highest
 * international tension. complete subtracts a parameter amount from each relation status and
 * clamps the result at -1.
 */
using System; 
using System.Collections.Generic;


namespace Assets.Code
{
    public class Ch_InflameTensions : Challenge
    {
        /// <summary>
        /// The city subsettlement whose infiltration decides valid.
        /// </summary>
        public Sub_City sub; 
        public Ch_InflameTensions(Location loc, Sub_City subsettlement)
            : base(loc)
        {
            sub = subsettlement; 
        }

        public override string getName()
        {
            return "Inflame Tensions";
        }

        public override string getDesc()
        {
            // The amount is shown as a percentage truncated to an int, so 0.15 shows as 15%.
            return "Decreases International Relations between this location's society and all its neighbours by " + ((int)(100.0 * map.param.ch_inflameTensionsAmount)).ToString() + "%, potentially causing heroes to disrupt or attack each other, or even starting a war"; 
        }

        public override string getCastFlavour()
        {
            return "International politics relies on a series of letters and diplomatic missions. Intercepting the messenger and switching the letters is all it takes to eventually drive tens of thousands of men to war and death.";
        }

        public override double getProfile()
        {
            // Profile is 5 per location the society held last turn, so 8 locations give 40. If the
            // location's soc is not a Society, profile is 0.
            Society soc = location.soc as Society; 
            if (soc != null)
            {
                return soc.lastTurnLocs.Count * 5.0; 
            }
            return 0; 
        }
        public override double getMenace()
        {
            Society soc = location.soc as Society;
            if (soc != null)
            {
                // The highest tension is scaled by 100, so 0.35 gives a menace of 35. A
                // non-Society gives 0.
                return soc.data_highestInternationalTension * 100.0; 
            }
            return 0; 
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.INTRIGUE;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Stat: Intrigue", Math.Max(1, unit.getStatIntrigue())));

            return Math.Max(1, unit.getStatIntrigue());
        }

        public override double getComplexity()
        {
            return 30;
        }

        public override int getCompletionMenace()
        {
            return 3;
        }
        public override int getCompletionProfile()
        {
            return 8;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.badDiplomacy;
        }

        public override int isGoodTernary()
        {
            return -1; 
        }

        public override void complete(UA u)
        {
            // Uses the social group at the agent's current location. If that group is not a
            // Society, nothing changes.
            Society soc = u.location.soc as Society; 
            if (soc != null)
            {
                foreach (SocialGroup sg in soc.getNeighbours())
                {
                    Society sgNeigh = sg as Society; 
                    // Neighbours that are not Society objects are skipped.
                    if (sgNeigh != null)
                    {
                        DipRel dr = soc.getRel(sgNeigh);
                        dr.status -= map.param.ch_inflameTensionsAmount;
                        // Status is floored at -1. With an amount of 0.2, a status of -0.9 becomes
                        // -1.1 and is clamped to -1.
                        if (dr.status < -1) dr.status = -1;
                    }
                }
            }
        }
        public override bool valid()
        {
            return sub.infiltrated;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.COMBAT, Tags.CRUEL, Tags.DISCORD };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { Tags.COOPERATION };
        }
    }
}
