/*
 * A society action in which a nation joins or founds the Alliance. Its utility sets a steep base
 * reluctance against world panic and ruler awareness, both scaled by how free of shadow the ruler
 * is. It also counts the chosen one's tags, opinion of the Alliance sovereign, execution orders,
 * and the share of shadowed city rulers. Completion stops for a missing, Ophanim-controlled or
 * dark-empire society or a shadowed sovereign. Otherwise it sends shadowed outer cities into civil
 * war, then merges everything into an existing Alliance or renames this society as the new one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Assets.Code
{
    public class AN_FormAlliance : AN
    {
        public Society society;

        public AN_FormAlliance(Map map, Society us) : base(map)
        {
            society = us;
        }

        public override string getName()
        {
            return "Form Alliance";
        }

        public override string getShortDesc()
        {
            return "Form or join The Alliance, dedicating the nation to the cause of defending against the Dark Gods";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.alliance;
        }

        public override Sprite getIconBack()
        {
            return null;
        }

        public override int getTurnsRequired()
        {
            return 3;
        }

        public override double getUtility(Society soc, Person ruler, List<ReasonMsg> reasons)
        {
            double utility = 0;

            //Base Reluctance
            double added = -265;
            // A fixed -265, so several positive terms are needed before joining scores above zero.
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Base reluctance", added));
            }

            // Personality modifier
            utility += ruler.getTagUtility(getTagsPositive(), getTagsNegative(), reasons);

            //Union is better if worried about world panic
            added = ruler.map.worldPanic * (1 - ruler.shadow) * 150;
            if (added > 0)
            {
                utility += added;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("World Panic", added));
                }
            }

            //Union is better if highly aware
            added = ruler.awareness * (1 - ruler.shadow) * 150;
            if (added > 0)
            {
                utility += added;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Awareness", added));
                }
            }

            // Keeps the last society flagged isAlliance in map.socialGroups order. Unlike the
            // merge in complete, it does not skip gone, dark-empire or Ophanim-controlled
            // societies.
            Society AOMyFaction = null;
            foreach (SocialGroup sg in map.socialGroups)
            {
                if (sg is Society s)
                {
                    if (s.isAlliance)
                    {
                        AOMyFaction = s;
                    }
                }
            }
            if (AOMyFaction != null)
            {
                // Opinion of the AO ruler
                if (AOMyFaction.getSovreign() != null)
                {
                    // The Alliance sovereign's tags are fed in as positive tags, so a ruler who
                    // likes that sovereign's traits gains utility.
                    utility += ruler.getTagUtility(AOMyFaction.getSovreign().getTags(), new int[0], reasons);
                }

                // Bad if they are on kill on sight
                foreach (KillOrder k in AOMyFaction.killOrders)
                {
                    // Each kill order naming this ruler's index adds -300, so duplicate orders
                    // stack.
                    if (k.person == ruler.index)
                    {
                        added = -300;
                        utility += added;
                        if (reasons != null)
                        {
                            reasons.Add(new ReasonMsg("Execution order against me", added));
                        }
                    }
                }
            }

            double total = 0;
            double totalShadow = 0;
            // Counts this society's cities among last turn's locations and how many have a ruler
            // with shadow above 0.5. Every shadowed city is also counted in total, so total is
            // nonzero whenever this branch runs; e.g. 1 of 4 gives 0.25 times the negated
            // civil-war parameter.
            foreach (Location loc in soc.lastTurnLocs)
            {
                if (loc.settlement is Set_City && loc.soc == soc)
                {
                    total++;
                    Set_City city = (Set_City)loc.settlement;
                    if (city.ruler != null && city.ruler.shadow > 0.5)
                    {
                        totalShadow++;
                    }
                }
            }
            if (totalShadow > 0)
            {
                added = totalShadow / total;
                added *= -map.param.utility_soc_avoidAllianceCivilWar;
                utility += added;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Risk of Civil War", added));
                }
            }

            return utility;
        }

        public override bool valid(Society soc, Person ruler)
        {
            // Societies that are already the Alliance, a dark empire or Ophanim-controlled cannot
            // take this action.
            return !soc.isAlliance && !soc.isDarkEmpire && !soc.isOphanimControlled;
        }

        public override int[] getTagsPositive()
        {
            // The chosen one's tags, when there is one, are combined with cooperation, so rulers
            // who like the chosen one favour the Alliance.
            return (map.awarenessManager.getChosenOne() != null)
                ? Eleven.splice(map.awarenessManager.getChosenOne().person.getTags(), new int[] { Tags.COOPERATION })
                : new int[] { Tags.COOPERATION };
        }

        public override int[] getTagsNegative()
        {
            return new int[] { Tags.SHADOW };
        }

        /// <summary>
        /// Works on the stored society field, not on the society passed to getUtility or valid.
        /// </summary>
        public override void complete()
        {
            if (society == null)
            {
                return;
            }
            else
            {
                if (society.isOphanimControlled)
                {
                    return;
                }
                else
                {
                    if (society.isDarkEmpire)
                    {
                        return;
                    }
                    else
                    {
                        if (society.getSovreign() == null)
                        {
                            return;
                        }
                        else
                        {
                            // A sovereign with shadow above 0.5 stops the whole formation, with no
                            // civil war and no merge.
                            if (society.getSovreign().shadow > 0.5)
                            {
                                return;
                            }
                            else
                            {
                                // Shadowed rulers outside the capital break away in civil war
                                List <Location> nearbyShadowLocs = new List<Location>();
                                // The capital is skipped by index, so only the society's other
                                // cities are checked, using the same 0.5 shadow threshold as the
                                // utility.
                                foreach (Location n in map.locations)
                                {
                                    if (n.index == society.capital) continue;
                                    if (n.soc == society)
                                    {
                                        if (n.settlement is Set_City)
                                        {
                                            Set_City city = (Set_City)n.settlement;
                                            if (city.ruler != null)
                                            {
                                                if (city.ruler.shadow > 0.5)
                                                {
                                                    nearbyShadowLocs.Add(n);
                                                }
                                            }
                                        }
                                    }
                                }
                                if (nearbyShadowLocs.Count > 0)
                                {
                                    // Runs before the merge or founding, so the reassignments
                                    // below see only what still has soc equal to this society
                                    // afterwards.
                                    society.triggerCivilWar(nearbyShadowLocs);
                                }

                                // Actually move over, unless a union already exists, in which case merge
                                foreach (SocialGroup sg in map.socialGroups)
                                {
                                    if (sg is Society s)
                                    {
                                        // The first live Alliance society that is neither a dark
                                        // empire nor Ophanim-controlled takes all this society's
                                        // locations, persons and units. The return stops the loop
                                        // after one merge.
                                        if (s.isAlliance && !s.checkIsGone() && !s.isDarkEmpire && !s.isOphanimControlled)
                                        {
                                            foreach (Location l in map.locations)
                                            {
                                                if (l.soc == society)
                                                {
                                                    l.soc = s;
                                                }
                                            }
                                            foreach (Person p in map.persons)
                                            {
                                                if (p.society == society)
                                                {
                                                    p.society = s;
                                                }
                                            }
                                            foreach (Unit u in map.units)
                                            {
                                                if (u.society == society)
                                                {
                                                    u.society = s;
                                                }
                                            }
                                            map.addUnifiedMessage(society, s, "Alliance Formation", society.getName() + " joins The Alliance, merging their forces into " + s.getName(), UnifiedMessage.messageType.ALLIANCE_EXPANDS, false);
                                            // The emptied society keeps the Alliance flag and is
                                            // marked gone through cachedGone.
                                            society.isAlliance = true;
                                            society.cachedGone = true;
                                            return;
                                        }
                                    }
                                }

                                // No Alliance exists yet, so this society becomes it. Its name is
                                // built from the capital's short name.
                                map.world.prefabStore.popAlliance(true);

                                society.name = "Alliance of " + society.getCapital().shortName;
                                society.isAlliance = true;
                                // Pan so we know where it's been formed
                                GraphicalMap.panTo(society.getCapitalHex());
                                // An opt_allianceState of 0 pops the weak-alliance hint; any other
                                // value pops the strong one.
                                if (map.opt_allianceState == 0)
                                {
                                    map.hintSystem.popHint(HintSystem.hintType.ALLIANCE_WEAK);
                                }
                                else
                                {
                                    map.hintSystem.popHint(HintSystem.hintType.ALLIANCE_STRONG);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
