/*
 * Describes the city palace of a settlement, offering simplified infiltration, sellsword
 * recruitment and enshadowing. The three challenge objects are made once and re-listed into a
 * shared list per getChallenges call. The icon switches to the ophanim city art when the
 * settlement is a SettlementHuman flagged ophanimTakeOver.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace Assets.Code{
	public class Sub_TutorialCity:Subsettlement{
		public List<Challenge> challenges;
		public Ch_InfiltrateSimplified ch_infiltrate;
		public Ch_RecruitMinion ch_recruitSellsword;
		public Ch_Enshadow ch_enshadow;

		public Sub_TutorialCity(Settlement set):base(set){


			challenges=new List<Challenge>();
			ch_infiltrate=new Ch_InfiltrateSimplified(set.location,this);
			// Recruits M_Sellsword with 0 and no subsettlement argument, unlike the vermin and
			// crow recruits elsewhere, which pass -1 and this.
			ch_recruitSellsword=new Ch_RecruitMinion(set.location,new M_Sellsword(set.map),0);
			ch_enshadow=new Ch_Enshadow(set.location);
		}

		public override string getName(){
			return "City Palace";
		}

		public override string getHoverOverText(){
			return "Cities are the largest human settlements, and control the smaller settlements around them. If they are the capital, infiltrating them grants access to the nation's ruling body, allowing you to sabotage their international efforts. They can be enshadowed to begin the spread of darkness from this location.";

		}

		public override List<Challenge> getChallenges(){
			this.challenges.Clear();
			if (!infiltrated){
				challenges.Add(ch_infiltrate);
			}
			// Recruiting and enshadowing remain available after infiltration; only the infiltrate
			// entry is dropped.
			challenges.Add(ch_recruitSellsword);
			challenges.Add(ch_enshadow);
			return challenges;
		}



		public override Sprite getIcon(){
			// The as-cast gives null for settlements that are not SettlementHuman. The null check
			// then falls through to the normal city-centre icon.
			SettlementHuman sh = this.settlement as SettlementHuman;
			if (sh!=null&&sh.ophanimTakeOver){
				return settlement.map.world.iconStore.ophanimCity;
			}
			return settlement.map.world.iconStore.cityCentre;
		}
	}

}
