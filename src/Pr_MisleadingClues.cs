/*
 * Sets a one-shot trap tied to a victim UA: the next challenge at this location that would give
 * menace has its menace and profile moved onto the victim. The charge is then set to 0, and the
 * trap stops acting.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Code
{
	public class Pr_MisleadingClues:Property
	{
		public Challenge challenge;
		public UA vic;
		public List<Challenge> challenges = new List<Challenge>();

		public Pr_MisleadingClues(Location loc, UA victim)
			: base(loc)
		{
			vic = victim;
		}



		public override string getName()
		{
			return "Misleading Clues";
		}

		public override void turnTick()
		{
			
		}
		public override string getDesc()
		{
			return "The next challenge performed by an agent at this location which would give <b>menace</b> gives this <b>menace</b> and <b>profile</b> to "+this.vic.getName()+" instead.";
		}
		public override bool canTriggerCrisis()
		{
			return false;
		}

		public override bool interceptMenaceAssignment(UA ua, Challenge challenge, Task_PerformChallenge task_PerformChallenge)
		{
			// A spent trap with charge 0 or below intercepts nothing, and the Rt_MisleadingClues
			// challenge itself is never redirected.
			if (charge <= 0) return false;
			if (challenge is Rt_MisleadingClues) return false;
			// A challenge with zero menace after difficulty passes through without using up the
			// trap. Returning true reports that the menace was redirected.
			if(challenge.getCompletionMenaceAfterDifficulty() > 0)
			{
				ua.map.addUnifiedMessage(ua, vic, "Misleading Clues", "The actions taken by "+ua.getName()+" are investigated, and clues found which incriminate "+vic.getName()+", instead of the real perpetrator. The menace and profile of this challenge have been assigned to "+vic.getName()+" instead of "+ua.getName(), UnifiedMessage.messageType.MISLEADING_CLUES, false);
				vic.addMenace(challenge.getCompletionMenaceAfterDifficulty());
				vic.addProfile(challenge.getCompletionProfile());

				charge = 0;
				return true;
			}

			return false;
		}

		public override List<Challenge> getChallenges()
		{
			return challenges;
		}


		public override Sprite getSprite(World world)
		{
			return world.iconStore.clues;
		}

		public override standardProperties getPropType()
		{
			return Property.standardProperties.OTHER;
		}
	}
}
