/*
 * Holds doubt that exists only beside Ophanim's Faith. Each turn it zeroes itself if its location
 * has no Pr_Opha_Faith, and it caps its charge at 300. Above 100, it seeds new Doubt at charge 1
 * in any neighbour whose Faith is below 295 and that has no Doubt yet. In a human settlement it
 * grows by 2 plus five times the ruler's awareness, or falls by 25 once ophanimTakeOver is set;
 * anywhere else it zeroes and removes itself.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Code
{
	public class Pr_Opha_Doubt : Property
	{
		
		public List<Challenge> challenges = new List<Challenge>();

		public Pr_Opha_Doubt(Location loc)
			: base(loc)
		{
			challenges.Add(new Ch_RootOutDoubters(loc));
			challenges.Add(new Ch_SectarianViolence(loc));
		}



		public override string getName()
		{
			return "Ophanim's Doubt";
		}

		public override void turnTick()
		{
			bool foundFaith = false;
			foreach (Property prop in location.properties) {
				if (prop is Pr_Opha_Faith) {
					foundFaith = true;
				}
			}

			if (!foundFaith) {
				charge = 0;
				return;
			}

			// Values above 300 are pulled back before the spread check below.
			if (this.charge >= 300) this.charge = 300;

			if (this.charge > 100)
			{
				foreach (Location loc in location.getNeighbours()) {
					bool hasFaith = false;
					bool hasDoubt = false;
					foreach (Property prop in loc.properties) {
						// A neighbour whose Faith is at 295 or more gets no new Doubt.
						if (prop is Pr_Opha_Faith && prop.charge < 295) {
							hasFaith = true;
						}
						if (prop is Pr_Opha_Doubt) {
							hasDoubt = true;
						}
					}
					if (!hasDoubt && hasFaith) {
						Pr_Opha_Doubt doubt = new Pr_Opha_Doubt(loc);
						doubt.charge = 1;
						loc.properties.Add(doubt);
					}
				}
			}
			SettlementHuman sh = location.settlement as SettlementHuman;
			if (sh != null)
			{
				if (sh.ophanimTakeOver)
				{
					influences.Add(new ReasonMsg("Perfect Thought", -25));
				}
				else
				{
					influences.Add(new ReasonMsg("Growing Horror", 2));
					if (sh.ruler != null) {
						// A ruler with awareness 0.4 adds 2, which with Growing Horror gives
						// growth of 4 per turn.
						influences.Add(new ReasonMsg("Ruler Awareness", sh.ruler.awareness * 5));
					}
				}
			}
			else
			{
				this.charge = 0;
				this.location.properties.Remove(this);
			}
		}

		public override string getDesc()
		{
			return "Reduces the <b>Ophanim's Faith</b> modifier, and will spread to its neighbours if it reaches 100%. Must be removed by challenges by your agents before it comes an issue";
		}
		public override bool canTriggerCrisis()
		{
			return false;
		}
		public override bool hasHexView()
		{
			return true;
		}
		public override Sprite hexViewSprite()
		{
			return World.staticMap.world.iconStore.ophanimDoubtFaded;
		}
		public override List<Challenge> getChallenges()
		{
			return challenges;
		}


		public override Sprite getSprite(World world)
		{
			return world.iconStore.ophanimDoubt;
		}

		public override standardProperties getPropType()
		{
			return Property.standardProperties.OTHER;
		}
	}
}
