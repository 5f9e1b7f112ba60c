/*
 * A lore challenge that starts a plague in a location whose sewers substructure is infiltrated.
 * complete adds a fixed plague charge taken from map parameters. valid refuses while any plague
 * property already exists there. Menace and utility both rise as the current plague level falls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


namespace Assets.Code
{
    public class Ch_StartPlague : Challenge
    {
        public Sub_Sewers sub;

        public Ch_StartPlague(Location loc, Sub_Sewers sewers) : base(loc)
        {
            sub = sewers;
        }

		public override double getMenace()
		{
            // Locations with shadow above 0.5 give a fixed menace of -50 instead.
            if(location.getShadow() > 0.5)
            {
				return -50;
			}
			// E.g. plague 20 gives (100 - 20) * 0.5 = 40; with no plague the value is 50.
			return (100 - location.getStandardPropertyLevel(Property.standardProperties.PLAGUE)) * 0.5;
		}

		public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.LORE;
        }

        public override string getName()
        {
            return "Start Plague";
        }

		public override string getCastFlavour()
		{
			return "The sickness festered in the sewers, infecting only those cast off by society, and remaining safely buried under the city's streets. Now, carried by the cult, it rises and the citizens watch in horror as their bodies decay, rotting away day by day.";
		}

		public override double getProfile()
        {
            return 50;
        }

		public override int getCompletionMenace()
		{
			return 25;
		}

		public override int getCompletionProfile()
		{
			return 5;
		}

		public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
		{
			if (msgs != null)
			{
				msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
			}

			return Math.Max(1, unit.getStatLore());
		}

		public override double getComplexity()
		{
			return 35;
		}

		public override Sprite getSprite()
        {
            return map.world.iconStore.plague;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override void complete(UA u)
        {
            Property.addToPropertySingleShot("Deliberate Outbreak", Property.standardProperties.PLAGUE, map.param.ch_startPlagueCharge, location);
        }

        public override bool valid()
        {
            foreach (Property p in location.properties)
            {
                // Any existing Pr_Plague blocks a second outbreak before the sewers are checked.
                if (p is Pr_Plague) return false;
            }

            return sub.infiltrated;
        }

        public override string getDesc()
        {
            return "Starts a <b>plague</b> in this location. Plagues reduce prosperity and population of human settlements (including potentially wiping them out). They spread between adjacent locations if they grow enough, and can prove effective distractions as the human forces are busy combatting the disease.";
        }

        public override string getRestriction()
        {
            return "Requires the Sewers to be infiltrated. Cannot start a second plague if one already exists.";
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            // Same formula as the menace but with no shadow check, and no reason messages are
            // added.
            return (100 - location.getStandardPropertyLevel(Property.standardProperties.PLAGUE)) * 0.5;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.CRUEL, Tags.DISEASE };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
