/*
 * Scores and carries out a society's option to worsen its diplomatic relationship with another
 * social group. getUtility adds the ruler's tag preferences to a chain of weighted terms. These
 * cover reluctance, awareness of dark or Ophanim-controlled targets, distance, shared provinces,
 * existing war, military balance, current relations, other rivals, greed against decadence,
 * Ophanim kinship and Mammon. Each term is logged to reasons when a list is given.
 * getTurnsRequired reports five turns, and complete posts a map message and lowers the
 * relationship status by 0.25, never below -1.
 */
using UnityEngine;



namespace Assets.Code
{
    public class AN_WorsenRelationship : AN
    {
        /// <summary>
        /// The group whose relationship with us is worsened; its tags, locations, military and
        /// capital feed the score.
        /// </summary>
        public SocialGroup target;
        /// <summary>
        /// The acting group from the constructor's first argument; complete posts the message at
        /// its capital hex and changes its relationship.
        /// </summary>
        public SocialGroup society;

        public AN_WorsenRelationship(Map map, SocialGroup us, SocialGroup sg) : base(map)
        {
            target = sg;
            society = us;
        }



        public override string getName()
        {
            return "Worsen Relatioship with " + target.getName();
        }

        public override string getShortDesc()
        {
            return "Worsen Diplomatic Relationship with " + target.getName();
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.badDiplomacy;
        }

        public override Sprite getIconBack()
        {

            return null;
        }
        /// <summary>
        /// Targets fewer than 3 steps away add AMBITION to the tags weighed in favour.
        /// </summary>
        public override int[] getTagsPositive()
        {

            if (map.getStepDist(society,target) < 3)
            {
                return new int[] { Tags.COMBAT, Tags.DANGER, Tags.AMBITION };
            }
            else
            {
                return new int[] { Tags.COMBAT, Tags.DANGER };
            }
        }
        /// <summary>
        /// A target society with a sovereign is judged by that person's tags, and any other target
        /// by its own tags.
        /// </summary>
        public override int[] getTagsNegative()
        {
            Society soc = target as Society;
            if (soc != null && soc.getSovreign() != null)
            {
                return soc.getSovreign().getTags();
            }
            else
            { return target.getTags(); }
        }

        /// <summary>
        /// This score starts from the tag utility and a base of -10. Unlike the raid score, the
        /// threat term here is added only when positive and is never doubled as a penalty.
        /// </summary>
        public override double getUtility(Society soc, Person ruler, System.Collections.Generic.List<ReasonMsg> reasons)
        {
            double utility = 0;
            double utilityPart = 0;



            #region tags

            int[] tagsP = getTagsPositive();
            int[] tagsN = getTagsNegative();
            utility += ruler.getTagUtility(tagsP, tagsN, reasons);

            #endregion



            utilityPart = -10;
            utility += utilityPart;
            if (reasons != null)
            { reasons.Add(new ReasonMsg("Base Reluctance", utilityPart)); }



            // Dark empire and Ophanim-controlled targets each add awareness times the same
            // dark-empire parameter, scaled by the ruler's lack of shadow; a ruler with shadow 1
            // adds nothing.
            if (target is Society && ((Society)target).isDarkEmpire)
            {
                utilityPart = ruler.awareness * map.param.utility_soc_awareHateDarkEmpire * (1.0 - ruler.shadow);
                utility += utilityPart;

                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Aware hate Dark Empire", utilityPart));
                }
            }
            if (target is Society && ((Society)target).isOphanimControlled)
            {
                utilityPart = ruler.awareness * map.param.utility_soc_awareHateDarkEmpire * (1.0 - ruler.shadow);
                utility += utilityPart;

                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Aware hate Ophanim", utilityPart));
                }
            }

            #region distance penalty
            // Adjacent targets pay nothing. Each further step costs the per-step value, floored at
            // the cap.
            int distFromTarget = map.getStepDist(soc, target);
            // Hassling Neighbours over distant targets is easyier.
            int distanceAway = distFromTarget - 1;
            if (distanceAway > 0)
            {
                utilityPart = distanceAway * map.param.utility_soc_warDistancePenaltyPerStep;
                if (utilityPart < map.param.utility_soc_warDistancePenaltyCap)
                {
                    utilityPart = map.param.utility_soc_warDistancePenaltyCap;
                }
                utility += utilityPart;
                if (reasons != null)
                { reasons.Add(new ReasonMsg("Distance between", utilityPart)); }
            }

            #endregion


            bool isNeigbour = false;


            #region common provinces
            // The target counts as a neighbour if any of its last-turn locations shares a province
            // with any of ours. One match is enough, and the bonus is added once however many
            // matches exist.
            foreach (Location l in target.lastTurnLocs)
            {
                foreach (Location l2 in soc.lastTurnLocs)
                {
                    if (l2.province == l.province)
                    {
                        isNeigbour = true;
                    }
                }
            }
            if (isNeigbour)
            {
                utilityPart = map.param.utility_soc_fillProvinces;
                utility += utilityPart;
                if (reasons != null)
                { reasons.Add(new ReasonMsg("They possess parts of our provinces", utilityPart)); }
            }


            #endregion

            // Being at war with anyone costs a flat 150.
            if (society.isAtWar())
            {
                utilityPart = -150;
                utility += utilityPart;
                if (reasons != null)
                { reasons.Add(new ReasonMsg("We are already at war", utilityPart)); }
            }

            #region military comparison

            // I realise I'm both punishing us for having a strong army, and for having a weak one.


