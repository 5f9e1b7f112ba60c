/*
 * Acts as a marker modifier with no per-turn behaviour, no crisis and an empty challenge list. It
 * only supplies a name, a description and an icon, and this class never assigns its challenge
 * field.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Code
{
	public class Pr_Mammon_SinsEaten:Property
	{
		public Challenge challenge;
		public List<Challenge> challenges = new List<Challenge>();

		public Pr_Mammon_SinsEaten(Location loc)
			: base(loc)
		{
			
		}

		

		public override string getName()
		{
			return "Sins Devoured";
		}

		public override void turnTick()
		{
			
		}

		public override string getDesc()
		{
			return "Mammon has feasted on the sins of this place. The people lost their humanity when they turned to violence out of greed and envy";
		}
		public override bool canTriggerCrisis()
		{
			return false;
		}
		public override List<Challenge> getChallenges()
		{
			return challenges;
		}


		public override Sprite getSprite(World world)
		{
			return world.iconStore.allIsMine;
		}

		public override standardProperties getPropType()
		{
			return Property.standardProperties.OTHER;
		}
	}
}
