/*
 * Founds a new orc society on an empty or ancient-ruins land location. validFor checks settlement
 * type, habitability and ocean, with no adjacency or shipyard requirement. complete creates a
 * fresh SG_Orc for the location, replaces the settlement with an infiltrated orc camp, and carries
 * over any old subsettlements. Progress per turn comes from the caster's command stat.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Rt_Orcs_StartHorde : Ritual
    {
        public Rt_Orcs_StartHorde(Location location) : base(location)
        {

        }

        public override string getName()
        {
            return "Start Horde";
        }

        public override string getDesc()
        {
            return "Starts a new orcish horde in an inhabitable location. This horde will start infiltrated, placing it under your control, but requiring you to grow it. Useful to begin massing for attacks on human nations.";
        }

        public override string getRestriction()
        {
            return "Requires an empty location with habilitability > 5%";
        }

        public override double getProfile()
        {
            return 30;
        }

        public override double getMenace()
        {
            return 0;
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
            // Only empty locations or ones holding Set_AncientRuins qualify. City ruins and any
            // other settlement fail here.
            if (ua.location.settlement != null)
            {
                if (!(ua.location.settlement is Set_AncientRuins))
                {
                    return false;
                }

            }

            // Habitability is a fraction: 0.05 is the 5% threshold, so 0.049 fails.
            if (ua.location.hex.getHabilitability() < 0.05)
            {
                return false;
            }

            if (ua.location.isOcean)
            {
                return false;
            }

            // No society, neighbour or shipyard test applies, so any land location passing the
            // checks above is valid.
            return true;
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
        /// gives 1.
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
            return 15;
        }

        public override void complete(UA u)
        {
            Location l = u.location;
            // A new SG_Orc is built for this location, so the result is a separate society rather
            // than an extension of the caster's.
            l.soc = new SG_Orc(map, l);

            // The old settlement is kept before replacement so its subsettlements, such as ancient
            // ruins, are appended to the new camp.
            Settlement s = l.settlement;

            l.settlement = new Set_OrcCamp(l);

            if (s != null)
            {
                foreach (Subsettlement s1 in s.subs)
                {
                    l.settlement.subs.Add(s1);
                }
            }

            // The camp starts flagged as infiltrated.
            l.settlement.isInfiltrated = true;


        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.ORC };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
