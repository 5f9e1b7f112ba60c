/*
 * Offers a repeatable exploration of a Sub_AncientRuins site, available while the ruins'
 * exploration counter is below its maximum. AI units score it from a base motivation that shrinks
 * as they lose HP. Each turn they earn one point of progress, or two for a commandable unit
 * standing in shadow above 0.5. On completion one inert "exploreGeneric" event is drawn by
 * weighted chance. A commandable unit sees that event as a popup, while any other unit skips it
 * and gets a random outcome from aiOutcome: harm to the party, gold or an item.
 */
using System;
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
    // Ch_ExploreRuins -- generic exploration challenge go through ruins. Mainly used for ruins on world map
    //===========================
    //===========================
    public class Ch_ExploreRuins : Challenge
    {
        /// <summary>
        /// The ruins this challenge belongs to; valid() compares their exploration against
        /// maxExploration.
        /// </summary>
        public Sub_AncientRuins ruins;

        //============================
        // constructor
        //===========================
        public Ch_ExploreRuins (Location loc, Sub_AncientRuins ruins) : base (loc)
        {
            this.ruins = ruins;
        }

        /// <summary>
        /// Performing this challenge adds no menace.
        /// </summary>
        public override double getMenace ()
        {
            return 0;
        }

        //============================
        // Challenge type for AI
        //===========================
        public override challengeStat getChallengeType ()
        {
            return challengeStat.OTHER;
        }

        //============================
        // Name
        //===========================
        public override string getName ()
        {
            return "Explore Ruins";
        }
        public override string getDesc ()
        {
            return "Venture into ruins of unknown age, potentially pre-dating humanity itself, to seek treasure and valuable items, at the risk of damage or death to the explorer";
        }

        //============================
        // relative difficulty
        //===========================
        public override double getProfile ()
        {
            return 50;
        }

        //============================
        // utility for ai
        //===========================
        public override double getUtility (UA ua, List<ReasonMsg> reasons)
        {
            // Starts from the shared base score, then adds a flat motivation and an HP penalty.
            double total = base.getUtility (ua, reasons);

            double val = ua.map.param.ch_exploreRuinsBaseMotivation;
            if (reasons != null)
            {
                reasons.Add (new ReasonMsg ("Base", val));
            }
            total += val;


            // Penalty is the missing HP fraction times twice the base motivation, negated. With
            // maxHp 10, hp 5 and motivation M it is 0.5 * 2M * -1 = -M, which cancels the base
            // term; at hp 0 it reaches -2M.
            val = ua.maxHp - ua.hp;
            val /= ua.maxHp;
            val *= ua.map.param.ch_exploreRuinsBaseMotivation * 2;
            val *= -1;
            total += val;
            if (reasons != null)
            {
                reasons.Add (new ReasonMsg ("HP is not max", val));
            }

            return total;
        }

        //============================
        //============================
        public override double getProgressPerTurnInner(UA unit, List <ReasonMsg> msgs)
        {
            // Every unit gets one point per turn.
            int progress = 1;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Base", 1));
            }
            // The shadow bonus needs both a commandable unit and location shadow strictly above
            // 0.5; exactly 0.5 earns nothing extra.
            if (unit.isCommandable() && unit.location.getShadow() > 0.5)
            {
                progress += 1;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Agent in Shadow", 1));
                }
            }
            return progress;
        }
        public override double getComplexity()
        {
            // The amount of work needed is a map parameter rather than a fixed value.
            return map.param.ch_exploreRuinsTime;
        }
        //============================
        //============================
        
        public override Sprite getSprite ()
        {
            return map.world.iconStore.exploreRuins;
        }

        //============================
        //============================
        public override int isGoodTernary ()
        {
            return 0;
        }
        public override int getSimplificationLevel ()
        {
            return 0;
        }

        //============================
        // Must be commandable?
        //===========================
        public override bool validFor (UA ua)
        {
            // Only non-commandable UAG units are gated. They may explore only once world panic
            // reaches panic_forExploreRuins; every other unit always qualifies.
            if (ua is UAG && !ua.isCommandable ())
            {
                if (ua.map.worldPanic < ua.map.param.panic_forExploreRuins)
                {
                    return false;
                }
            }

            return true;
        }

        //============================
        // complete
        //===========================
        public override void complete (UA u)
        {
            EventManager.ActiveEvent choice = null;

            // First pass collects every inert event whose id contains "exploreGeneric" and sums
            // their probabilities as weights.
            List<EventManager.ActiveEvent> fitting = new List<EventManager.ActiveEvent>();
            double totalProbAll = 0;
            foreach (EventManager.ActiveEvent ae in EventManager.events.Values)
            {
                if (ae.type == EventData.Type.INERT && ae.data.id.Contains ("exploreGeneric"))
                {
                    fitting.Add(ae);
                    totalProbAll += ae.data.probability;
                }
            }

            // Scales the weight total by a random fraction in [0, 1), giving a point somewhere
            // along the combined weights.
            totalProbAll *= Eleven.random.NextDouble();

            // Walks the same list, subtracting weights until the point is used up. With weights 1,
            // 2, 3 and a point of 3, subtracting 1 leaves 2 and subtracting 2 leaves 0, so the
            // second event is chosen.
            foreach (EventManager.ActiveEvent ae in fitting)
            {
                totalProbAll -= ae.data.probability;
                if (totalProbAll <= 0)
                {
                    choice = ae;
                    break;
                }
            }
         
            EventContext ec = EventContext.withUnit(map, u);
            EventData ed = choice.data;


            // Commandable units get the event shown through the prefab store with a context
            // holding this unit; other units skip the event and roll aiOutcome.
            if (u.isCommandable())
            {
               map.world.prefabStore.popEvent(ed, ec, null, false);
            }
            else
            {
                aiOutcome(u);
                
            }
        }
       
        //============================
        // outcome for AI units
        //===========================
        public void aiOutcome (UA ua)
        {
            // Next(4) yields 0 to 3. 0 harms the party (1 in 4), 1 gives gold (1 in 4), and 2 or 3
            // give an item (1 in 2).
            int chance = Eleven.random.Next(4);
            if (chance == 0)
            {
                int times = map.param.ch_exploreRuinsAIOutcomeDMG;
                // Before the damage rolls, each minion's defence is refilled to its maximum, and
                // the agent's is refilled just below, so defence absorbs the first hits.
                for (int i = 0; i < ua.minions.Length; i++)
                {
                    if (ua.minions[i] != null)
                    {
                        ua.minions[i].defence = ua.minions[i].getMaxDefence();
                    }
                }


                int suffering = 0;
                int numHit = 0;
                int numDead = 0;


                ua.defence = ua.getMaxDefence();

                // Deals ch_exploreRuinsAIOutcomeDMG hits, each aimed at the minion side or the
                // agent with a 50/50 roll.
                for (int i = 0; i < times; i++)
                {
                    int target = Eleven.random.Next(2);

                    if (target == 0)
                    {
                        //minion

                        int tar = 0;
                        // Picks a minion with equal odds while keeping a chance of picking none.
                        // With k living minions, each is chosen with probability 1/(k+1) and none
                        // is chosen with 1/(k+1). With two minions each gets 1/3, and the
                        // remaining 1/3 falls to the agent branch.
                        chance = 1;
                        for (int j = 0; j < ua.minions.Length; j++)
                        {
                            if (ua.minions[j] != null)
                            {
                                chance++;
                                if (Eleven.random.Next(chance) == 0)
                                {
                                    tar = j + 1;
                                }
                            }
                        }

                        // tar stores slot + 1, so 0 means no minion was picked and the hit goes to
                        // the agent instead.
                        if (tar != 0)
                        {
                            numHit++;
                            // hit tar - 1
                            if (ua.minions[tar-1].defence > 0)
                            {
                                ua.minions[tar - 1].defence--;
                            }
                            else
                            {
                                ua.minions[tar - 1].hp--;
                                if (ua.minions[tar-1].hp <= 0)
                                {
                                    // The killed minion is cleared from its slot so later picks
                                    // and the party no longer see it.
                                    ua.minions[tar - 1].die("Killed by the danger of challenge: " + getName());
                                    ua.minions[tar - 1] = null;
                                    numDead++;
                                }
                            }
                        }
                        else
                        {
                            // The chosen one is never brought below 1 HP by this roll; at 1 HP the
                            // hit is skipped entirely.
                            if (ua ==  map.awarenessManager.getChosenOne())
                            {
                                if (ua.hp == 1)
                                {
                                    continue;
                                }
                            }

                            suffering++;

                            // hurt agent
                            if (ua.defence > 0)
                            {
                                ua.defence--;
                            }
                            else
                            {
                                ua.hp--;
                                if (ua.hp <= 0)
                                {
                                    // The death message is posted before die() is called, and
                                    // break stops any remaining hits against a dead agent.
                                    map.addUnifiedMessage(ua, null, "Death Exploring Ruins", ua.getName () + " been killed while exploring ruins at "  + location.getName (true)
                                        , UnifiedMessage.messageType.DEATH_EXPLORING_RUINS, false);
                                    ua.die( map, "Killed by dangers during challenge: " + getName(), null);
                                    break;
                                    
                                }
                            }
                        }
                    }
                }
            }
            else if (chance == 1)
            {
                // Gold is a uniform roll from 0 to ch_exploreRuinsAIOutcomeGoldMax - 1, so zero
                // gold is possible.
                ua.person.addGold ( Eleven.random.Next (map.param.ch_exploreRuinsAIOutcomeGoldMax));
            }
            else
            {
                // Splits the item roll 6/3/1 across pools 1, 2 and 3. Combined with the earlier
                // 1-in-2 chance, overall odds are 30%, 15% and 5%.
                chance = Eleven.random.Next(10);
                if (chance < 6)
                {
                    ua.person.gainItem( Item.getItemFromPool1 (map, -1), false);
                }
                else if (chance < 9)
                {
                    ua.person.gainItem(Item.getItemFromPool2(map, -1), false);
                }
                else
                {
                    ua.person.gainItem(Item.getItemFromPool3(map, -1), false);
                }
            }
           
        } 
        //============================
        //============================
        public override bool valid()
        {
            // The challenge stays available only while the ruins have exploration left.
            return ruins.exploration < ruins.maxExploration;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.GOLD };
        }
        public override int[] buildNegativeTags()
        {
            return new int[] { } ;
        }
    }
}
