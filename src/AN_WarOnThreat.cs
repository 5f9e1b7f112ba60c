/*
 * Scores and carries out a society's option to declare a raid war on another social group.
 * getUtility sums weighted terms: base reluctance, the ruler's tag preferences, distance, existing
 * war, military balance, nearby menace, Ophanim status, relationship and threat posed. Each term
 * is also recorded as a ReasonMsg when a reasons list is given. Distance and the relationship term
 * are read through the soc parameter, while the war, military and Ophanim checks read the society
 * field set in the constructor. complete later declares the war, marks its objective as RAID and
 * halves the relationship status.
 */
using UnityEngine;

namespace Assets.Code
{
    public class AN_WarOnThreat : AN
    {
        /// <summary>
        /// The group that would be raided; its name, tags, current and maximum military, menace and
        /// last-turn locations all feed the score.
        /// </summary>
        public SocialGroup target;
        /// <summary>
        /// The acting group, taken from the constructor's first argument; complete declares the war
        /// from it and changes its relationship with the target.
        /// </summary>
        public SocialGroup society;

        public AN_WarOnThreat(Map map, SocialGroup us, SocialGroup sg) : base(map)
        {
            target = sg;
            society = us;
        }

       


        public override string getName()
        {
            return "War: Raid Threat " + target.getName();
        }

        public override string getShortDesc()
        {
            return "War: Raid Threat " + target.getName();
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.raid;
        }

        public override Sprite getIconBack()
        {

            return null;
        }

        /// <summary>
        /// A Society target carries CRUEL as well as COMBAT and DANGER, so the ruler's tag weighing
        /// treats raiding a society differently from raiding another kind of social group.
        /// </summary>
        public override int[] getTagsPositive()
        {
            if (!(target is Society))
            { return new int[] { Tags.COMBAT, Tags.DANGER }; }
            else 
            { return new int[] { Tags.COMBAT, Tags.CRUEL, Tags.DANGER }; }
        }
        /// <summary>
        /// A target society with a sovereign is judged by that person's tags; any other target is
        /// judged by the group's own tags.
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
        /// Each term is added to the running total and logged only when reasons is not null. The
        /// military comparison and the menace bonuses are applied only on one side of a threshold,
        /// so those terms can push the score in one direction only.
        /// </summary>
        public override double getUtility(Society soc, Person ruler, System.Collections.Generic.List<ReasonMsg> reasons)
        {
            double utility = 0;
            double utilityPart = 0;




            // The score starts at -40. A target society that is neither a dark empire nor
            // Ophanim-controlled costs 5 more, giving -45.
            utilityPart = -40;
            Society sTarget = target as Society;
            if (sTarget != null && !sTarget.isDarkEmpire && !sTarget.isOphanimControlled)
            {
                // Realistically plausible raid targets don't actively LIKE the potential victim.
                utilityPart -= 5;
            }

            utility += utilityPart;

            if (reasons != null)
            { reasons.Add(new ReasonMsg("Base reluctance", utilityPart)); }
            #region tags

            int[] tagsP = getTagsPositive();
            int[] tagsN = getTagsNegative();
            utility += ruler.getTagUtility(tagsP, tagsN, reasons);

            #endregion

            #region distance penalty

            // Adjacent groups (step distance 1) pay nothing here. Further steps are multiplied by
            // the per-step value and floored at the cap; a distance of 4 gives 3 steps times the
            // per-step value, but never less than the cap.
            int distanceAway = map.getStepDist(soc, target) - 1;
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


            // Being at war with anyone already costs a flat 150.
            if (society.isAtWar())
            {
                utilityPart = -150;
                utility += utilityPart;
                if (reasons != null)
                { reasons.Add(new ReasonMsg("We are already at war", utilityPart)); }
            }



            // Two Ophanim-controlled societies are held back by another 150.
            if (society is Society && target is Society && ((Society)society).isOphanimControlled && ((Society)target).isOphanimControlled)
            {
                utilityPart = -150;
                utility += utilityPart;
                if (reasons != null)
                { reasons.Add(new ReasonMsg("We both adore Ophanim", utilityPart)); }
            }


            #region military strength comparison

            // With no current military, the -1000 term dwarfs every fixed term in this method.
            if (society.currentMilitary <= 0)
            {
                utilityPart = -1000;
                utility += utilityPart;
                if (reasons != null)
                { reasons.Add(new ReasonMsg("We have no military", utilityPart)); }
            }
            else
            {
                // Our share of the combined current military is shifted so that 0.6 scores zero,
                // then doubled. A share of 0.25 gives (0.25 - 0.6) * 2 = -0.7 times the danger
                // parameter. Only negative results are applied, so strength beyond that point
                // earns nothing here.
                double militaryRatio = society.currentMilitary / (society.currentMilitary + target.currentMilitary);
                militaryRatio -= 0.6; // A decent chance should be fine.
                militaryRatio *= 2;
                utilityPart = map.param.utility_soc_warMilitaryDanger * militaryRatio;
                if (utilityPart < 0)
                {
                    utility += utilityPart;
                    if (reasons != null)
                    { reasons.Add(new ReasonMsg("Military strength comparison", utilityPart)); }
                }
            }
            
            #endregion


            

            // This block is skipped when the ruler's society is Ophanim-controlled or a dark
            // empire.
            if (!ruler.society.isOphanimControlled && !ruler.society.isDarkEmpire)
            {
                // No need to actively hate them. Just utilitarianly take advantage of raid opportunities.
                double threatAdjacentBonus = 0;
                // Each menacing subsettlement in the target's last-turn locations adds menace * 10
                // / (10 + steps from that location's society to ours). Menace 2 at 5 steps adds 20
                // / 15 ≈ 1.33, so nearer menace counts more.
                foreach (Location l in target.lastTurnLocs)
                {
                    if (l.settlement != null)
                    { 
                        foreach (Subsettlement sub in l.settlement.subs)
                        {
                            if (sub.menace > 0)
                            {
                                double thisAdd = sub.menace;

                                thisAdd *= 10;
                                thisAdd /= 10 + map.getStepDist(l.soc, society);
                                threatAdjacentBonus += thisAdd;
                            }
                        }
                    }
                }
                // The sum is scaled by the parameter and by how free of shadow the ruler is, so a
                // ruler with shadow 1 gets zero. Totals of 1 or less are dropped.
                threatAdjacentBonus *= map.param.utility_soc_threatOtherSubsettlementMenaceWarRaid;
                threatAdjacentBonus *= 1.0 - ruler.shadow;

                if (threatAdjacentBonus > 1)
                {
                    utility += threatAdjacentBonus;
                    if (reasons != null)
                    {
                        reasons.Add(new ReasonMsg("Menace of their settlements", threatAdjacentBonus));
                    }
                }



            }

            #region ophanim

            // An Ophanim-controlled society adds the aversion parameter, whatever its sign, for
            // any Society target.
            if (society is Society
                && ((Society)society).isOphanimControlled
                && target is Society)
            {
                utilityPart = map.param.utility_soc_ophanimRaidAversion;
                utility += utilityPart;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Ophanim wants invasions", utilityPart));
                }
            }

