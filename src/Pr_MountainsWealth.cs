/*
 * Represents Mammon's hoard: it offers the raid challenge built in the constructor and tracks its
 * own menace and profile. Each turn the game is lost if the charge is exactly 0. Menace and
 * profile then decay by a fixed fraction, and while the linked Mammon's allIsMineTriggered flag is
 * set, they also gain a fixed amount.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Code
{
	public class Pr_MountainsWealth : Property
	{
		public Challenge challenge;
		public double tilesOfExpansion;
		public double menace;
		public double profile;
		public Ch_Mammon_RaidMountain ch_raid;
		public God_Mammon mammon;
		public List<Challenge> challenges = new List<Challenge>();

		public Pr_MountainsWealth(Location loc, God_Mammon mammon)
			: base(loc)
		{
			ch_raid = new Ch_Mammon_RaidMountain(loc, this);
			challenges.Add(ch_raid);
			this.mammon = mammon;
		}

		public override string getName()
		{
			return "The Mountain's Wealth";
		}

		public override void turnTick()
		{
			if (charge == 0) {
				map.overmind.defeat("Mammon's Wealth in the Mountain has been looted to the point where The Mountain no longer has any allure in the hearts of men, and Mammon's dominion over them falters to nothing");
			}
			// The decay is multiplicative: with a decay multiplier of 0.1, a menace of 50 becomes
			// 45, then 40.5, approaching zero without reaching it.
			menace *= (1 - map.param.god_mammonWealthMenaceDecayMult);
			profile *= (1 - map.param.god_mammonWealthMenaceDecayMult);
			// These clamps only take effect if the decay multiplier is above 1 or the values were
			// set negative.
			if (menace < 0)
				menace = 0;
			if (profile < 0)
				profile = 0;
			if (this.mammon.allIsMineTriggered) {
				menace += map.param.god_mammonMenaceGainDuringAllIsMine;
				profile += map.param.god_mammonProfileGainDuringAllIsMine;
			}
		}

		public override string getDesc()
		{
			string str = "";

			// Expansion steps appear in the text only when above zero, and they are cut to a whole
			// number.
			if(tilesOfExpansion > 0)
			{
				str = " (Can Expand: "+(int)this.tilesOfExpansion+" steps left)";
			}
			return "This is the Mountain's Vast reserve of gold and other treasures. If it reaches 0% Mammon will be destroyed. It gains menace and profile as Mammon exerts its powers (currently "+((int)this.menace)+" menace "+((int)this.profile)+" profile), and heroes will raid it to loot the treasure or destroy Mammon. It can be restored (max 100%) by luring crowds into the mountain. It also expands Mammon's Influence."+str;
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
			return world.iconStore.mammonsInfluence;
		}

		public override standardProperties getPropType()
		{
			return Property.standardProperties.OTHER;
		}
	}
}
