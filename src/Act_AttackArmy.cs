/*
 * Lets a ruler send every human army homed at this location against a target military unit.
 * getUtility weighs reluctance, war, distance and menace as the hero-hunting action does, but
 * charges distance with the war per-step penalty. It adds -5000 when a dark-empire or
 * Ophanim-controlled society would attack the dark society. valid only checks that some military
 * unit is homed here for the ruler's society, and complete then retargets each matching army.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace Assets.Code
{
    /// <summary>
    /// Orders the armies based at this location to attack a target military unit.
    /// </summary>
    public class Act_AttackArmy : Action
    {

        public UM target;
        public SocialGroup society;

        public Act_AttackArmy(Location loc, SocialGroup us, UM target) : base(loc)
        {
            this.target = target;
            society = us;
        }

        public override string getName()
        {
            return "Engage " + target.getName();
        }

        public override string getShortDesc()
        {
            return "Militarily Engage " + target.getName();
        }

        public override int[] getPositiveTags()
        {
            return new int[] { Tags.COMBAT, Tags.DANGER };
        }

        public override int[] getNegativeTags()
        {
            // A target with a person contributes that person's tags; a target without one falls
            // back to its own positive tags.
            if (target.person != null)
            {
                return target.person.getTags();
            } else
            {
                return target.getPositiveTags();
            }
        }

        public override Sprite getIconFore()
        {
            return target.getPortraitForeground();
        }

        public override Sprite getIconBack()
        {
            return target.getPortraitBackground();
        }


        public override double getUtility(SettlementHuman soc, Person ruler, List<ReasonMsg> reasons)
        {
            double u = 0f;
            double s = 0f;

            s = -map.param.utility_soc_huntHeroReluctance;
            u += s;
            if (reasons != null) reasons.Add(new ReasonMsg("Base reluctance", s));

            if (society.isAtWar())
            {
                s = -150f;
                u += s;
                if (reasons != null) reasons.Add(new ReasonMsg("Cannot spare forces", s));
            }



            // Step distance minus one: an adjacent target adds nothing. At 5 steps the term is 4
            // times utility_soc_warDistancePenaltyPerStep, floored at
            // utility_soc_warDistancePenaltyCap.
            int dist = map.getStepDist(target.location, society) - 1;

            if (dist > 0)
            {
                s = dist * map.param.utility_soc_warDistancePenaltyPerStep;
                if (s < map.param.utility_soc_warDistancePenaltyCap) s = map.param.utility_soc_warDistancePenaltyCap;
                u += s;
                if (reasons != null) reasons.Add(new ReasonMsg("Distance between", s));
            }

            s = target.menace;
            u += s;
            if (reasons != null) reasons.Add(new ReasonMsg("Target Menace", s));


            // Shadow discounts menace, and a ruler at shadow 1 cancels the menace term entirely.
            s = target.menace * ruler.shadow * -1;
            if (s != 0f)
            {
                u += s;
                if (reasons != null) reasons.Add(new ReasonMsg("Enshadowed are blind to threats", s));
            }

            // Only Society instances are checked here; other SocialGroup kinds never receive the
            // -5000 term.
            Society soc2 = society as Society;
            if (soc2 != null) {
                if ((soc2.isDarkEmpire || soc2.isOphanimControlled) && target.society == map.soc_dark)
                {
                    s = -5000;
                    u += s;
                    if (reasons != null) reasons.Add(new ReasonMsg("Won't attack Dark", s));

                }
            }
            return u;
        }

        public override bool valid(Person ruler, SettlementHuman settlementHuman)
        {
            // Any UM satisfies this check, whereas complete orders only UM_HumanArmy units.
            foreach (Unit u in settlementHuman.location.units)
            {
                if (u is UM)
                {
                    if (u.homeLocation == settlementHuman.location.index && u.society == ruler.society)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public override void complete()
        {
            foreach(Unit u in map.units)
            {
                // Matches on the action's society rather than the ruler's, and on home location.
                // Each match has its task replaced with Task_AttackArmy and gets its own unified
                // message.
                if (u.society == society && u is UM_HumanArmy && u.homeLocation == location.index) { 
                    UM_HumanArmy army = (UM_HumanArmy)u;
                    army.task = new Task_AttackArmy(target, army);
                    map.addUnifiedMessage(army, target, "Army ordered to attack army", u.getName() + " has been ordered to attack " + target.getName(), UnifiedMessage.messageType.ARMY_ORDERED_TO_ATTACK_ARMY, false);
                }
            }
        }
    }
}
