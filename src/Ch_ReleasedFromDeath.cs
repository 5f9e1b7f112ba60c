/*
 * A lore challenge that turns the death level stored in a Pr_Death property into an untamed dead
 * army. complete caps the amount raised at a map parameter. It spawns an army with that many HP in
 * the agent's location and subtracts the same amount from the property's charge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Assets.Code
{
	public class Ch_ReleasedFromDeath : Challenge
    {
		public Pr_Death prDeath;

		public Ch_ReleasedFromDeath(Location loc, Pr_Death death) : base(loc)
		{
            prDeath = death;
        }

		public override string getName()
		{
			return "Release From Death";
		}

		public override string getDesc()
		{
			return "Raises the dead from this location into an Untamed Dead army, with HP equivalent to the level of <b>death</b> here (max " + ((int)map.param.ch_releaseFromDeathMax) + "%). "
				+ "This army will be outside of your control, and will simply attack the nearest human settlement until destroyed. They lose max HP every turn.";
		}

		public override string getRestriction()
		{
			return "Requires the modifier <b>death</b> to be > 0%";
		}

		public override string getCastFlavour()
		{
			return "The dead crawl from the cold earth, driven by maddening hunger and rage, less than animals, just twitching flesh shambling towards their next victims. They cannot be controlled or guided, they seek only further death.";
		}

		public override double getProfile()
		{
			return 50;
		}

		public override double getMenace()
		{
			// Menace equals the death level at this location.
			return location.getStandardPropertyLevel(Property.standardProperties.DEATH);
		}

		public override Sprite getSprite()
		{
			return map.world.iconStore.untamedDead;
		}

		public override Challenge.challengeStat getChallengeType()
		{
			return Challenge.challengeStat.LORE;
		}

		public override bool validFor(UA ua)
		{
			return true;
		}

		public override bool valid()
		{
			return true;
		}

		public override int isGoodTernary()
		{
			return -1;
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
				msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
			}

			return Math.Max(1, unit.getStatLore());
		}

		public override double getComplexity()
		{
			return 65;
        }

		public override void complete(UA u)
		{
			// Without a settlement nothing is raised and the charge is left unchanged.
			if(location.settlement == null)
            {
				return;
            }

			// E.g. charge 80 with a maximum of 50 spawns 50 HP and leaves 30; charge 30 spawns 30
			// and leaves 0. The army's HP is the amount truncated to int.
			double amt = Math.Min(prDeath.charge, map.param.ch_releaseFromDeathMax);
			UM_UntamedDead dead = new UM_UntamedDead(u.location, u.map.soc_dark, (int) amt);
			// The army is registered in both the location's and the map's unit lists.
			u.location.units.Add(dead);
			u.map.units.Add(dead);
			
			prDeath.charge -= amt;
        }

		public override int[] buildPositiveTags()
		{
			return new int[] { Tags.UNDEAD };
		}

		public override int[] buildNegativeTags()
		{
			return new int[] { };
		}
	}
}
