/*
 * Stores military fervour as a strength whose HP effect is described in getDesc. This class only
 * handles its decay: each turn it queues a -2 influence on its own charge, except in the tutorial,
 * where the charge does not decay.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Code
{
	public class Pr_MilitaryFervor : Property
	{
		public List<Challenge> challenges = new List<Challenge>();
		public List<Action> actions = new List<Action>();

		public Pr_MilitaryFervor(Location loc)
			: base(loc)
		{
		}



		public override string getName()
		{
			return "Military Fervour";
		}

		public override void turnTick()
		{
			// Returning early leaves the charge unchanged for the whole tutorial.
			if (map.tutorial) return;
			influences.Add(new ReasonMsg("Slow Decay", -2));

		}

		public override string getDesc()
		{
			return "Increases the maximum HP of any human military using this settlement as its home location by a percent equal to this modifier's strength.";
		}
		public override bool canTriggerCrisis()
		{
			return false;
		}
		public override List<Challenge> getChallenges()
		{
			return challenges;
		}
		public override List<Action> getActions()
		{
			return actions;
		}


		public override Sprite getSprite(World world)
		{
			// The icon is the army unit texture from textureStore rather than an icon from
			// iconStore.
			return world.textureStore.unit_humanArmy;
		}

		public override standardProperties getPropType()
		{
			return Property.standardProperties.OTHER;
		}
	}
}