            if (society.currentMilitary <= 0)
            {
                // With no current military, the score drops by 1000.
                utilityPart = -1000;
                utility += utilityPart;
                if (reasons != null)
                { reasons.Add(new ReasonMsg("We have no military", utilityPart)); }
            }
            else
            {
                // Here the curve is centred at 0.5, so equal current forces give zero. A share of
                // 0.3 gives (0.3 - 0.5) * 2 = -0.4 times the danger parameter. Only negative
                // values are applied.
                double militaryRatio = society.currentMilitary / (society.currentMilitary + target.currentMilitary);
                militaryRatio -= 0.5;
                militaryRatio *= 2;
                utilityPart = map.param.utility_soc_warMilitaryDanger * militaryRatio;
                if (utilityPart < 0)
                {
                    utility += utilityPart;
                    if (reasons != null)
                    { reasons.Add(new ReasonMsg("Military strength comparison", utilityPart)); }
                }
            }


            // This uses the same capped threat share as the raid action. A target with twice our
            // maximum gives 2/3 - 0.25 ≈ 0.42, doubled to ≈ 0.83 times the parameter. A negative
            // result is ignored here rather than doubled.
            if (society.maxMilitary > 10)
            {
                double multiplierDouble = target.maxMilitary / (society.maxMilitary + target.maxMilitary);
                multiplierDouble -= 0.25; // If we are at least twice as strong. 2/3 of their military
                if (multiplierDouble > 0.5)
                {
                    multiplierDouble = 0.5;
                }
                multiplierDouble *= 2;
                utilityPart = map.param.utility_soc_warMilitaryThreat * multiplierDouble;
                if (utilityPart > 0)
                {
                    utility += utilityPart;
                    if (reasons != null)
                    { reasons.Add(new ReasonMsg("Threat Posed", utilityPart)); }
                }

            }
            #endregion

            // Status is multiplied by the neutrality-bias parameter and kept only when the result
            // is negative.
            DipRel rel = soc.getRel(target);
            utilityPart = rel.status * map.param.utility_soc_relationshipStatusNeutralityBiasNeg;
            if (utilityPart < 0)
            {
                utility += utilityPart;
                if (reasons != null)
                { reasons.Add(new ReasonMsg("No Need. Relations at " + ((int)(100 * rel.status)).ToString(), utilityPart)); }
            }


            // The loop looks for any other relationship below -0.2 that is also worse than the
            // relationship with the target. The first one found breaks the loop, and the rival
            // parameter is added once.
            bool badDiplomacy = false;
            foreach (DipRel r in soc.getAllRelations())
            {
                if (r.other(soc) != target)
                {
                    // A rival relationship that is worse than our relationship with the target.
                    if (r.status < -0.2 && r.status < rel.status)
                    {
                        badDiplomacy = true;
                        break;

                    }
                }
                
            }
            if (badDiplomacy)
            {
                utilityPart = map.param.utility_soc_badDiplomacyHasRival;
                utility += utilityPart;
                if (reasons != null)
                { reasons.Add(new ReasonMsg("We have existing enemies", utilityPart)); }
            }

            if (target is Society)
            {
                Location capLoc = soc.getCapital();
                Location capTargetLoc = ((Society)target).getCapital();
                if (capLoc != null && capTargetLoc != null)
                {
                    // Property levels are divided by 100. Greed 50 at our capital and decadence 40
                    // at theirs give 0.5 * 0.4 = 0.2 times the parameter. Results of 1 or less are
                    // dropped, and both capitals must exist.
                    double greedLevel = capLoc.getStandardPropertyLevel(Property.standardProperties.GREED) / 100.0;
                    double decadenceLevelTarget = capTargetLoc.getStandardPropertyLevel(Property.standardProperties.DECADENCE) / 100.0;
                    utilityPart = greedLevel * decadenceLevelTarget * map.param.utility_soc_mammonWorsenRelations;
                    if (utilityPart > 1)
                    {
                        utility += utilityPart;
                        if (reasons != null)
                        { reasons.Add(new ReasonMsg("Greedy envies Decadence", utilityPart)); }
                    }
                }

                // Two Ophanim-controlled societies lose a fixed 200.
                if (((Society)target).isOphanimControlled && soc.isOphanimControlled)
                {
                    // Ophanim love each other don't they
                    utility -= 200;
                    if (reasons != null)
                    { reasons.Add(new ReasonMsg("Brothers in Ophanim", -200)); }
                }

            }

            // When the overmind's god is Mammon, the score falls by the unity parameter times the
            // ruler's awareness. The term is logged only if it is nonzero.
            if (map.overmind.god is God_Mammon)
            {
                utilityPart = -map.param.utility_soc_mammon_awarenessUnity * ruler.awareness;
                if (utilityPart != 0)
                {
                    utility += utilityPart;
                    if (reasons != null)
                    { reasons.Add(new ReasonMsg("We must resist Mammon", utilityPart)); }
                }
            }
            return utility;
        }

        /// <summary>
        /// The action always reports a fixed duration of five turns.
        /// </summary>
        public override int getTurnsRequired()
        {
            return 5;
        }

        /// <summary>
        /// The message is posted before the change. Each completion lowers status by 0.25 and
        /// clamps it at -1; for example, -0.9 becomes -1.15 and is then set to -1.
        /// </summary>
        public override void complete()
        {

            map.addMessage("Relations between " + society.getName() + " and " + target.getName() + " degrade", 0.5, true, society.getCapitalHex());
            DipRel rel = society.getRel(target);
            rel.status -= 0.25;
            if (rel.status < -1)
            {
                rel.status = -1;
            }
        }


    }

}
