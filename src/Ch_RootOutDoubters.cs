/*
 * A command challenge for a society that Ophanim controls or that is the dark empire. It lowers
 * Ophanim's Doubt at the agent's location at the price of population. complete lowers each doubt
 * property by a parameter amount and removes it once it reaches zero or below. The amount actually
 * removed becomes population loss, a death modifier and the text left in msgString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Assets.Code
{
    public class Ch_RootOutDoubters : Challenge
    {
        public Ch_RootOutDoubters(Location loc) : base(loc)
        {
        }

		public override double getMenace()
		{
			return 50;
		}

		public override string getName()
		{
			return "Root out Doubters";
		}

		public override string getDesc()
		{
			return "Reduces the level of <b>Ophanim's Doubt</b> by " + map.param.ch_rootOutDoubtersAmount + "% in a location in a society Ophanim controls, but causes population losses";
		}


		public override string getCastFlavour()
		{
			return "Those would doubt must be removed from the cities of the faithful. They harden their hearts to the truth, out of fear or weakness. They must not be allowed to poison the faithful. Those who harbour them, too, must be assumed guilty, as do any who do not denounce them hard enough.";
		}

		public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.COMMAND;
        }

        public override double getProfile()
        {
            return 50;
        }

		public override int getCompletionMenace()
		{
			return 5;
		}

		public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
		{
			if (msgs != null)
			{
				msgs.Add(new ReasonMsg("Stat: Command", Math.Max(1, unit.getStatCommand())));
			}

			return Math.Max(1, unit.getStatCommand());
		}

		public override double getComplexity()
		{
			return 25;
        }
    

        public override Sprite getSprite()
        {
            return map.world.iconStore.ophanimRootOutDissent;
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
            // Reset first, so a location without a human settlement ends with an empty message.
            msgString = "";
			Property opf = null;
			double actualPurged = 0;

			foreach (Property p in u.location.properties)
            {
                if (p is Pr_Opha_Doubt)
                {
					// actualPurged is capped at the remaining charge while the charge drops by the
					// full amount; e.g. charge 12 and amount 20 give purged 12 and charge -8,
					// which marks the property for removal.
					actualPurged = Math.Min(p.charge, map.param.ch_rootOutDoubtersAmount);

					p.charge -= map.param.ch_rootOutDoubtersAmount;
                    if(p.charge <= 0)
                    {
                        opf = p;
                    }
                }
            }

            // Removed after the loop, because changing the list inside the foreach would break the
            // enumeration.
            if (opf != null)
            {
                u.location.properties.Remove(opf);
            }

            SettlementHuman sus = u.location.settlement as SettlementHuman;
            if(sus != null)
            {
                // Population falls by one per 5 purged, truncated: purging 20 removes 4, and
                // purging 4 removes none but still adds 4 death.
                int popChange = (int) (actualPurged / 5);
                sus.population -= popChange;
				Property.addToPropertySingleShot("Doubt rooted out", Property.standardProperties.DEATH, actualPurged, u.location);
				// Only a negative result ruins the settlement; landing exactly on 0 takes the else
				// branch.
				if (sus.population < 0)
                {
                    sus.population = 0;
                    sus.fallIntoRuin("All were purged as doubters to Ophanim's Faith", null);
                    msgString = "The entire population had to be killed, to ensure no doubt remained";
                }
                else
                {
                    msgString = "" + popChange + " thousand of the population had to be excised from the faithful, to ensure the truth is protected";
                }

            }
        }

        public override bool valid()
        {
            Society soc = location.soc as Society;
            return (soc != null && (soc.isOphanimControlled || soc.isDarkEmpire));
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
