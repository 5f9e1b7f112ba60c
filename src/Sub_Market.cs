/*
 * Describes a market that adds 0.2 prosperity influence. It offers a force-restock challenge,
 * three buy-item challenges and infiltration. All of these challenge objects are created once in
 * the constructor. getChallenges reassembles them into one reused list on each call, with
 * infiltration offered only while the market is not infiltrated.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code{
	public class Sub_Market:Subsettlement{
		public Ch_Infiltrate ch_infiltrate;
		public Ch_ForceRestock ch_forceRestock;
		public List<Challenge> challenges;
		public List<Ch_BuyItem> buyChallenges;
		public Sub_Market(Settlement set):base(set){
			challenges=new List<Challenge>();
			// Kept apart from challenges so the same three buy challenges can be re-added on every
			// rebuild.
			buyChallenges=new List<Ch_BuyItem>();
			ch_infiltrate=new Ch_Infiltrate(set.location,this);
			ch_forceRestock=new Ch_ForceRestock(set.location,this);
			// Creates exactly three buy slots. This count is fixed for the life of the market.
			for (int i=0; i<3; i++){
				buyChallenges.Add(new Ch_BuyItem(set.location));
			}

		}

		public override string getHoverOverText(){
			return "Markets boost prosperity and offer a range of wares. Of interest to heroes and agents are the rotating selection of items for sale. Infiltration would allow these items to be changed, if none appeal to your agents. Higher prosperity in the settlement boosts the chance of higher-quality items being sold.";

		}
		public override string getName(){
			return "Market";
		}

		public override double getProsperityInfluence(){
			return 0.2;
		}

		public override List<Challenge> getChallenges(){
			this.challenges.Clear();
			// The order shown is restock, then the three buy slots, then infiltration if
			// available.
			challenges.Add(ch_forceRestock);
			challenges.AddRange(buyChallenges);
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
