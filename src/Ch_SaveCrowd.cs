/*
 * Command-based challenge that sends members of a lured crowd unit back to their source
 * settlements. Utility favours units from the crowd's own society and otherwise scales with
 * diplomatic relation. Completion rolls an amount from the better of Command and Lore and caps it
 * at the crowd's hp. It splits that amount across the crowd's source locations in proportion to
 * their contributions and adds the shares to human settlement populations. It then reduces the
 * crowd's hp and kills the crowd when none remain. The awareness manager's chosen one cannot take
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Code
{
    /// <summary>
    /// A challenge that lets you return crowd members to their homes, saving them from being consumed
    /// </summary>
    public class Ch_SaveCrowd : Challenge
    {
        /// <summary>
        /// The crowd unit being saved. Its hp, sourceAmounts and sourceLocations are read, and its
        /// hp is reduced on completion.
        /// </summary>
        public UM_LuredCrowd crowd;

        public Ch_SaveCrowd(UM_LuredCrowd crowd, Location loc) : base(loc)
        {
            this.crowd = crowd;
        }

        override public string getName()
        {
            return "Save Crowd";
        }

        override public double getProfile()
        {
            return map.param.ch_saveCrowdProfile;
        }
        override public double getMenace()
        {
            return map.param.ch_saveCrowdMenace;
        }
        
        public override double getUtility(UA ua, List<ReasonMsg> msgs = null)
        {
            double utility = base.getUtility(ua, msgs);
            double extraValue;
            // A unit from the crowd's own nation gets a fixed bonus. A unit from another Society
            // gets relation status times a parameter, so a hostile relation subtracts utility.
            // Units with no Society get neither.
            if (ua.society == crowd.society)
            {
                extraValue = map.param.utility_ua_saveCrowdFromOwnNation;
                utility += extraValue;
                if(msgs != null)
                    msgs.Add(new ReasonMsg("My own nation's citizens!", extraValue));
            }
            else if(ua.society is Society)
            {
                DipRel relation = (ua.society as Society).getRel(crowd.society);
                extraValue = relation.status * map.param.utility_ua_saveCrowdFromForeign;
                utility += extraValue;
                if (msgs != null)
                    msgs.Add(new ReasonMsg("Citizens of " + crowd.society.getName(), extraValue));
            }
            return utility;
        }
        
        override public double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs = null)
        {
            if(msgs != null)
                msgs.Add(new ReasonMsg("Stat: Command",System.Math.Max(1, unit.getStatCommand())));
            return (System.Math.Max(1, unit.getStatCommand()));
        }
        override public double getComplexity()
        {
            return 10;
        }
        public override int getCompletionProfile()
        {
            return 10;
        }
        override public challengeStat getChallengeType()
        {
            return challengeStat.COMMAND;
        }

        public override bool validFor(UA ua)
        {
            // The chosen one is excluded by reference comparison.
            if (ua == map.awarenessManager.getChosenOne())
                return false;
            else
                return true;
        }

        override public Sprite getSprite()
        {
            return map.world.textureStore.unit_refugees;
        }

        public override int isGoodTernary()
        {
            return 1;
        }

        override public string getDesc()
        {
            return "Save the Crowd who are being lured to The Mountain by Mammon's Call. Amount saved is random, and depends on <b>command</b> and <b>lore</b>";
        }
        override public void complete(UA u)
        {
            double saved = 0;
            // Makes two independent rolls, each being a stat times the multiplier times a uniform
            // value from 0 to 1, and keeps the larger. For example, Command 4 and Lore 2 with
            // multiplier 2 and rolls 0.5 and 0.9 give max(4, 3.6) = 4.
            saved = System.Math.Max(saved, ((double)u.getStatCommand() * map.param.ch_saveCrowdSuccessMultiplier * Eleven.random.NextDouble()));
            saved = System.Math.Max(saved, ((double)u.getStatLore() * map.param.ch_saveCrowdSuccessMultiplier * Eleven.random.NextDouble()));

            double sourceTotal = 0;
            for (int a = 0; a < crowd.sourceAmounts.Count; a++)
                sourceTotal += crowd.sourceAmounts[a];

            // With no recorded source amounts, the method returns before touching hp or sending a
            // message.
            if (sourceTotal < 1)
            {
                return;
            }
            else
            {
                // The amount is capped at hp, and a crowd of 1 always saves exactly 1.
                saved = System.Math.Min(saved, crowd.hp);
                if (crowd.hp == 1)
                    saved = 1;
                int totalApplied = 0;
                for (int a = 0; a < crowd.sourceAmounts.Count; a++)
                {
                    // Each source gets its proportional share, truncated to an int. Saving 5 from
                    // sources of 3 and 7 gives 1 and 3, so the total returned can be below the
                    // rolled amount.
                    int applied = (int)((saved * crowd.sourceAmounts[a]) / sourceTotal);
                    // For a one-member crowd, the first source with a positive amount is forced to
                    // 1, so the lone member is actually returned.
                    if (crowd.hp == 1 && totalApplied == 0 && crowd.sourceAmounts[a] > 0)
                        applied = 1;
                    totalApplied += applied;
                    // Population goes back only to SettlementHuman sources, but totalApplied
                    // counts every share, so hp drops either way.
                    SettlementHuman human = map.locations[crowd.sourceLocations[a]].settlement as SettlementHuman;
                    if (human != null)
                        human.population += applied;
                }
                
                map.addUnifiedMessage(u, crowd, "Crowd Members Saved", u.getName() + " pleads with the crowd to return to their homes, and abandon their doomed march towards the mountain.\n\n" + totalApplied.ToString() + " thousand of the " + crowd.hp.ToString() + " thousand citizens in the crowd are persuaded and return to their homes",UnifiedMessage.messageType.CROWD_SAVED,false);
                // hp falls by the truncated total after the message is sent, so the message shows
                // hp before the change.
                crowd.hp -= totalApplied;
                if (crowd.hp <= 0)
                    crowd.die(map, "Saved by " + u.getName(), null);
            }
        }

        override public bool valid()
        {
            return true;
        }

        override public int[] buildPositiveTags()
        {
            return new int[] { Tags.COOPERATION };
        }
        override public int[] buildNegativeTags()
        {
            return new int[] { Tags.GOLD };
        }
    }
}
