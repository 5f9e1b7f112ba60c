/*
 * Lets a ruler order a hero to hunt a target agent, backed by a newly created cavalry escort.
 * getUtility weighs base reluctance, war, distance and the target's menace, with the menace
 * reduced by the ruler's shadow. valid refuses a hiding target or a hero who is the Chosen One,
 * and requires a military unit homed here for the ruler's society. complete sends the messages,
 * creates the escort at the hero's location, and links hero and escort through paired tasks before
 * adding the escort to the map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace Assets.Code
{
    /// <summary>
    /// Orders a hero, with a cavalry escort, to hunt down a target agent.
    /// </summary>
    public class Act_AttackAgent : Action
    {

        public UA hero;
        public UA target;
        public SocialGroup society;

        public Act_AttackAgent(Location loc, SocialGroup us, UA sg, UA hero) : base(loc)
        {
            this.target = sg;
            society = us;
            this.hero = hero;
        }

        public override string getName()
        {
            return "Hunt " + target.getName();
        }

        public override string getShortDesc()
        {
            return "Send forces to hunt down " + target.getName();
        }

        public override int[] getPositiveTags()
        {
            return new int[] { Tags.COMBAT };
        }

        public override int[] getNegativeTags()
        {
            return target.person.getTags();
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
            if (reasons!= null) reasons.Add(new ReasonMsg("Base reluctance", s));

            if (society.isAtWar())
            {
                s = -150f;
                u += s;
                if (reasons != null) reasons.Add(new ReasonMsg("Cannot spare forces", s));
            }



            // Distance is step distance minus one, so a target one step away adds nothing. At 4
            // steps the term is 3 times utility_soc_deployCavDistancePenalty, floored at
            // utility_soc_warDistancePenaltyCap.
            int dist = map.getStepDist(target.location, society)-1;

            if (dist > 0)
            {
                s = dist * map.param.utility_soc_deployCavDistancePenalty;
                if (s < map.param.utility_soc_warDistancePenaltyCap) s = map.param.utility_soc_warDistancePenaltyCap;
                u += s;
                if (reasons != null) reasons.Add(new ReasonMsg("Distance between", s));
            }

            // Menace counts in full, then shadow cancels part of it: menace 40 with ruler shadow
            // 0.25 nets 40 - 10 = 30.
            s = target.menace;
            u += s;
            if (reasons != null) reasons.Add(new ReasonMsg("Target Menace", s));

            s = target.menace * ruler.shadow * -1;
            if (s!= 0f)
            {
                u += s;
                if (reasons != null) reasons.Add(new ReasonMsg("Enshadowed are blind to threats", s));
            }
            return u;
        }

        public override bool valid(Person ruler, SettlementHuman settlementHuman)
        {
            if (target.task is Task_InHiding) return false;
            if (hero == map.awarenessManager.getChosenOne()) return false;

            // Any UM whose home is this location and whose society is the ruler's satisfies the
            // check. The escort itself is newly created in complete rather than taken from these
            // units.
            foreach (Unit u in settlementHuman.location.units) {

                if (u is UM) {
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
            map.addMessage(hero.getName() + " has been ordered to hunt down " + target.getName() + " with cavalry escort", 1, false, target.location.hex);

            map.addUnifiedMessage(hero, target, "Hero ordered to attack", hero.getName() + " has been ordered to hunt down " + target.getName() + " at any cost, and has been assigned a military cavalry escort to ensure they have the power required to accomplish this task", UnifiedMessage.messageType.HERO_WITH_ESCORT_ATTACKING, false);

            // The escort takes the hero's location and society. The two tasks reference each
            // other: the hero attacks with the escort, and the escort follows the hero. The escort
            // is added to map.units only after both tasks are set.
            UM_CavalryEscort escort = new UM_CavalryEscort(hero.location, hero.society, hero);

            hero.task = new Task_AttackUnitWithEscort(hero, target, escort);

            escort.task = new Task_EscortUA(hero);

            map.units.Add(escort);

        }
    }
}
