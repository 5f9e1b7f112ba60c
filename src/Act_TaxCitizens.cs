/*
 * Defines a four-turn action that gives the ruler gold scaled by prosperity and population and
 * adds unrest to the location. Utility weighs a base motive against current unrest, and against
 * how the ruler's gold compares with what the settlement produces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    public class Act_TaxCitizens : Action
    {
        public Act_TaxCitizens(Location loc) : base(loc) {
            map = loc.map;
            locationIndex = loc.index;
        }

        public override string getName()
        {
            return "Tax Citizens";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.tax;
        }

        public override Sprite getIconBack()
        {
            return map.world.iconStore.standardBack;
        }

        public override int getTurnsRequired() {
            return 4;
        }

        public override string getShortDesc()
        {
            return "Gains <b>gold</b> for the ruler but causes <b>unrest</b>";
        }

        public override double getUtility(SettlementHuman hum, Person ruler, List<ReasonMsg> reasons)
        {
            double utility = base.getUtility(hum, ruler, reasons);
            double val = map.param.utility_soc_taxCitizensBase;
            utility += val;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Base Motivation", val));
            }
            // Every 3 points of unrest cost 1 utility.
            val = -location.getStandardPropertyLevel(Property.standardProperties.UNREST) / 3.0;
            utility += val;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Level of Unrest", val));
            }
            // The reserve gap is prosperity × population minus the ruler's gold, then scaled. A
            // positive gap adds to utility. Otherwise a ruler who does not extremely like GOLD
            // loses gold / 15, for example −20 at 300 gold.
            val = hum.prosperity * hum.population - ruler.gold;
            val *= map.param.utility_taxCitizensReserveMult;
            if (val > 0)
            {
                utility += val;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Reserves are low", val));
                }
            }
            else
            {
                if (!ruler.extremeLikes.Contains(Tags.GOLD))
                {
                    val = ruler.gold / 15;
                    val = -val;
                    utility += val;
                    if (reasons != null)
                    {
                        reasons.Add(new ReasonMsg("Already Have Reserves", val));
                    }
                }
            }

            return utility;
        }

        public override int[] getPositiveTags()
        {
            return new int[1] { Tags.GOLD };
        }

        public override void complete()
        {
            SettlementHuman hum;
            if (location.person() != null)
            {
                hum = location.settlement as SettlementHuman;
                if (hum != null)
                {
                    // Prosperity 2, a rate of 10 and population 150 give (int)(2 × 10 × 1.5) = 30
                    // gold.
                    location.person().gold += (int)(hum.prosperity * map.param.act_tax_citizens_goldPerProsperity * (hum.population / 100.0));
                }
            }

            // Unrest is added even when there is no ruler or human settlement to collect the gold.
            Property.addToPropertySingleShot("Taxes", Property.standardProperties.UNREST, map.param.act_tax_citizens_resentment, location);
        }
    }
}
