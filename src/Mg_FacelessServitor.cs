using System;
using System.Collections.Generic;

namespace Assets.Code
{
    /// <summary>
    /// Challenge that recruits a clone of the exemplar minion, paid for from the death charge and
    /// gated by death mastery and the agent's command limit.
    /// </summary>
    public class Mg_FacelessServitor : Challenge
    {
        public Minion exemplar;
        public Pr_Death magic;
        

        public Mg_FacelessServitor(Location loc, Pr_Death death) : base(loc)
        {
            exemplar = new M_FacelessMinion(map);
            internalTagsPos = buildPositiveTags();
            magic = death;
        }

        public override double getMenace()
        {
            return 0;
        }
        public override string getCastFlavour()
        {
            return "On the slab, various bodyparts are assembled into a grisly humanoid shape. Bits of meat are scavenged from as many of the largest cadavers as possible, and stiched together without attention to aesthetics or morality.";
        }
        public override string getDesc()
        {
            return "Recruits a " + exemplar.getName() + " minion (" + exemplar.getDescWithTraits() + "). If you have more minion command cost total than your agent's command stat minions will be dismissed automatically.";
        }
        public override string getRestriction()
        {
            return "Requires Death Magic mastery of " + map.param.mg_facelessServitorReq.ToString() + ", a command stat of "+exemplar.getCommandCost() +" or higher and <b>death</b> to be " + map.param.mg_facelessServitorCost.ToString()+"% or higher";
        }
        public override Challenge.challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override string getName()
        {
            return "Death: Faceless Servitor";
        }
        public override double getProfile()
        {
            return 20;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs!=null) msgs.Add(new ReasonMsg("Stat: Lore", System.Math.Max(1, unit.getStatLore())));
            return System.Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            return 15;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return exemplar.getIcon();
        }

        public override int isGoodTernary()
        {
            return -1;
        }
        public override bool validFor(UA ua)
        {
            return ua.getStatCommandLimit() >= exemplar.getCommandCost() && magic.charge>= map.param.mg_facelessServitorCost && ua.getDeathMastery() >= map.param.mg_facelessServitorReq;
        }
        /// <summary>
        /// Charge is spent before the capacity check, so a completion that stops at the dismissal
        /// popup has already paid its cost.
        /// </summary>
        public override void complete(UA u)
        {
            Minion m = exemplar.getClone();
            int lastCommandCost = m.getCommandCost();
            int count = 1;
            magic.charge -= map.param.mg_facelessServitorCost;
            if (magic.charge < 0) magic.charge = 0;

            // count starts at 1 for the recruit itself; with three existing minions count reaches
            // 4 and trips the slot test below.
            for (int i=0; i< u.minions.Length;i++)
            {
                if (!(u.minions[i]==null))
                {
                    count++;
                    lastCommandCost += u.minions[i].getCommandCost();
                }
            }

            // The popup path returns early and leaves dismissal and placement to the player; AI
            // agents, non-commandable units and burn-in turns fall through to the automatic plan.
            if (count > 3 || lastCommandCost > u.getStatCommandLimit())
            {
                //No space to recruit
                //Popup what we are firing
                if (u.map.burnInComplete)
                {
                    if (u.map.world.displayMessages)
                    {
                        if (u.isCommandable())
                        {
                            u.map.world.prefabStore.popMinionDismiss(u, m);
                            return;
                        }
                    }
                }
            }

            //Now pick who we are dimissing
            bool[] result = dismissalPlan(u, m.getCommandCost());
            // Entries for empty slots are also true in the plan, but the null check skips them, so
            // only real minions are disbanded.
            for (int i = 0; i < result.Length; i++)
            {
                if (result[i])
                {
                    if (u.minions[i] != null)
                    {
                        u.minions[i].disband("Dismissed from service of " + u.getName());
                        u.minions[i] = null;
                    }
                }
            }

            // Fills the first empty slot; if none is free the recruit is dropped without error.
            for (int i = 0; i < u.minions.Length; i++)
            {
                if (u.minions[i] == null)
                {
                    u.minions[i] = m;
                    return;
                }
            }
        }
        

        public override bool valid()
        {
            return magic.charge >= map.param.mg_facelessServitorCost;
        }

