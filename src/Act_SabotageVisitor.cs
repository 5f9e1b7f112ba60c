/*
 * Defines a two-turn action in which a ruler harms one unit at or next to their settlement. valid,
 * getUtility and complete each scan the units at the location first, then at its neighbours, for a
 * UA whose person has a tag the ruler ranks below zero. valid skips UAEN units; the other two
 * scans do not. getUtility and complete take the first such unit found as the target. Completion
 * stores the turn in disruptionTurnLast, which getUtility reads as a cooldown, then applies a
 * random effect chosen from the outcomes that target qualifies for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    public class Act_SabotageVisitor : Action
    {
        public Act_SabotageVisitor(Location loc) : base(loc) {
            map = loc.map;
            locationIndex = loc.index;
        }

        public override string getName()
        {
            return "Sabotage Visitor";
        }

        public override string getShortDesc()
        {
            return "Inflicts a random negative effect on an agent or hero in or near this location";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.vendetta;
        }

        public override Sprite getIconBack()
        {
            return null;
        }

        /// <summary>
        /// Returns true at the first qualifying unit, and checks neighbours only when none at the
        /// location qualify.
        /// </summary>
        public override bool valid(Person ruler, SettlementHuman settlementHuman)
        {
            foreach (Unit u in settlementHuman.location.units)
            {
                if (u is UAEN)
                {
                    continue;
                }
                UA ua = u as UA;
                if (ua != null)
                {
                    int[] tagsLiked = ua.person.getTags();
                    for (int i = 0; i < tagsLiked.Length; i++)
                    {
                        if (ruler.getTagRanking(tagsLiked[i]) < 0)
                        {
                            return true;
                        }
                    }
                }
            }
            foreach (Location l in settlementHuman.location.getNeighbours())
            {
                foreach (Unit u in l.units)
                {
                    if (u is UAEN)
                    {
                        continue;
                    }
                    UA ua = u as UA;
                    if (ua != null)
                    {
                        int[] tagsLiked = ua.person.getTags();
                        for (int i = 0; i < tagsLiked.Length; i++)
                        {
                            if (ruler.getTagRanking(tagsLiked[i]) < 0)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        public override double getUtility(SettlementHuman hum, Person ruler, List<ReasonMsg> msgs)
        {
            double utility = base.getUtility(hum, ruler, msgs);

            // The same base reluctance penalty as ruler sabotage.
            utility -= map.param.utility_person_FromLiking;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Base reluctance", -map.param.utility_person_FromLiking));
            }

            UA target = null;
            foreach (Unit u in hum.location.units)
            {
                // The inner break only leaves the tag loop; this check at the start of the next
                // pass is what stops the scan after the first match.
                if (target != null)
                {
                    break;
                }
                UA ua = u as UA;
                if (ua != null)
                {
                    int[] tagsLiked = ua.person.getTags();
                    for (int i = 0; i < tagsLiked.Length; i++)
                    {
                        if (ruler.getTagRanking(tagsLiked[i]) < 0)
                        {
                            target = ua;
                            break;
                        }
                    }
                }
            }
            // Neighbours are searched only when no target was found at the location itself.
            foreach (Location l in hum.location.getNeighbours())
            {
                if (target != null)
                {
                    break;
                }
                foreach (Unit u in l.units)
                {
                    UA ua = u as UA;
                    if (ua != null)
                    {
                        int[] tagsLiked = ua.person.getTags();
                        for (int i = 0; i < tagsLiked.Length; i++)
                        {
                            if (ruler.getTagRanking(tagsLiked[i]) < 0)
                            {
                                target = ua;
                                break;
                            }
                        }
                    }
                }
            }
            if (target != null)
            {
                // Tag utility and grudge bonuses are added only while the location has a ruler;
                // otherwise only the cooldown applies.
                if (location.person() != null)
                {
                    utility += ruler.getTagUtility(new int[0], target.person.getTags(), msgs);
                    // Grudge and house vendetta each add 15, using the ranking of tag id person
                    // index + 10000 and house index + 30000.
                    if (ruler.getTagRanking(target.person.index + 10000) < 0)
                    {
                        utility += 15;
                        if (msgs != null)
                        {
                            msgs.Add(new ReasonMsg("Personal grudge", 15.0));
                        }
                    }
                    if (ruler.getTagRanking(target.person.house.index + 30000) < 0)
                    {
                        utility += 15;
                        if (msgs != null)
                        {
                            msgs.Add(new ReasonMsg("Vendetta against House", 15.0));
                        }
                    }
                }
                // The same soft cooldown as ruler sabotage: timer 20, 5 turns elapsed and
                // multiplier 2 give −30.
                int timeSince = map.turn - ruler.disruptionTurnLast;
                if (timeSince < map.param.utility_ua_sabotageSoftTimeoutTimer)
                {
                    double val = map.param.utility_ua_sabotageSoftTimeoutTimer - timeSince;
                    val *= map.param.utility_ua_sabotageSoftTimeoutMult;
                    val *= -1;
                    utility += val;
                    if (msgs != null)
                    {
                        msgs.Add(new ReasonMsg("Have recently sabotage", val));
                    }
                }
            }
            return utility;
        }

        public override int[] getPositiveTags()
        {
            return new int[1] { Tags.CRUEL };
        }

        public override int[] getNegativeTags()
        {
            return new int[1] { Tags.COOPERATION };
        }

        public override int getTurnsRequired() {
            return 2;
        }

        /// <summary>
        /// The target is found again from the units present at completion, so it need not be the
        /// unit seen when the action was scored.
        /// </summary>
        public override void complete()
        {
            if (location.person() == null)
            {
                return;
            }
            UA target = null;
            // Stamped before the search, so the cooldown starts even when no target remains.
            location.person().disruptionTurnLast = map.turn;
            foreach (Unit u in location.units)
            {
                if (target != null)
                {
                    break;
                }
                UA ua = u as UA;
                if (ua != null)
                {
                    int[] tagsLiked = ua.person.getTags();
                    for (int i = 0; i < tagsLiked.Length; i++)
                    {
                        if (location.person().getTagRanking(tagsLiked[i]) < 0)
                        {
                            target = ua;
                            break;
                        }
                    }
                }
            }
            foreach (Location l in location.getNeighbours())
            {
                if(target != null)
                {
                    break;
                }
                foreach (Unit u in l.units)
                {
                    UA ua = u as UA;
                    if (ua != null)
                    {
                        int[] tagsLiked = ua.person.getTags();
                        for (int i = 0; i < tagsLiked.Length; i++)
                        {
                            if (location.person().getTagRanking(tagsLiked[i]) < 0)
                            {
                                target = ua;
                                break;
                            }
                        }
                    }
                }
            }
            if (target == null)
            {
                return;
            }
            // Outcomes 0 (lose gold) and 3 (gain menace) are always possible. Outcome 1 is added
            // only for units that are not commandable, and outcome 2 only when the unit is
            // performing a challenge with progress above 20.
            List<int> choices = new List<int>();
            choices.Add(0);
            choices.Add(3);
            if (!target.isCommandable())
            {
                choices.Add(1);
            }
            Task_PerformChallenge tpc = target.task as Task_PerformChallenge;
            if (tpc != null && tpc.progress > 20.0)
            {
                choices.Add(2);
            }
            // The message type tells commandable agents apart from other units.
            UnifiedMessage.messageType mt = UnifiedMessage.messageType.HERO_SABOTAGED;
            if (target.isCommandable())
            {
                mt = UnifiedMessage.messageType.AGENT_SABOTAGED;
            }

            // A uniform pick from the list: a commandable agent with no challenge gets 0 or 3 at
            // 50% each, and a non-commandable unit with challenge progress 35 gets each of four
            // outcomes at 25%.
            int outcome = choices[Eleven.random.Next(choices.Count)];
            if(outcome == 0)
            {
                target.person.addGold(-50);
                map.addUnifiedMessage(location.person(), target, "Unit Sabotaged", location.person().getName() + " has sabotaged " + target.getName() + ", following some personal grievance or generally hostile attitude,  and caused them to lose up to 50 <b>gold</b> in spurious `taxes, fees and other legal requirements'.", mt, true);
            }
            if(outcome == 1)
            {
                // Replacing the task with a five-turn Task_Disrupted discards whatever task the
                // unit had.
                target.task = new Task_Disrupted(5);
                map.addUnifiedMessage(location.person(), target, "Unit Sabotaged", location.person().getName() + " has sabotaged " + target.getName() + ", following some personal grievance or generally hostile attitude,  causing them to be disrupted for 5 turns, and ruining any task they were involved in", mt, true);
            }
            if(outcome == 2)
            {
                // The task is read again before subtracting; since progress must be above 20, the
                // cut of 20 leaves it positive.
                Task_PerformChallenge tpc2 = target.task as Task_PerformChallenge;
                if (tpc2 != null && tpc2.progress > 20.0)
                {
                    tpc2.progress -= 20.0;
                    map.addUnifiedMessage(location.person(), target, "Unit Sabotaged", location.person().getName() + " has sabotaged " + target.getName() + ", following some personal grievance or generally hostile attitude,  causing them to lose 20 progress towards their challenge", mt, true);
                }
            }
            if(outcome == 3)
            {
                // The unit gains 10 menace through addMenace.
                target.addMenace(10);
                map.addUnifiedMessage(location.person(), target, "Unit Sabotaged", location.person().getName() + " has sabotaged " + target.getName() + ", following some personal grievance or generally hostile attitude,  by accusing them of various crimes and malevolent associations, and using their legal pull to give weight to these claims. " + target.getName() + " has gained 10 <b>menace</b>.", mt, true);
            }
        }
    }
}
