/*
 * An intrigue challenge against Ophanim's Doubt in a society that is neither Ophanim-controlled
 * nor the dark empire. A single pass over the location's properties finds the faith property and
 * lowers each doubt property. The amount actually removed is then taken from faith and added to
 * unrest at one third. With a human settlement, it also becomes population loss and death, which
 * can ruin the settlement. E.g. doubt 30, faith 50 and amount 20 end at doubt 10, faith 30, unrest
 * about +6.67, population -4 and death +20.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Assets.Code
{
    public class Ch_SectarianViolence : Challenge
    {
        public Ch_SectarianViolence(Location loc) : base(loc)
        {
        }

		public override double getMenace()
		{
			return 50;
		}

		public override string getName()
		{
			return "Sectarian Violence";
		}

		public override string getDesc()
		{
			return "Reduces the level of <b>Ophanim's Doubt</b> by " + map.param.ch_sectarianViolenceAmount + "% in a location Ophanim DOES NOT control, at the cost of the same amount of <b>Ophanim's Faith</b> and an increase in <b>unrest</b>";
		}


		public override string getCastFlavour()
		{
			return "Those would doubt must be removed from the cities of the faithful. They harden their hearts to the truth, out of fear or weakness. They must not be allowed to poison the faithful. Those who harbour them, too, must be assumed guilty, as do any who do not denounce them hard enough.";
		}

		public override string getRestriction()
		{
			return "Requires a location in a society you do not control, with Ophanim's Faith and Doubt, and for Faith to exceed Doubt";
		}

		public override Challenge.challengeStat getChallengeType()
		{
			return Challenge.challengeStat.INTRIGUE;
		}

		public override double getProfile()
        {
            return 50;
        }

		public override int getCompletionMenace()
		{
			return 15;
		}

		public override int getCompletionProfile()
		{
			return 10;
		}

		public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
		{
			if (msgs != null)
			{
				msgs.Add(new ReasonMsg("Stat: Intrigue", Math.Max(1, unit.getStatIntrigue())));
			}

			return Math.Max(1, unit.getStatIntrigue());
		}

		public override double getComplexity()
		{
			return 50;
		}

		public override Sprite getSprite()
        {
            return map.world.iconStore.ophanimTheocracy;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

		public override int getSimplificationLevel()
		{
			return 0;
		}

		public override void complete(UA u)
        {
            msgString = "";
            Property opf = null;
			double actualPurged = 0;
			Pr_Opha_Faith ophaFaith = null;

			foreach (Property p in u.location.properties)
            {
				// Faith is found in the same pass; if there are several, the last one is kept.
				Pr_Opha_Faith pophaFaith = p as Pr_Opha_Faith;
				if(pophaFaith != null)
				{
					ophaFaith = pophaFaith;
				}

                if (p is Pr_Opha_Doubt)
                {
					// actualPurged is capped at the remaining doubt, while the charge itself drops
					// by the full amount and can go negative before removal.
					actualPurged = Math.Min(p.charge, map.param.ch_sectarianViolenceAmount);

					p.charge -= map.param.ch_sectarianViolenceAmount;
                    if(p.charge <= 0)
                    {
                        opf = p;
                    }
                }
            }

            if (opf != null)
            {
                u.location.properties.Remove(opf);
            }

			// With no faith property the doubt is still reduced, and no faith is taken.
			if(ophaFaith != null)
			{
				ophaFaith.charge -= actualPurged;
			}

			// Unrest is added whether or not a human settlement exists.
			Property.addToPropertySingleShot("Sectarian Violence", Property.standardProperties.UNREST, actualPurged/3, u.location);

			SettlementHuman sus = u.location.settlement as SettlementHuman;
            if(sus != null)
            {
                // One population per 5 purged, truncated; a negative result clamps to 0 and ruins
                // the settlement, while exactly 0 takes the else branch.
                int popChange = (int) (actualPurged / 5);
                sus.population -= popChange;
				Property.addToPropertySingleShot("Sectarian Violence", Property.standardProperties.DEATH, actualPurged, u.location);
                if (sus.population < 0)
                {
                    sus.population = 0;
                    sus.fallIntoRuin("Destroyed in sectarian violence", null);
                    msgString = "The entire population was killed or fled, as the city descended into chaos";
                }
                else
                {
                    msgString = "" + popChange + " thousand of the population were killed in the riots";
                }
            }
        }

        /// <summary>
        /// Requires some doubt and faith exceeding it (both 0 if absent) and a society neither
        /// Ophanim-controlled nor the dark empire.
        /// </summary>
        public override bool valid()
        {
			double doubt = 0;
			double faith = 0;

			foreach (Property p in location.properties)
			{
				if (p is Pr_Opha_Doubt)
				{
					doubt = p.charge;
				}

				if (p is Pr_Opha_Faith)
				{
					faith = p.charge;
				}
			}

			// E.g. doubt 30 with faith 50 passes; doubt 30 with faith 30, or no doubt property at
			// all, fails.
			if(doubt <= 0 || doubt >= faith)
			{
				return false;
			}

			Society soc = location.soc as Society;

			return (soc != null && (!soc.isOphanimControlled && !soc.isDarkEmpire));
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { Tags.CRUEL, Tags.DISCORD };
        }
    }
}
