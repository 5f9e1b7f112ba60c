/*
 * Describes a witch coven that offers infiltration, enshadowing, dark worship, laying low in the
 * wilderness and crow recruitment. All five challenges are built once in the constructor into a
 * fixed list, which getChallenges returns unchanged. Unlike the other subsettlements here, it does
 * not filter infiltration by the infiltrated flag. It names its parent "<shortName> Coven", uses
 * the coven sprite and gives a defence bonus of 50.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code{
	public class Sub_WitchCoven:Subsettlement{
		public List<Challenge> challenges;
		public Ch_Infiltrate ch_Infiltrate;
		public Ch_Enshadow ch_spreadShadow;
		public Ch_DarkWorship ch_DarkWorship;
		public Sub_WitchCoven(Settlement set):base(set){
			challenges=new List<Challenge>();
			ch_Infiltrate=new Ch_Infiltrate(set.location,this);
			// Added permanently. Because getChallenges returns this list as-is, the entry stays
			// after infiltration.
			challenges.Add(ch_Infiltrate);
			ch_spreadShadow=new Ch_Enshadow(set.location);
			challenges.Add(ch_spreadShadow);
			ch_DarkWorship=new Ch_DarkWorship(set.location,this);
			challenges.Add(ch_DarkWorship);
			challenges.Add(new Ch_LayLowWilderness(set.location));
			
			// This recruit challenge is not kept in a field, so it can only be reached through the
			// challenges list.
			challenges.Add(new Ch_RecruitMinion(set.location, new M_Crow(set.map),-1,this));
		}

		public override string getName(){
			return "Coven of Witches";
		}

		public override string getHoverOverText(){
			return "If infiltrated, the witches could prove useful allies. They deal in shadow, and can be used to start spread it across nearby human nations. Doing so will alert the human forces, who may elect to destroy the witches' coven by deploying their army, if the coven's <b>menace</b> rises high enough.";
		}


		public override List<Challenge> getChallenges(){
			return challenges;
		}


		public override bool definesName(){
			return true;
		}
		public override string generateParentName(){
			return settlement.location.shortName+" Coven";
		}

		/// <summary>
		/// A flat 50, independent of any map parameter, unlike the fort's set_fortDefenceBonus.
		/// </summary>
		public override double getDefenceBonus(){
			return 50;
		}

		public override bool definesSprite(){
			return true;
		}

		public override Sprite getLocationSprite(World world){
			return world.textureStore.loc_evil_coven;
		}
		public override Sprite getIcon(){
			return settlement.map.world.iconStore.coven;
		}

		public override bool canBeInfiltrated(){
			// Returns true, whereas the other non-human points of interest in these files return
			// false.
			return true;
		}


	}
}
