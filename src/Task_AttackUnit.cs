/*
 * Hunting task for an agent. The hunter walks toward its target, and once they share a location it
 * fights one of the target's bodyguards before the target itself. A fight is resolved at once
 * through BattleAgents.automatic() when the opponent is not commandable or the map is automatic.
 * Otherwise both units are only marked as engaging each other for the current turn. The task
 * clears itself after any attempt at the target's location, on timeout, or when the target
 * disappears. describeAttackReason and convert turn weighted ReasonMsg entries into the narrative
 * attackReason; Task_DisruptUA calls describeAttackReason too.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Task_AttackUnit : Task
    {
        public Unit target;
        public int turnsRemaining = 0;
        /// <summary>
        /// Signed reasons fed to describeAttackReason; only the branches where the opponent is not
        /// commandable attach the result to the battle.
        /// </summary>
        public List<ReasonMsg> reasonsMessages = new List<ReasonMsg>();
        public Task_AttackUnit(Unit self, Unit c)
        {
            // The budget is distance plus five. Unlike Task_AttackArmy the test below is <= 0, so
            // a budget of 8 ends on the eighth tick itself.
            turnsRemaining = self.map.getStepDist(self.location, c.location)+5;
            target = c;

        }
        public override string getShort()
        {
            return "Hunting " + target.getName() + " ("+turnsRemaining.ToString()+" turns left)";
        }
        public override string getLong()
        {
            return "This agent is off to attack [" + target.getName() + "] at " + target.location.getName(true) +", they have "+ turnsRemaining.ToString() + " turns left until they lose the trail";
        }
        public override void turnTick(Unit unit)
        {
            if (target.isDead) { unit.task = null; return; }
            if (target.location.units.Contains(target) == false) { unit.task = null; return;}
            turnsRemaining--;
            // Losing the trail also costs a UA hunter two points of challengesSinceRest, twice
            // what a timed-out bodyguard pays.
            if (turnsRemaining <= 0)
            {
                if(unit is UA)
                {
                    (unit as UA).challengesSinceRest+=2;
                }
                unit.task = null; return;
            }

            // The unit moves only while apart. After a successful move the following location
            // check lets the attack happen on the arrival tick.
            if (unit.location != target.location)
            {
                bool k = unit.map.moveTowards(unit, target.location);
                if (k == false)
                {
                    World.log("Move unsuccessful. Cancelling go to challenge");
                    unit.task = null; return;
                }
            }
                if (unit.location == target.location)
                {
                    // A bodyguard here is a UA whose Task_Bodyguard points at this target. The
                    // first one not engaged this turn is fought in place of the target, and the
                    // task returns.
                    foreach(Unit u in target.location.units)
                    {
                        //attack bodyguards
                        if(u is UA && (u as UA).task is Task_Bodyguard && ((u as UA).task as Task_Bodyguard).target == target)
                        {
                            // An engagement counts only if turnLastEngaged is the current turn; an
                            // engagedBy left over from an earlier turn does not protect the
                            // bodyguard.
                            if ((u as UA).engagedBy != null && (u as UA).turnLastEngaged == unit.map.turn) continue; //already engaged
                        // Only a UA hunter can take on a bodyguard; other hunters skip every
                        // bodyguard and fall through to the direct attack test.
                        if (unit is UA)
                        {
                            if ((u as UA).isCommandable() == true)
                            {
                                // With a commandable bodyguard on a manual map, the engagement
                                // pair and the turn are recorded on both units instead of running
                                // BattleAgents now.
                                if (unit.map.automatic)
                                {
                                    BattleAgents ab = new BattleAgents(unit as UA, u as UA);
                                        ab.automatic();
                                        unit.task = null;
                                    return;

                                }
                                else
                                {
                                    // This engages the bodyguard u, and the order ends here.
                                    unit.engaging = u;
                                    u.engagedBy = unit;
                                        unit.turnLastEngaged = unit.map.turn;
                                    u.turnLastEngaged = unit.map.turn;
                                    unit.task = null;
                                    return;
                                }
                            }
                            else
                            {
                                    BattleAgents ab = new BattleAgents(unit as UA, u as UA);
                                    ab.attackReason = describeAttackReason(reasonsMessages);
                                    ab.automatic();
                                    unit.task = null;
                                    return;
                            }
                        }
                        }
                    }

                    //attack target directly, unless already engaged
                    if ((target.engagedBy == null || target.turnLastEngaged != unit.map.turn) && unit is UA)
                        {
                            // A direct attack needs a UA hunter and a target not engaged this
                            // turn. A target that is not a UA gets no battle, and the task just
                            // ends below.
                            if (target is UA)
                            {
                                if ((target as UA).isCommandable() == true)
                                {
                                    if (unit.map.automatic)
                                    {
                                        BattleAgents ab = new BattleAgents(unit as UA, target as UA);
                                        ab.automatic();
                                        unit.task = null;
                                        return;
                                    }
                                    else
                                    {
                                        // Unlike the bodyguard branch there is no return here; the
                                        // task is cleared by the final line instead.
                                        unit.engaging = target;
                                        target.engagedBy = unit;
                                        unit.turnLastEngaged = unit.map.turn;
                                        target.turnLastEngaged = unit.map.turn;
                                    }
                                }
                                else 
                            {
                                    BattleAgents ab = new BattleAgents(unit as UA, target as UA);
                                    ab.attackReason = describeAttackReason(reasonsMessages);
                                    ab.automatic();
                                    unit.task = null;
                                    return;
                                }
                            }
                        }
                        // Every path that reaches the target's location ends the task, whether or
                        // not a fight started.
                        unit.task = null; return;
                    }
                
            

        }
        /// <summary>
        /// Sorts and removes items in the caller's list in place. A null or empty list gives "For
        /// unknown reasons.". If fewer than two reasons remain after filtering, or either top value
        /// is exactly zero, the result is an empty string.
        /// </summary>
        public static string describeAttackReason(List<ReasonMsg> reasonsMessages)
        {
            string final = "";
            if (reasonsMessages == null || reasonsMessages.Count == 0)
                return "For unknown reasons.";

            // Sorter orders by absolute value, largest first, so indexes 0 and 1 hold the two
            // strongest reasons whatever their sign.
            reasonsMessages.Sort((new Sorter()));

            // Matches are collected first and removed afterwards, because removing from a List<T>
            // inside its own foreach throws InvalidOperationException.
            List<ReasonMsg> toRemove = new List<ReasonMsg>();
            foreach(ReasonMsg rm in reasonsMessages)
            {
                if (rm.msg == "Have recently disrupted") toRemove.Add(rm);
            }
            foreach(ReasonMsg rm in toRemove)
            {
                reasonsMessages.Remove(rm);
            }
            double menace = 0;
            double trotting = 0;
            ReasonMsg rTrot = null;
            ReasonMsg rMenace = null;
            // If several entries match, the last one in sorted order (the weakest) is the one kept
            // in menace or trotting.
            for(int i = 0; i < reasonsMessages.Count; i++)
            {
                if (reasonsMessages[i].msg.StartsWith("Menace")|| reasonsMessages[i].msg.StartsWith("50% of Menace"))
                {
                    menace = reasonsMessages[i].value;
                    rMenace = reasonsMessages[i];
                }
                if (reasonsMessages[i].msg.StartsWith("Enshadowed are blind to threats"))
                {
                    trotting = Math.Abs(reasonsMessages[i].value);
                    rTrot = reasonsMessages[i];
                }
            }
            // Example: menace 20 and an enshadowed value of -16 give trotting 16, which is above
            // 10 and above 15, so both entries are dropped. With no menace entry, menace stays 0
            // and Remove(null) just returns false.
            if(trotting > 10 && trotting > menace*0.75)
            {
                reasonsMessages.Remove(rMenace);
                reasonsMessages.Remove(rTrot);
            }
            if (reasonsMessages.Count >= 3)
            {
                // The International Relations entry is dropped only when it directly follows an At
                // War entry and at least three reasons remain.
                if (reasonsMessages[0].msg == "At War" && reasonsMessages[1].msg == "International Relations")
                {
                    reasonsMessages.RemoveAt(1);
                }

            }
            if (reasonsMessages.Count > 1)
            {
                // The sentence template is picked by the signs of the top two values. For example,
                // 30 and -12 give "They did this due to …, despite …".
                if (reasonsMessages[0].value > 0 && reasonsMessages[1].value > 0)
                { final += "They felt compelled to act due to " + convert(reasonsMessages[0]) + ", antagonised by " + convert(reasonsMessages[1]); }
                else if (reasonsMessages[0].value > 0 && reasonsMessages[1].value < 0)
                {
                    final += "They did this due to " + convert(reasonsMessages[0]) + ", despite " + convert(reasonsMessages[1]);
                }
                else if (reasonsMessages[0].value < 0 && reasonsMessages[1].value > 0)
                {
                    final += "They took this action despite " + convert(reasonsMessages[0]) + ", for a variety of reasons, not least " + convert(reasonsMessages[1]);
                }
                else if (reasonsMessages[0].value < 0 && reasonsMessages[1].value < 0)
                {
                    final += "They attacked for inscrutable reasons, considering " + convert(reasonsMessages[0]) + " and " + convert(reasonsMessages[1]);
                }
            }
            return final;
        }

        /// <summary>
        /// The first matching substring wins, so order matters. Tagged forms append the text
        /// between the first and second colon directly after the phrase. Unmatched messages are
        /// returned unchanged.
        /// </summary>
        public static string convert(ReasonMsg msg)
        {
            if (msg.msg.Contains("Dislike:"))
            {
                return "a personal dislike of" + msg.msg.Split(':')[1];
            }
            else if (msg.msg.Contains("Hate:"))
            {
                return "a burning hatred towards" + msg.msg.Split(':')[1];
            }
            else if (msg.msg.Contains("Obsession:"))
            {
                return "their obession towards" + msg.msg.Split(':')[1];
            }
            else if (msg.msg.Contains("Preference:"))
            {
                return "their obession towards" + msg.msg.Split(':')[1];
            }
            else if (msg.msg.Contains("Menace"))
            {
                return "the menace they posed to all free humans";
            }
            else if (msg.msg.Contains("Base Reluctance"))
            {
                return "the aversion to harming others which heroes naturally feel";
            }
            else if (msg.msg.Contains("Dangerous Foe"))
            {
                return "the risks they felt they faced in trying to combat this dangerous foe";
            }
            else if (msg.msg.Contains("International Relations"))
            {
                return "the international relationships between their two nations";
            }
            else if (msg.msg.Contains("At war"))
            {
                return "the war between the two nations";
            }
            else if (msg.msg.Contains("Distance"))
            {
                return "the distance they had to travel to find their quarry";
            }
            else if (msg.msg.Contains("Enshadowed are blind to threats"))
            {
                return "the shadow corrupting their soul and preventing them from seeing the threats to the world posed by the agents of darkness";
            }
            else if (msg.msg.Contains("Person I dislike is doing something"))
            {
                return "their suspicion that their adversaries activities are part of some dark scheme";
            }
            else if (msg.msg.Contains("already disrupting"))
            {
                return "other heros already disrupting this individual";
            }
            return msg.msg;
        }

        /// <summary>
        /// Orders by descending magnitude and returns 0 for equal magnitudes. List.Sort is not
        /// stable, so tied reasons may come out in either order.
        /// </summary>
        public class Sorter : IComparer<ReasonMsg>
        {
            public int Compare(ReasonMsg x, ReasonMsg y)
            {
                if (Math.Abs(x.value) > Math.Abs(y.value)) return -1;
                if (Math.Abs(x.value) < Math.Abs(y.value)) return 1;
                return 0;
            }
        }
    }
}
