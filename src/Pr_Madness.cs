/*
 * Tracks Madness at a location and offers a cure challenge built in the constructor. Above 100
 * charge it adds Unrest each turn and builds toward draining the ruler's sanity. At 300 the charge
 * drops back to 150, and in a human settlement it also adds a randomly chosen Pr_MadnessEffect,
 * calls its onStart and raises an event whose text combines the effect's message and description.
 * Prosperity falls by 0.003 per point of charge.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Code
{
	public class Pr_Madness:Property
	{
		public List<Challenge> challenges = new List<Challenge>();
		/// <summary>
		/// Holds a running fraction of a sanity point. The ruler loses a point only when it goes
		/// above 1, and it then resets to 0, dropping any remainder.
		/// </summary>
		public double accumulated = 0f;

		public Pr_Madness(Location loc)
			: base(loc)
		{
			Challenge challenge = new Ch_CureMadness(loc);
			challenges.Add(challenge);
		}



		public override string getName()
		{
			return "Madness";
		}

		public override void turnTick()
		{
			if (this.charge > 100f) {
				double excess = this.charge - 100;
				// With a divisor of 100, a charge of 150 adds 0.5 per turn: 0.5, then 1.0 (not
				// above 1), then 1.5, so the ruler loses one sanity every third turn.
				excess /= map.param.prop_sanityLossFromMadnessPerMalignCatchChargeAbove100;
				accumulated += excess;
				if (accumulated > 1f) {
					accumulated = 0;
					if (location.settlement is SettlementHuman) {
						SettlementHuman hum = location.settlement as SettlementHuman;
						if (hum.ruler != null) {
							hum.ruler.sanity--;
						}
					}
				}
				// The Unrest added is charge/75, for example 2 at charge 150 and 4 at charge 300.
				Property.addToProperty("Madness", Property.standardProperties.UNREST, this.charge / 75, this.location);
			}

			if (this.charge >= 300)
			{
				// The reset happens whether or not the settlement is human, so a non-human
				// location only loses charge.
				this.charge = 150;
					if (location.settlement is SettlementHuman)
					{
					Pr_MadnessEffect effect = new Pr_MadnessEffect(location);
					location.properties.Add(effect);
					string msg = location.getName(true) + "'s madness has reached crisis point, and a large proportion of the population has suffered a major random effect.\n\n";
					msg += effect.getEventMessage();
					msg += "\n\n"+effect.getDescInner();
					effect.onStart();
					string eventTag = "anw.modifierMadnessCrisis";
					EventContext context = EventContext.withLocation(location.map, location);
					context.map.world.prefabStore.popEvent(EventManager.events[eventTag].data, context, msg, false);
				}
			}

		}

		public override bool hasHexView()
		{
			return true;
		}
		public override Sprite hexViewSprite()
		{
			return map.world.iconStore.fadedMadness;
		}

		public override string getDesc()
		{
			
			return "This location is under the effects of madness. The people, including the ruler, slowly decay into lunacy as their minds are ruined by the horrors of the world, brought about by Elder Beings and Dark Gods. Decreases prosperity and can cause the ruler's sanity to begin to drain.";
		}
		public override string getCrisis()
		{

			return "If madness reaches > 100% it will start draining the sanity of the ruler of the location, who made go insane if their sanity hits 0. If it reaches 300% it will cause a random harmful effect to the settlement.";
		}
		public override bool canTriggerCrisis()
		{
			return true;
		}
		public override double getProsperityInfluence()
		{
			return ((this.charge) * -0.003);
		}
		public override List<Challenge> getChallenges()
		{
			return challenges;
		}


		public override Sprite getSprite(World world)
		{
			return world.iconStore.madness;
		}

		public override standardProperties getPropType()
		{
			return Property.standardProperties.MADNESS;
		}
	}
}
