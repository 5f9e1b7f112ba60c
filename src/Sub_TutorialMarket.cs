/*
 * Describes a market that shares Sub_Market's name, icon and hover text, but its only challenge is
 * Ch_InfiltrateSimplified. It has no buy, restock or prosperity overrides. The challenge list is
 * rebuilt into one reused list each call and is empty once the base infiltrated flag is set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code{
	public class Sub_TutorialMarket:Subsettlement{
		public Ch_InfiltrateSimplified ch_infiltrate;
		public List<Challenge> challenges;
		public Sub_TutorialMarket(Settlement set):base(set){
			challenges=new List<Challenge>();
			ch_infiltrate=new Ch_InfiltrateSimplified(set.location,this);

		}

		public override string getHoverOverText(){
			return "Markets boost prosperity and offer a range of wares. Of interest to heroes and agents are the rotating selection of items for sale. Infiltration would allow these items to be changed, if none appeal to your agents. Higher prosperity in the settlement boosts the chance of higher-quality items being sold.";

		}
		public override string getName(){
			return "Market";
		}


		public override List<Challenge> getChallenges(){
			this.challenges.Clear();
			// Infiltration is the only possible entry, so an infiltrated market offers nothing.
			if (!infiltrated){
				challenges.Add(ch_infiltrate);
			}
			return challenges;
		}
		public override Sprite getIcon(){
			return settlement.map.world.iconStore.market;
		}
	}
}
