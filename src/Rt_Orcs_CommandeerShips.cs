/*
 * Lets an orc agent at a human port give ships to an orc shipyard somewhere on the map. validFor
 * needs docks at the caster's human settlement and at least one STEAL_SHIPS orc camp anywhere.
 * complete picks one such camp at random and switches its specialism to NEW_SHIPS, which is what
 * Rt_Orcs_ClaimTerritory looks for when allowing overseas claims. Progress comes from the might
 * stat.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Rt_Orcs_CommandeerShips : Ritual
    {

        public Rt_Orcs_CommandeerShips(Location location) : base(location)
        {

        }

        public override string getName()
        {
            return "Commandeer Ships";
        }

        public override string getDesc()
        {
            return "Turns an empty shipyard in the warlord's horde into an orcish shipyard, allowing overseas colonisation";
        }

        public override string getRestriction()
        {
            return "Requires a human settlement with a dock and for the Warlord's horde to have an empty shipyard.";
        }
        public override string getCastFlavour()
        {
            return "In the middle of the night, orcish forces storm the docks, crushing the human defenders, seizing the moored vessels and burning whatever they cannot steal.";
        }

        public override double getProfile()
        {
            return 15;
        }

        public override double getMenace()
        {
            return 10;
        }


        public override Sprite getSprite()
        {
            return map.world.iconStore.docks;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.MIGHT;
        }

        public override bool validFor(UA ua)
        {
            // Only human settlements are candidates. The loop scans all subsettlements and needs
            // at least one Sub_Docks.
            if (ua.location.settlement is SettlementHuman sh)
            {
                bool port = false;
                foreach (Subsettlement s in sh.subs)
                {
                    if (s is Sub_Docks)
                    {
                        port = true;
                    }
                }
                if (!port)
                {
                    return false;
                }

                // This scan covers every location held by any SG_Orc society, not only the
                // caster's own, and needs one camp with the STEAL_SHIPS specialism.
                foreach (Location l in map.locations)
                {
                    if (l.soc is SG_Orc && l.settlement is Set_OrcCamp so && so.specialism == (int)Set_OrcCamp.orcCampSpecialism.STEAL_SHIPS)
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
        /// Progress per turn is the might stat. A total below 1 is raised by one, so might 0 gives
        /// 1.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {


            int contribution = 0;
            contribution += unit.getStatMight();

            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Might", unit.getStatMight()));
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
            // counter counts the eligible camps seen so far. Picking a camp when Next(counter) is
            // 0 is reservoir sampling: with uniform draws, the first of three camps is kept with
            // chance 1 × 1/2 × 2/3 = 1/3, and so is each of the others.
            int counter = 0;



            Set_OrcCamp chosen = null;
            //iterate on all existing orcish camps
            foreach (Location l in map.locations)
            {
                // The eligibility test repeats validFor's map scan, so it can change if camps
                // changed specialism while the ritual was in progress.
                if (l.soc is SG_Orc && l.settlement is Set_OrcCamp so && so.specialism == (int)Set_OrcCamp.orcCampSpecialism.STEAL_SHIPS)
                {
                    counter++;
                    if (Eleven.random.Next(counter) == 0)
                    {
                        chosen = so;
                    }
                }
            }

            // If no STEAL_SHIPS camp remains at completion, nothing changes and this method sets
            // no message.
            if (chosen != null)
            {

                // After the switch, this camp no longer counts for this ritual's validFor, and it
                // now enables coastal claims by its society.
                chosen.specialism = (int)Set_OrcCamp.orcCampSpecialism.NEW_SHIPS;
                msgString = "The orcish shipyard at " + chosen.location.shortName + " has received the ships";
            }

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
