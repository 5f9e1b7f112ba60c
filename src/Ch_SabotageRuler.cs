/*
 * An intrigue challenge that any agent may take wherever a location has a person and belongs to a
 * Society. On completion it inflicts one of three randomly chosen harms on the human settlement at
 * the agent's location. getUtility weighs the agent's tag preferences against the person's tags
 * and adds fixed bonuses for hatred of that person or their house. It also subtracts a soft
 * penalty that fades as turns pass since the agent's last sabotage. complete writes that
 * last-sabotage turn to the agent's person, which is what ties the two methods together.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Ch_SabotageRuler : Challenge
    {
        public Ch_SabotageRuler(Location loc) : base(loc)
        {
        }

        public override string getName()
        {
            return "Sabotage Ruler";
        }

        public override string getDesc()
        {
            return "Undermines a ruler (outcome of this action is randomly chosen) due to disagreements, rivalries, political tensions or other causes";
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
            return map.world.iconStore.vendetta;
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            double ret = base.getUtility(ua, msgs);

            if (location.person() != null)
            {
                // The first tag array passed here is empty, so only the location person's tags
                // feed the agent's tag utility.
                ret += ua.person.getTagUtility(new int[] { }, location.person().getTags(), msgs);

                // A negative ranking on the person's key adds 30. The house check below is
                // separate, so hating both adds 60.
                if (ua.person.getTagRanking(location.person().index + 10000) < 0) // They are hated
                {
                    ret += 30;
                    if (msgs != null)
                    {
                        msgs.Add(new ReasonMsg("Personal grudge", 30));
                    }
                }

                if (ua.person.getTagRanking(location.person().house.index + 30000) < 0) // They are hated
                {
                    ret += 30;
                    if (msgs != null)
                    {
                        msgs.Add(new ReasonMsg("Vendetta against House", 30));
                    }
                }
            }

            // complete sets disruptionTurnLast, so a sabotage that finishes resets this gap to
            // zero.
            int timeSinceLast = map.turn - ua.person.disruptionTurnLast;
            if (timeSinceLast < map.param.utility_ua_sabotageSoftTimeoutTimer)
            {
                // The penalty shrinks linearly and reaches zero at the timer. With a timer of 20,
                // a last sabotage 5 turns ago and a multiplier of 2, mod is -(15 * 2) = -30.
                double mod = map.param.utility_ua_sabotageSoftTimeoutTimer - timeSinceLast;
                mod *= map.param.utility_ua_sabotageSoftTimeoutMult;
                mod *= -1;
                ret += mod;

                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Have recently sabotage", mod));
                }
            }



            return ret;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return challengeStat.INTRIGUE;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        /// <summary>
        /// The challenge needs both a person at the location and a Society owning it. A missing
        /// owner, or one that is not a Society, fails the cast and makes the challenge invalid.
        /// </summary>
        public override bool valid()
        {
            if (location.person() != null)
            {
                Society s = location.soc as Society; // Has to be under someone's control
                if (s != null)
                {
                    return true;
                }
            }


            return false;
        }

        public override int isGoodTernary()
        {
            return 1;
        }

        public override int getCompletionProfile()
        {
            return 3;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Intrigue", System.Math.Max(1, unit.getStatIntrigue())));
            }


            // The value is floored at 1, so an agent with zero or negative intrigue still advances
            // one point per turn.
            return System.Math.Max(1, unit.getStatIntrigue());
        }

        public override double getComplexity()
        {
            return 30;
        }

        public override int getSimplificationLevel() // Simplify nouns
        {
            return 0;
        }

        public override void complete(UA u)
        {
            // Effects act on the settlement at the agent's own location. If it is not a
            // SettlementHuman or has no ruler, completion does nothing and the last-sabotage turn
            // is not updated.
            SettlementHuman h = u.location.settlement as SettlementHuman;
            if (h != null && h.ruler != null)
            {
                u.person.disruptionTurnLast = map.turn;
                // Next(3) yields 0, 1 or 2 with equal chance, and exactly one of the branches
                // below runs.
                int effect = Eleven.random.Next(3);
                if (effect == 0)
                {
                    // Resetting progress and replacing actionUnderway drops whatever the
                    // settlement was doing in favour of the gridlock action.
                    h.actionProgress = 0;
                    Act_Gridlock gridlock = new Act_Gridlock(h.location);
                    h.actionUnderway = gridlock;
                    map.addUnifiedMessage(u, location.person(), "Sabotaged", u.getName() + " has sabotaged " + location.person().getName() + ", following some personal grievance or generally hostile attitude,  and caused a political gridlock in this area for " + gridlock.getTurnsRequired() + " turns", UnifiedMessage.messageType.SABOTAGE, true);
                }

                if (effect == 1)
                {
                    // Charges the settlement's ruler a flat 100 gold.
                    h.ruler.addGold(-100);
                    map.addUnifiedMessage(u, location.person(), "Sabotaged", u.getName() + " has sabotaged " + location.person().getName() + ", causing sufficient damage to the infrastructure as to cost " + location.person().getName() + " up to 100 gold", UnifiedMessage.messageType.SABOTAGE, true);
                }

                if (effect == 2)
                {
                    // A single-shot addition of 100 to the location's unrest property, which the
                    // message reports as a 100% increase.
                    Property.addToPropertySingleShot("Sabotage", Property.standardProperties.UNREST, 100f, location);
                    map.addUnifiedMessage(u, location.person(), "Sabotaged", u.getName() + " has sabotaged " + location.person().getName() + ", by stirring up trouble, causing <b>unrest</b> in " + location.getName(true) + " to increase by 100%", UnifiedMessage.messageType.SABOTAGE, true);
                }
            }
        }


        public override int[] buildPositiveTags()
        {
            return new int[] { (Tags.CRUEL) };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { (Tags.COOPERATION) };
        }
    }
}
