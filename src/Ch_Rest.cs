/*
 * Restores HP to an agent and to its minions that are neither undead nor orc, two points each per
 * completion, capped at maximum HP. Completion also raises the agent's awareness to that of the
 * location's person. It moves the agent's shadow toward the settlement's and, at a human home
 * settlement, registers one funding action for the hero. AI utility adds a base of 15, the missing
 * HP share of the agent and of eligible minions, and, for non-commandable units other than the
 * chosen one, a desire that grows with challenges since resting. Undead or orc agents cannot rest,
 * and strong Ophanim faith turns AI UAG units away.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Assets.Code;

namespace Assets.Code
{
    //===========================
    //===========================
    // Ch_Rest - generic challenge to raise HP
    //===========================
    //===========================
    public class Ch_Rest : Challenge
    {


    

        //============================
        // constructor
        //===========================
        public Ch_Rest(Location loc) : base(loc)
        {
        }

        //============================
        //============================
        public override double getMenace()
        {
            return 0;
        }

        //============================
        // Challenge type for AI
        //===========================
        public override challengeStat getChallengeType()
        {
            return challengeStat.OTHER;
        }

        //============================
        // Name
        //===========================
        public override string getName()
        {
            return "Rest and Resupply";
        }

        //============================
        //============================
        public override string getDesc()
        {
            return "Heals HP on the agent and any non-undead, non-orc minions. This challenge can be performed by multiple units at the same time.";
        }

        public override string getRestriction()
        {
            return "Agent must not be <b>undead</b> or <b>orc</b>";
        }
        public override string getCastFlavour()
        {
            return "The body must rest, the flesh must heal. Both villain and hero alike must take leave from battle to regain their energies, before heading out to fight once again.";
        }
        //============================
        // relative difficulty
        //===========================
        public override double getProfile()
        {
            return 20;
        }


        //============================
        //============================
        public override double getUtility(UA ua, List<ReasonMsg> reasons)
        {
            double total = base.getUtility(ua, reasons);

            // With a positive maxHp this is the HP fraction; otherwise frac stays at raw hp. At hp
            // 3 of 10 the term is 0.7 * utility_UA_heal.
            double frac = ua.hp;
            if ( ua.maxHp > 0)
            {
                frac /= ua.maxHp;
            }
            double val = 1 - frac;
            val *= map.param.utility_UA_heal;
            total += val;

            double baseVal = 15;
            total += baseVal;
            if (reasons != null)
            {
                reasons.Add( new ReasonMsg("Base", baseVal));
                reasons.Add(new ReasonMsg("HP Losses", val));
            }


            double totalMinionHP = 0;
            double totalMinionUpperHP = 0;
            // Minion HP is pooled, not averaged per minion. Minions at 2/4 and 6/6 give 8/10, so
            // the term is 0.2 * utility_UA_heal.
            foreach (Minion m in ua.minions)
            {
                if (m == null)
                {
                    continue;
                }

                bool skip = false;
                foreach (int i in m.getTags())
                {
                    if (i == Tags.UNDEAD)
                    {
                        skip = true;
                    }
                    if (i == Tags.ORC)
                    {
                        skip = true;
                    }
                }

                if (skip)
                {
                    continue;
                }

                totalMinionHP += m.hp;
                totalMinionUpperHP += m.getMaxHP();
            }

            // Skips the minion term when no eligible minion exists, avoiding a zero divisor.
            if (totalMinionUpperHP > 0)
            {
                totalMinionHP /= totalMinionUpperHP;
                val = 1 - totalMinionHP;
                val *= map.param.utility_UA_heal;

                total += val;
                // The value is always added, but the reason is listed only when positive.
                if (reasons != null &&  val > 0)
                {
                    reasons.Add(new ReasonMsg("Minion HP Losses", val));
                }
            }


            // Only AI units other than the chosen one build up rest desire, scaled by
            // challengesSinceRest.
            if (!ua.isCommandable() && !(ua == map.awarenessManager.getChosenOne()))
            {
                val = map.param.utility_ua_restDesire*ua.challengesSinceRest;
                // Resting at the unit's home location doubles that desire.
                if ( locationIndex == ua.homeLocation)
                {
                    val *= 2;
                }
                total += val;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Challenges Since Resting", val));

                }
            }
            return total;
        }


        public override int getSimplificationLevel()
        {
            return 0;
        }

        //============================
        //============================
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Base", 1));
            }
            return 1;
        }
        public override double getComplexity()
        {
            return 3;
        }
        //============================
        //============================
        
        public override Sprite getSprite()
        {
            return map.world.iconStore.restAndRearm;
        }

        //============================
        //============================
        public override int isGoodTernary()
        {
            return 0;
        }

        //============================
        // Must be commandable?
        //===========================
        public override bool validFor(UA ua)
        {
            
            // The agent's own positive tags decide exclusion; minions are filtered separately
            // during healing.
            foreach (int i in ua.getPositiveTags())
            {
                if (i == Tags.UNDEAD)
                {
                    return false;
                }
                if (i == Tags.ORC)
                {
                    return false;
                }
            }

            foreach (Property p in location.properties)
            {
                if (p is Pr_Opha_Faith)
                {
                    Pr_Opha_Faith pof = (Pr_Opha_Faith)p;

                    // Faith charge above 100 at this location blocks only non-commandable UAG
                    // units.
                    if (pof.charge > 100)
                    {
                        if (ua is UAG)
                        {
                            if (!ua.isCommandable())
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        //============================
        // complete
        //===========================
        public override void complete(UA u)
        {
            // Heals 2 HP and caps at maxHp.
            u.hp += 2;

            if (u.hp > u.maxHp)
            {
                u.hp = u.maxHp;
            }

            foreach (Minion m in u.minions)
            {
                if (m == null)
                {
                    continue;
                }

                bool skip = false;
                // Undead and orc minions are skipped, matching the filter used in the utility.
                foreach (int i in m.getTags())
                {
                    if (i == Tags.UNDEAD)
                    {
                        skip = true;
                    }
                    if (i == Tags.ORC)
                    {
                        skip = true;
                    }
                }
                if (skip)
                {
                    continue;
                }
                m.hp += 2;

                if (m.hp > m.getMaxHP())
                {
                    m.hp = m.getMaxHP();
                }
                
            }

            // Awareness only ever rises here, copied from the location's person when theirs is
            // higher.
            if (u.location.person() != null && u.location.person().awareness > u.person.awareness)
            {
                u.person.awareness = u.location.person().awareness;
                // People know about you, inc. you if you stay silent vs attention.
            }

            // Shadow rises by set_shadowSpreadToAgents but never past the settlement's level; the
            // chosen one is exempt. With 0.2 against 0.5 and a spread of 0.1, it becomes 0.3.
            if (u.location.settlement != null && u.person.shadow < u.location.settlement.shadow && u != map.awarenessManager.getChosenOne())
            {
                u.person.shadow += map.param.set_shadowSpreadToAgents;
                if (u.person.shadow > u.location.settlement.shadow)
                {
                    u.person.shadow = u.location.settlement.shadow;
                }
            }

            // Applies only when the challenge's location is the unit's home and holds a human
            // settlement.
            SettlementHuman sh = location.settlement as SettlementHuman;
            if (sh != null && location.index == u.homeLocation)
            {
                // Only acts on home settlement
                bool somebodyDealt = false;
                // Checks for an existing funding action for this hero so repeated rests do not add
                // duplicates.
                foreach (Act_FundHero ach in sh.fundingActions)
                {
                    if (ach.heroIndex == u.person.index)
                    {
                        somebodyDealt = true;
                        break;
                    }
                }

                if (!somebodyDealt)
                {
                    sh.fundingActions.Add(new Act_FundHero(location, u.person));
                }
            }
        }

        public override bool allowMultipleUsers ()
        {
            return true;
        }

        public override bool valid()
        {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] {  };
        }
        public override int[] buildNegativeTags()
        {
            // Marked with the combat tag as a negative tag.
            return new int[] { Tags.COMBAT };
        }
    }
}
