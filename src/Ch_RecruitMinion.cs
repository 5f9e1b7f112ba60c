/*
 * Sells a copy of a template minion to a unit. Eligibility checks optional infiltration
 * requirements, which UAEN_OrcUpstart ignores, along with gold, a ban on AI UAG units in
 * dark-empire or Ophanim-controlled societies, and the unit's command limit. On completion the
 * gold is charged first. A commandable unit that would exceed three minions or its command limit
 * then picks whom to dismiss in a popup. Otherwise dismissalPlan marks the cheapest minions for
 * dismissal, and the copy fills the first free slot. AI utility weighs the new minion's stats
 * against those of the minions it would displace.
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
    // Ch_RecruitMinion
    //===========================
    //===========================
    public class Ch_RecruitMinion : Challenge
    {
        /// <summary>
        /// Template minion; recruits receive getClone() copies, and its cost, time, icon and tags
        /// feed the challenge.
        /// </summary>
        public Minion exemplar;
        /// <summary>
        /// Returned as-is by isGoodTernary.
        /// </summary>
        public int tern;

        /// <summary>
        /// Optional infiltration requirements; reqInf checks the infiltrated flag, while reqInfSet
        /// needs infiltration of at least 1.
        /// </summary>
        public Subsettlement reqInf;
        public Settlement reqInfSet;
        //============================
        // constructor
        //===========================
        public Ch_RecruitMinion(Location loc, Minion example, int ternaryGoodness, Subsettlement reqInf = null, Settlement reqInfSet = null) : base(loc)
        {
            exemplar = example;
            tern = ternaryGoodness;

            this.reqInfSet = reqInfSet;
            this.reqInf = reqInf;
            // buildPositiveTags reads exemplar, so exemplar must be assigned before this call.
            internalTagsPos = buildPositiveTags();
        }


        public override string getDesc()
        {
            return "Recruits a minion of type " + exemplar.getName() + " (" + exemplar.getDescWithTraits() + "), at the cost of " + exemplar.getGoldCost() + " gold. " +
                "If you have more minion command cost total than your agent's command stat minions will be need to be dismissed. This challenge can be performed by multiple units at the same time.";


        }

        public override string getRestriction()
        {
            string mess = "";
            if (reqInf != null)
            {
                mess = " Requires " + reqInf.getName() + " to be infiltrated.";
            }


            // If both requirements are set, this message replaces the reqInf one rather than
            // adding to it.
            if (reqInfSet != null)
            {
                mess = " Requires " + reqInfSet.getName() + " to be infiltrated.";
            }

            return "Requires a command stat of " + exemplar.getCommandCost() + " or higher. Costs " + exemplar.getGoldCost () + " <b>gold</b>" + mess;
        }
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
            return "Recruit " + exemplar.getName();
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
            // Work needed equals the minion's recruitment time, at one progress per turn.
            return exemplar.getRecruitmentTime();
        }
        //============================
        //============================
        
        public override Sprite getSprite()
        {
            return exemplar.getIcon();
        }

        //============================
        //============================
        public override int isGoodTernary()
        {
            return tern;
        }

        //============================
        // Must be commandable?
        //===========================
        public override bool validFor(UA ua)
        {

            // Orc upstarts skip both infiltration checks.
            if (reqInf != null && !(ua is UAEN_OrcUpstart))
            {
                if (!reqInf.infiltrated)
                {
                    return false;
                }
            }

            if (reqInfSet != null && !(ua is UAEN_OrcUpstart))
            {
                if (reqInfSet.infiltration < 1)
                {
                    return false;
                }
            }

            if (ua.person.gold < exemplar.getGoldCost())
            {
                return false;
            }

            // In dark-empire or Ophanim-controlled societies, non-commandable UAG units cannot
            // recruit here.
            Society s = location.soc as Society;

            if (s != null && (s.isDarkEmpire || s.isOphanimControlled))
            {
                if (ua is UAG)
                {
                    if (!ua.isCommandable())
                    {
                        return false;
                    }
                }
            }

            // Compares the limit with the new minion's cost alone; existing minions are handled
            // later by dismissal.
            return ua.getStatCommandLimit() >= exemplar.getCommandCost();
        }

        //============================
        // complete
        //===========================
        public override void complete(UA u)
        {
            // Gold is deducted before the dismissal check, so the popup path has already paid when
            // it returns.
            u.person.addGold(-exemplar.getGoldCost());

            // Counts the new minion plus existing ones. With three minions already, minions
            // becomes 4 and the popup condition is met.
            int total = exemplar.getCommandCost();
            int minions = 1;
            for (int i = 0; i < u.minions.Length; i++)
            {
                if (u.minions[i] != null)
                {
                    minions++;
                    total += u.minions[i].getCommandCost();

                }
            }
            // The interactive dismissal needs a commandable unit, a finished burn-in and message
            // display on. Otherwise the automatic plan below runs.
            if ((minions > 3 || total > u.getStatCommandLimit()) && u.map.burnInComplete && u.map.world.displayMessages && u.isCommandable())
            {
                u.map.world.prefabStore.popMinionDismiss(u, exemplar.getClone());
                return; // Need to get them to choose a dismissal
            }

            

            // A true entry marks a slot that is empty or must be emptied; only occupied ones are
            // disbanded.
            bool[] manage = dismissalPlan(u, exemplar.getCommandCost());

            for (int i = 0; i < manage.Length; i++)
            {
                if (manage[i])
                {
                    if (u.minions[i] != null)
                    {
                       
                            u.minions[i].disband("Dismissed from service of " + u.getName());
                            u.minions[i] = null;
                       
                    }
                }
            }
            

            // dismissalPlan always leaves at least one marked slot, so a null slot exists here for
            // the clone.
            for (int i = 0; i < u.minions.Length; i++)
            {
                if (u.minions[i] == null)
                {
                    u.minions[i] = exemplar.getClone();
                    break;
                }
            }
            

        }

        public override bool valid()
        {
            return true;
        }

        public override bool allowMultipleUsers ()
        {
            return true;
        }

        public override double getUtility(UA ua, List <ReasonMsg> msgs)
        {
            // A minion the unit could never command scores -1000, which also keeps dismissalPlan
            // from being asked for an impossible fit.
            if (exemplar.getCommandCost() > ua.getStatCommandLimit())
            {
                return -1000;
            }
            double total = ua.map.param.utility_UA_recruitPerPoint;


            double specific = 0;
            double val = 0;



            bool[] manage = dismissalPlan(ua, exemplar.getCommandCost());


            double totalNegative = 0;

            // Each minion the plan would dismiss subtracts its own stat value from the score.
            for (int i = 0; i < manage.Length; i++)
            {
                if (manage[i])
                {
                    if (ua.minions[i] != null)
                    {
                        val = -getMinionUtility(ua, ua.minions[i]);
                        specific = val;


                        if (msgs != null)
                        {
                            msgs.Add(new ReasonMsg("Would have to dismiss " + ua.minions[i].getName(), val));
                        }

                        totalNegative += specific;
                    }
                }
            }

            // The new minion's value is added last, so the result is the gain minus what would be
            // lost.
            specific = getMinionUtility(ua, exemplar);

            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Would gain " + exemplar.getName(), specific));
            }

            totalNegative += specific;

            return totalNegative;
        }

        public double getMinionUtility(UA ua, Minion m)
        {
            // Sums max HP, max defence and attack, then scales by utility_UA_recruitPerPoint. A
            // 3/2/1 minion is worth 6 times that parameter.
            double total = m.getMaxHP() + m.getMaxDefence() + m.getAttack();
            total *= map.param.utility_UA_recruitPerPoint;
            return total;
        }

        public double getPersonaUtilityTowardsMinion(UA ua, Minion m)
        {
            double val = 0;
            return val;
        }

        public bool[] dismissalPlan(UA ua, int newCost)
        {
            // Empty slots are pre-marked as free and counted in mnumb.
            bool[] boolMan = new bool[ua.minions.Length];

            int limit = ua.getStatCommandLimit();
            int stat = ua.getCurrentlyUsedCommand();


            int mnumb = 0;
            for (int i = 0; i < ua.minions.Length; i++)
            {
                if (ua.minions[i] == null)
                {
                    boolMan[i] = true;
                    mnumb++;
                }
            }

            // No dismissal is needed when the new cost fits under the limit and a free slot
            // exists.
            if (stat + newCost <= limit && mnumb >= 1)
            {
                // no firing needed

                

                return boolMan;
            }
            


            // Each pass marks the unmarked minion with the lowest command cost; worst holds that
            // lowest cost, and ties keep the earlier slot. With limit 5, costs 1 and 3 in two full
            // slots and a new cost of 2, dismissing the cost-1 minion gives 3 + 2 = 5 and one free
            // slot, so it stops there.
            for (int i = 0; i < ua.minions.Length; i++)
            {
                int worst = -1;
                int worstInd = -1;
                for (int j = 0; j < boolMan.Length; j++)
                {
                    if (boolMan[j])
                    {
                        continue;
                    }
                    if (worst == -1 || ua.minions[j].getCommandCost() < worst)
                    {
                        worst = ua.minions[j].getCommandCost();
                        worstInd = j;
                    }
                }

                if (worstInd == -1)
                {
                    // Reached when every slot is marked yet the cost still does not fit, for
                    // example when newCost exceeds the limit on its own.
                    throw new Exception("Was unable to fire enough people to reach desired command cost");
                }


                boolMan[worstInd] = true;

                stat -= worst;
                mnumb++;
                if (stat + newCost <= limit && mnumb >= 1)
                {
                    // over firing was stopped
                    
                    return boolMan;
                }
            }


            throw new Exception("Was unable to fire enough people to reach desired command cost");
        }


        public override int[] buildPositiveTags()
        {
            // Returns an empty tag list when no template is set.
            if (exemplar == null)
                return new int[] { };

            return exemplar.getTags();
        }
        public override int[] buildNegativeTags()
        {
            return new int[] { };                           
        }

    }
}
