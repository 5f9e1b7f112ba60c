/*
 * Marks the tome while it sleeps: it has no per-turn effect, and its only challenge is the
 * collect-tome challenge built in the constructor and returned by getChallenges. The actions list
 * starts empty, and nothing in this class adds to it.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Code
{
	public class Pr_LaughingTomeInert : Property
	{
		public Challenge challenge;
		public List<Challenge> challenges = new List<Challenge>();
		public List<Action> actions = new List<Action>();

		public Pr_LaughingTomeInert(Location loc)
			: base(loc)
		{
			challenge = new Ch_CollectTome(loc);
			challenges.Add(challenge);
		}

		public override string getName()
		{
			return "Laughing King's Tome (Asleep)";
		}

		/// <summary>
		/// Left empty so that the sleeping tome adds no Madness or other change on any turn.
		/// </summary>
		public override void turnTick()
		{
			
		}
		public override bool hasHexView()
		{
			return true;
		}
		public override Sprite hexViewSprite()
		{
			return map.world.iconStore.fadedTome;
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
			return world.iconStore.i_laughingTome;
		}


		public override standardProperties getPropType()
		{
			return Property.standardProperties.OTHER;
		}

		public override string getDesc()
		{
			return "The Laughing King's Tome is here, but is asleep. Your agent must pick it up again (or summon it) to send it back into the world.";
		}

	}
}
