/*
 * Defines a two-turn action in which a ruler harms another ruler of the same society. valid,
 * getUtility and complete all scan society.lastTurnLocs, and getUtility and complete choose the
 * target the same way: the ruler whose tags give the lowest negative tag utility. Completion
 * stores the turn in disruptionTurnLast, which getUtility reads to discourage repeated sabotage.
 * It then applies one of three random effects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    public class Act_SabotageOtherRuler : Action
    {
        public Act_SabotageOtherRuler(Location loc) : base(loc) {
            map = loc.map;
            locationIndex = loc.index;
        }

        public override string getName()
        {
            return "Sabotage Other Ruler";
        }

        public override string getShortDesc()
        {
            return "Inflicts a random negative effect on another location's ruler in the nation";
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
        /// Valid as soon as any ruler in last turn's society locations carries a tag this ruler
        /// ranks below zero; the first such tag ends the scan.
        /// </summary>
        public override bool valid(Person ruler, SettlementHuman settlementHuman)
        {
            foreach (Location l in ruler.society.lastTurnLocs)
            {
                if (l.person() != null)
                {
                    int[] tagsLiked = l.person().getTags();
                    for (int i = 0; i < tagsLiked.Length; i++)
                    {
                        if (ruler.getTagRanking(tagsLiked[i]) < 0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public override double getUtility(SettlementHuman hum, Person ruler, List<ReasonMsg> msgs)
        {
            double utility = base.getUtility(hum, ruler, msgs);

            // Every sabotage starts with a penalty equal to the liking utility parameter.
            utility -= map.param.utility_person_FromLiking;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Base reluctance", -map.param.utility_person_FromLiking));
            }

            Person targetRuler = null;
            // Because targetVal starts at 0 and the comparison is strict, only rulers with
            // negative tag utility can be chosen. If none qualify, no target terms are added.
            double targetVal = 0;
            foreach (Location l in ruler.society.lastTurnLocs)
            {
                if (l.person() != null && l.person() != ruler)
                {
                    double val = ruler.getTagUtility(l.person().getTags(), new int[0], null);
                    if (targetVal > val)
                    {
                        targetVal = val;
                        targetRuler = l.person();
                    }
                }
            }

            if (targetRuler != null)
            {
                // The target's tags go in the second (negative) argument, and reasons are logged
                // to msgs.
                utility += ruler.getTagUtility(new int[0], targetRuler.getTags(), msgs);
                // A negative ranking of tag id target index + 10000 adds 15; the house check below
                // works the same way with house index + 30000.
                if (ruler.getTagRanking(targetRuler.index + 10000) < 0)
                {
                    utility += 15;
                    if (msgs != null)
                    {
                        msgs.Add(new ReasonMsg("Personal grudge", 15.0));
                    }
                }
                if (ruler.getTagRanking(targetRuler.house.index + 30000) < 0)
                {
                    utility += 15;
                    if (msgs != null)
                    {
                        msgs.Add(new ReasonMsg("Vendetta against House", 15.0));
                    }
                }
                // Soft cooldown: with a timer of 20, 5 turns since the last sabotage and a
                // multiplier of 2, the penalty is −(20 − 5) × 2 = −30. It is zero once the timer
                // has passed.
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

        public override void complete()
        {
            if (location.person() == null)
            {
                return;
            }

            // Stamped before the target search, so the cooldown starts even when no target
            // qualifies.
            location.person().disruptionTurnLast = map.turn;

            Person ruler = location.person();

            Person targetRuler = null;
            double targetVal = 0;
            foreach (Location l in ruler.society.lastTurnLocs)
            {
                if (l.person() != null && l.person() != ruler)
                {
                    double val = ruler.getTagUtility(l.person().getTags(), new int[0], null);
                    if (targetVal > val)
                    {
                        targetVal = val;
                        targetRuler = l.person();
                    }
                }
            }
            // The target must still rule the location named by rulerOf, otherwise nothing happens.
            if(targetRuler != null && targetRuler.rulerOf != -1 && map.locations[targetRuler.rulerOf].person() == targetRuler)
            {
                SettlementHuman target = map.locations[targetRuler.rulerOf].settlement as SettlementHuman;
                if(target != null)
                {
                    List<int> choices = new List<int>();
                    choices.Add(0);
                    choices.Add(1);
                    choices.Add(2);

                    // Each of the three outcomes is equally likely.
                    int outcome = choices[Eleven.random.Next(choices.Count)];

                    if(outcome == 0)
                    {
                        // Progress is reset and the current action replaced with a gridlock,
                        // discarding whatever the target settlement was working on.
                        target.actionProgress = 0;
                        Act_Gridlock ga = new Act_Gridlock(target.location);
                        target.actionUnderway = ga;
                        map.addUnifiedMessage(ruler, targetRuler, "Sabotaged", ruler.getName() + " has sabotaged " + targetRuler.getName() + ", following some personal grievance or generally hostile attitude,  and caused a political gridlock in this area for " + ga.getTurnsRequired().ToString() + " turns", UnifiedMessage.messageType.RULER_SABOTAGES_ANOTHER, true);
                    }
                    if(outcome == 1)
                    {
                        targetRuler.addGold(-100);
                        map.addUnifiedMessage(ruler, targetRuler, "Sabotaged", ruler.getName() + " has sabotaged " + targetRuler.getName() + ", causing sufficient damage to the infrastructure as to cost " + targetRuler.getName() + " up to 100 gold", UnifiedMessage.messageType.RULER_SABOTAGES_ANOTHER, true);
                    }
                    if(outcome == 2)
                    {
                        // Unrest is added at the target ruler's location under the source name
                        // "Sabotage".
                        Property.addToPropertySingleShot("Sabotage", Property.standardProperties.UNREST, 100, targetRuler.getLocation());
                        map.addUnifiedMessage(ruler, targetRuler, "Sabotaged", ruler.getName() + " has sabotaged " + targetRuler.getName() + ", by stirring up trouble, causing <b>unrest</b> in " + targetRuler.getLocation().getName(true) + " to increase by 100%", UnifiedMessage.messageType.RULER_SABOTAGES_ANOTHER, true);
                    }
                }
            }
        }
    }
}
