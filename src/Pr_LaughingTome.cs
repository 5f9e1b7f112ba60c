/*
 * Spreads Madness from the tome's location: each turn, while the location holds a human
 * settlement, it adds Madness there, and once enough seals are broken it also adds Madness to
 * every neighbouring human settlement. Both challenges, binding the tome and driving word of
 * mouth, are built in the constructor and handed out through getChallenges. The bind challenge is
 * also kept in its own field so that getDesc can show its menace.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Code
{
	public class Pr_LaughingTome : Property
	{
		public Ch_BindTome ch_BindTome;
		public Ch_DriveWordOfMouth challenge;
		public List<Challenge> challenges = new List<Challenge>();
		public List<Action> actions = new List<Action>();

		public Pr_LaughingTome(Location loc)
			: base(loc)
		{
			ch_BindTome = new Ch_BindTome(loc);
			challenges.Add(ch_BindTome);
			challenge = new Ch_DriveWordOfMouth(loc);
			challenges.Add(challenge);

		}

		

		public override string getName()
		{
			return "Laughing King's Tome";
		}

		public override void turnTick()
		{
			if (location.settlement is SettlementHuman)
			{
				// Nothing is added unless the tome's own location is a human settlement, so the
				// spread to neighbours below depends on that as well.
				Property.addToProperty("Laughing King's Tome", Property.standardProperties.MADNESS, map.param.item_laughingKingTomeMadnessToLocation, location);

				if (map.overmind.sealsBroken >= map.param.power_everyoneShallPlayLevel)
				{
					foreach (Location nei in location.getNeighbours())
					{
						if (nei.settlement is SettlementHuman)
						{
							Property.addToProperty("Laughing King's Tome", Property.standardProperties.MADNESS, map.param.item_laughingKingTomeMadnessToNeighbouring, nei);
						}
					}
				}
			}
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
			

			// The int cast cuts the menace to a whole number, so a menace of 12.9 is shown as 12.
			return "The Laughing King's Tome is here, infecting the lands nearby with Madness. Menace of Tome for quest `bind Laughing Tome' is currently "+(int)this.ch_BindTome.getMenace()+".";
		}
	}
}