        /// <summary>
        /// Scores recruitment for the AI: each planned dismissal subtracts, the recruit adds, and
        /// an agent whose limit is below the exemplar's cost scores -1000.
        /// </summary>
        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            if (exemplar.getCommandCost() > ua.getStatCommandLimit()) return -1000;
            double toRet = 0;
            double utilPerExtraMinion = ua.map.param.utility_UA_recruitPerPoint;
            double diff = 0;
            bool[] dismissalPlan = this.dismissalPlan(ua, exemplar.getCommandCost());
            int cost = 0;
            for (int i = 0; i < dismissalPlan.Length; i++)
            {
                // Empty slots are marked true by dismissalPlan, so they must be skipped here or
                // they would count as dismissals.
                if (ua.minions[i] == null) continue;
                if (!dismissalPlan[i]) continue;
                cost = ua.minions[i].getCommandCost();
                // Each dismissal is charged only its own command cost, and diff is scored per entry.
                diff = -utilPerExtraMinion * cost;
                //for dismissal, use an audience that will strongly take grief at our dismissing them
                diff -= getPersonaUtilityTowardsMinion(ua, ua.minions[i]);
                if (msgs != null)
                    msgs.Add(new ReasonMsg("Would have to dismiss "+ua.minions[i].getName(), diff));
                toRet += diff;

            }

            //Now give the agent the recruit
            cost = exemplar.getCommandCost();
            // The recruit is scored on its own command cost, e.g. a cost-3 recruit adds
            // utilPerExtraMinion * 3.
            diff = utilPerExtraMinion * cost;
            diff = diff + getPersonaUtilityTowardsMinion(ua, exemplar);
            if (msgs != null) msgs.Add(new ReasonMsg("Would gain " + exemplar.getName(), diff));
            toRet += diff;
            return toRet;
        }

        public double getPersonaUtilityTowardsMinion(UA ua, Minion m)
        {
            return 0;
        }

        /// <summary>
        /// Looks at a newCost, that the UA will need. It iteratively fires the lowest command cost minions (preferring existing minions to the new recruit, breaking ties randomly) until
        /// at least 1 spot is free, and the total command cost is less than or equal to the agent's stat's maximum value.
        /// </summary>
        /// <param name="ua"></param>
        /// <param name="newCost"></param>
        /// <returns></returns>
        public bool[] dismissalPlan(UA ua, int newCost)
        {
            //Need a plan for who to take firing as a tournament decider between a brand new spawn (that's compared to the newCost), and the existing set of minions, because you are most likely to want to replace a minion that
            //isn't very good, if you have the choice
            bool[] minionPlan = new bool[ua.minions.Length];
            // Both values feed the fit test below: nowUsed + newCost must not exceed maxCommand.
            int maxCommand = ua.getStatCommandLimit();
            int nowUsed = ua.getCurrentlyUsedCommand();
            //use enough dismissals to take the command limit down to an acceptable level
            int freeSlots = 0;
            // Empty slots start as true so the selection loop below never picks them; the caller
            // has to filter them out again.
            for (int i = 0; i < ua.minions.Length; i++)
            {
                if (ua.minions[i] == null)
                {
                    minionPlan[i] = true;
                    freeSlots++;
                }
            }
            // Returns with no real dismissals when the recruit fits in both command and slots.
            if (((nowUsed + newCost <= maxCommand) && freeSlots >= 1))
            {
                return minionPlan;
            }
            else
            {
                //Need at least one spot free in all cases. Remove the minion with the lowest command cost, prefering existing minions to the new minion, breaking ties randomly.
                for (int i = 0; i < ua.minions.Length; i++)
                {
                    // -1 marks "nothing chosen yet"; costs are compared with strict <, so the
                    // lowest-cost minion at the lowest index wins ties.
                    int lowestCommand = -1;
                    int minionIndex = -1;
                    for (int j=0; j< minionPlan.Length; j++)
                    {
                        if (minionPlan[j]) continue;
                        if (lowestCommand == -1 || ua.minions[j].getCommandCost() < lowestCommand)
                        {
                            lowestCommand = ua.minions[j].getCommandCost();
                            minionIndex = j;
                        }
                    }
                    if (minionIndex == -1) throw new Exception("Was unable to fire enough people to reach desired command cost"); //should not be possible, as minion command costs can never be negative
                    minionPlan[minionIndex] = true;
                    freeSlots++;
                    // Each pass frees one more slot and removes its cost; the plan is complete as
                    // soon as both conditions hold.
                    nowUsed -= lowestCommand;
                    if (((nowUsed + newCost <= maxCommand) && freeSlots >= 1))
                    {
                        //the plan is now valid (breaking out takes priority over the for loop ending)
                        return minionPlan;
                    }
                }
                //should not be possible, as minion command costs can never be negative. So firing them all will always get to 0 cost, which will always fit in the limit.
                throw new Exception("Was unable to fire enough people to reach desired command cost"); 
            }
        }

        /// <summary>
        /// The constructor calls this before the exemplar is assigned in some paths, so a null
        /// exemplar yields no tags rather than throwing.
        /// </summary>
        public override int[] buildPositiveTags()
        {
            if (exemplar == null) return new int[0];
            return exemplar.getTags();
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
