/*
 * Describes the Brother of Sleep wonder. It has a fixed pair of challenges for XP sharing and
 * disruption, a flat defence bonus of 50, and its own sprite and icon. It also supplies the
 * parent's fixed name. It overrides turnTick with an empty body and cannot be infiltrated.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace Assets.Code{
	public class Sub_Wonder_DeathIsland:Subsettlement{
		public List<Challenge> challenges;
		public int control;

		public Sub_Wonder_DeathIsland(Settlement set):base(set){
			challenges=new List<Challenge>();
			// The list is built once and returned as-is by getChallenges, with no dependence on
			// infiltration state.
			challenges.Add(new Ch_DeathIsland_XPShare(set.location));
			challenges.Add(new Ch_DeathIsland_Disrupt(set.location));
		}

		public override string getName(){
			return "Brother of Sleep";
		}


		public override List<Challenge> getChallenges(){
			return challenges;
		}


		public override bool definesName(){
			return true;
		}



		/// <summary>
		/// The empty body does not call base.turnTick, so no per-turn base logic runs for this
		/// wonder.
		/// </summary>
		public override void turnTick(){
		}

		//subsettlement settlements


		public override string generateParentName(){
			// A fixed name that ignores the location's short name, unlike the farm, fort and coven
			// names.
			return "Brother of Sleep";
		}
		public override double getDefenceBonus(){
			return 50;
		}

		public override bool definesSprite(){
			return true;
		}

		public override Sprite getLocationSprite(World world){
			return world.textureStore.loc_wonder_deathIsland;
		}


		public override Sprite getIcon(){
			return settlement.map.world.iconStore.deathIsland;
		}



		public override bool canBeInfiltrated(){
			return false;
		}

	}
}