            // The target's own menace counts only when our current military exceeds theirs. It is
            // scaled by difficulty and by the ruler's lack of shadow.
            if (society.currentMilitary > target.currentMilitary && target.menace > 0)
            {
                utilityPart = target.menace * map.difficultyMult_growWithDifficulty * (1.0 - ruler.shadow);
                utility += utilityPart;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Menace", utilityPart));
                }
            }
            #endregion


            // Status is multiplied by the negated parameter. With a positive parameter, good
            // relations lower the score and hostile ones raise it.
            DipRel rel = soc.getRel(target);

            utilityPart = rel.status * -map.param.utility_soc_relationshipStatus;
            utility += utilityPart;
            if (reasons != null)
            { reasons.Add(new ReasonMsg("International Relationship(" + ((int)(100 * rel.status)).ToString() + ")", utilityPart)); }


            #region military threat posed

            // This term applies only when our maxMilitary is above 10. The target's share of
            // combined maximum military, minus 0.25, is capped at 0.5 and then doubled. Equal
            // forces give (0.5 - 0.25) * 2 = 0.5, while a target with no maximum military gives
            // -0.5, which the else branch doubles to -1.0 times the threat parameter.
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
                else
                {
                    utilityPart *= 2;
                    utility += utilityPart;
                    if (reasons != null)
                        {
                            reasons.Add(new ReasonMsg("Not a Threat", utilityPart));
                        }
                   
                }
            }
            #endregion

            return utility;
        }

        

        /// <summary>
        /// Nothing happens if the target is gone. Otherwise war is declared between society and
        /// target through the map and marked as a raid. Whatever relationship status exists after
        /// the declaration is then halved, moving it toward zero; for example, -0.6 becomes -0.3.
        /// </summary>
        public override void complete()
        {
          
            if (target.isGone())
            {
                return;
            }




            World.log("War declared RAID. Rel " + society.getRel(target).status.ToString());
            War war = map.declareWar(society, target, true);
            war.attackerObjective = War.warType.RAID;

            society.getRel(target).status /= 2;
        }


    }
}
