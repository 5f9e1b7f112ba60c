/*
 * Scores and carries out a four-turn levy on the nobles of a society's non-capital cities.
 * complete moves a quarter of each city person's gold to the sovereign and adds political
 * agitation scaled by that person's liking for gold. getUtility weighs tag preferences and a base
 * motive against existing agitation, instability where the ruler stands, and the ruler's current
 * gold reserves.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code {
    public class AN_TaxNobles : AN {
        public Society soc;

        public AN_TaxNobles(Society soc, Map loc) : base(loc)
        {
            this.soc = soc;
        }

        public override string getName() {
            return "Tax Nobles";
        }

        public override UnityEngine.Sprite getIconFore() {
            return map.world.iconStore.tax;
        }

        public override UnityEngine.Sprite getIconBack() {
            return map.world.iconStore.standardBack;
        }

        /// <summary>
        /// The levy takes four turns to complete.
        /// </summary>
        public override int getTurnsRequired() {
            return 4;
        }

        public override string getShortDesc() {
            return "Gains <b>gold</b> for the ruler but causes <b>political agitation</b>, which may lead to civil war in the long run";
        }

        public override int[] getTagsPositive()
        {
            return new int[]
            {
                Tags.GOLD
            };
        }

        public override int[] getTagsNegative()
        {
            return new int[]
            {
                Tags.COOPERATION
            };
        }

        /// <summary>
        /// Nothing is taxed when the society has no sovereign to receive the gold.
        /// </summary>
        public override void complete() {
            Person sovreign = this.soc.getSovreign();
            if (sovreign != null) {
                foreach (Location location in this.map.locations) {
                    if (location.soc == this.soc) {
                        // The capital is exempt, and only Set_City settlements are taxed.
                        if (location.settlement is Set_City && location.index != this.soc.capital) {
                            Person person = location.person();
                            // A city with no person pays nothing and gains no agitation.
                            if (person == null) {
                                continue;
                            }
                            // Agitation is 8 × (gold preference + 2). For example, a preference of
                            // 1 adds 24.
                            int agitationFactor = person.getPreferenceLevel(Tags.GOLD) + 2;
                            Property.addToPropertySingleShot("Tax", Property.standardProperties.POLITICAL_AGITATION, 8 * agitationFactor, location);
                            // The quarter is truncated to an integer, so 130 gold yields a tax of
                            // 32 and the noble keeps 98.
                            int tax = (int)((double)person.gold * 0.25);
                            person.gold -= tax;
                            sovreign.gold += tax;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Agitation is summed over the same non-capital cities that complete taxes, but of the soc
        /// argument.
        /// </summary>
        public override double getUtility(Society soc, Person ruler, List<ReasonMsg> reasons) {
            double utility = 0.0;
            utility += ruler.getTagUtility(getTagsPositive(), getTagsNegative(), reasons);
            double term = this.map.param.utility_soc_taxNoblesBase;
            utility += term;
            if (reasons != null) {
                reasons.Add(new ReasonMsg("Base Motivation", term));
            }
            double totalAgitation = 0.0;
            foreach (Location location in this.map.locations) {
                if (location.soc == soc) {
                    if (location.settlement is Set_City && location.index != soc.capital) {
                        totalAgitation += location.getStandardPropertyLevel(Property.standardProperties.POLITICAL_AGITATION);
                    }
                }
            }
            // Total agitation is quartered. For example, 40 across all cities gives -10.
            term = -totalAgitation / 4.0;
            utility += term;
            if (reasons != null) {
                reasons.Add(new ReasonMsg("Level of Agitation", term));
            }
            Location rulerLoc = ruler.getLocation();
            if (rulerLoc != null) {
                // Instability counts only at the ruler's own location, and is skipped when the
                // ruler has none.
                term = -rulerLoc.getStandardPropertyLevel(Property.standardProperties.POLITICAL_INSTABILITY) / 4f;
                utility += term;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("Level of Instability", term));
                }
            }
            // Unless the ruler extremely likes gold, each 15 gold already held lowers the score by
            // 1. For example, 300 gold gives -20.
            if (!ruler.extremeLikes.Contains(Tags.GOLD)) {
                term = (double)(ruler.gold / 15);
                term = -term;
                utility += term;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("Already Have Reserves", term));
                }
            }
            return utility;
        }
    }
}
