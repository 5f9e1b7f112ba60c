/*
 * Describes a farming community that doubles food generation for its settlement and names and
 * draws the parent location. Its parent gets the name "<shortName> Village" and the minor-farm
 * sprite. The only challenge is infiltration, offered while the subsettlement is not yet
 * infiltrated. That challenge is rebuilt into a reused list on each getChallenges call.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace Assets.Code{
	public class Sub_Farms:Subsettlement{
		public List<Challenge> challenges;
		public Ch_Infiltrate ch_infiltrate;

		public Sub_Farms(Settlement set):base(set){
			challenges=new List<Challenge>();
			ch_infiltrate=new Ch_Infiltrate(set.location,this);
		}

		public override string getName(){
			return "Farming Community";
		}

		public override List<Challenge> getChallenges(){
			// The same list instance is returned every time. Clearing it first stops entries from
			// piling up across calls.
			this.challenges.Clear();
			if (!infiltrated){
				challenges.Add(ch_infiltrate);
			}
			return challenges;
		}

		public override string getHoverOverText(){
			return "Extensive farming communities greatly boost the food produced by this location. Raiding these will cripple any city depending on the food to sustain its population.";
		}


		public override Sprite getIcon(){
			return settlement.map.world.iconStore.farms;
		}



		//subsettlement settlements
		public override bool definesName(){
			return true;
		}
		public override string generateParentName(){
			return settlement.location.shortName+" Village";
		}
		public override double getFoodGenMult(){
			// A multiplier, not an addition: 2 doubles food output. An output of 5 becomes 10.
			return 2;
		}

		public override bool definesSprite(){
			return true;
		}

		public override Sprite getLocationSprite(World world){
			return world.textureStore.loc_minor_farm;
		}

	}
}
