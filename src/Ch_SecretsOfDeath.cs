/*
 * A lore challenge that trades the soul of a fallen human, held as a Pr_FallenHuman property, for
 * an Arcane Secret. complete adds a new Pr_ArcaneSecret to the agent's location and removes the
 * soul property there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Assets.Code
{
	public class Ch_SecretsOfDeath : Challenge
    {
		public Pr_FallenHuman soul; 

		public Ch_SecretsOfDeath(Location loc, Pr_FallenHuman soul) : base(loc)
		{
			this.soul = soul;
        }

		public override string getName()
		{
			return "Secrets of Death";
		}

		public override string getDesc()
		{
			// The name is looked up through personIndex, so that index must stay valid for the
			// map's persons list.
			return "Produces an <b>Arcane Secret</b> by exploiting the soul of " + map.persons[soul.personIndex].getFullName();
		}

		public override string getRestriction()
		{
			return "Requires the soul to not be exploited";
		}


		public override string getCastFlavour()
		{
			return "A lot can be learnt, by how the plague affects the human physiology, as long as one lacks any form of morality or restraint. In the darkness, they are doing terrible things, in the pursuit of unholy knowledge.";
		}

		public override double getProfile()
		{
			return 10;
		}

		public override double getMenace()
		{
			return 20;
		}

		public override Challenge.challengeStat getChallengeType()
		{
			return Challenge.challengeStat.LORE;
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
			return 10;
		}

		public override int getCompletionMenace()
		{
			return 25;
		}

		public override int getCompletionProfile()
		{
			return 15;
		}

		public override bool validFor(UA ua)
        {
            return true;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.secretsOfDeath;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA u)
        {
			Pr_ArcaneSecret sec = new Pr_ArcaneSecret(u.location);
			sec.teamLocked = -1;
            u.location.properties.Add(sec);
			// Removing the soul property is how the soul is consumed; valid itself always returns
			// true.
			u.location.properties.Remove(soul);
        }

		public override bool valid()
		{
			return true;
		}

		public override int[] buildPositiveTags()
		{
			return new int[] { };
		}

		public override int[] buildNegativeTags()
		{
			return new int[] { };
		}
	}

}
