/*
 * Models a malign catch at a location. Each turn, while the location's Madness level is below 150,
 * it adds 1 Madness and builds a fractional sanity drain on a human settlement's ruler, based on
 * this property's charge above 100. It also raises the settlement's shadow by a set step, up to 1.
 * Its only challenge, starting a deep cult, is given a reference to this property.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace Assets.Code
{
	public class Pr_MalignCatch : Property
	{
		public List<Challenge> challenges = new List<Challenge>();
		public double accumulated = 0;

		public Pr_MalignCatch(Location loc)
			: base(loc)
		{
			challenges.Add(new Ch_StartDeepCult(loc, this));
		}



		public override string getName()
		{
			return "Malign Catch";
		}

		public override void turnTick()
		{
			// Stops adding Madness once the location reaches 150, which caps what this property
			// contributes.
			if (location.getStandardPropertyLevel(Property.standardProperties.MADNESS) < 150) {
				double excess = this.charge - 100;
				excess /= map.param.prop_sanityLossFromMadnessPerMalignCatchChargeAbove100;
				accumulated += excess;
				if (accumulated > 1f)
				{
					accumulated = 0;
					if (location.settlement is SettlementHuman)
					{
						SettlementHuman hum = location.settlement as SettlementHuman;
						if (hum.ruler != null)
						{
							hum.ruler.sanity --;
						}
					}
				}
				Property.addToProperty("Malign Catch", Property.standardProperties.MADNESS, 1, this.location);
			}

			// Shadow is raised only while it is below 1, and it is clipped back to 1 if the step
			// overshoots.
			if (location.settlement != null && location.settlement.shadow < 1f)
			{
				location.settlement.shadow += map.param.ch_malignCatchShadow;
				if (location.settlement.shadow > 1f)
				{
					location.settlement.shadow = 1f;
				}
			}
		}

		public override string getDesc()
		{
			return "The creatures drawn from the sea have been contaminated somehow. Deep beneath the surface, something stirs, and its presence corrupts the fishmen's harvest. <b>Shadow</b> will slowly increase every turn. <b>Madness</b> will also increase up to a maximum of 150%";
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
			return world.iconStore.malignCatch;
		}

		public override standardProperties getPropType()
		{
			return Property.standardProperties.OTHER;
		}
	}
}
