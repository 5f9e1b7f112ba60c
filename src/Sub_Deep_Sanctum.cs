/*
 * Describes the Deep One Sanctum, a point of interest with a fixed pair of challenges built in its
 * constructor. It starts marked infiltrated and reports that it cannot be infiltrated. It shows
 * its menace as icon text, and it is not kept when the settlement is ruined.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code{
	public class Sub_Deep_Sanctum:Subsettlement{
		public List<Challenge> challenges;
		public Sub_Deep_Sanctum(Settlement set):base(set){
			challenges=new List<Challenge>();
			challenges.Add(new Ch_LayLowWilderness(set.location));

			// The propagation challenge is handed this subsettlement as well as the location,
			// unlike the lay-low challenge above.
			challenges.Add(new Ch_DeepOnesPropagation(set.location,this));
			infiltrated=true;
		}

		public override string getName(){
			return "Sanctum";
		}

		public override string getHoverOverText(){
			return "This temple is built from the ruins of the old human settlement, and serves as a temple to the darker beings, who dwell beneath the waves. It can call humans to the abyss, to join the abyssal cities.";

		}


		public override string getIconText(){
			// menace comes from the Subsettlement base. It is printed as-is, with no rounding.
			return "Menace: "+menace;
		}

		public override bool canBeInfiltrated(){
			return false;
			
		}

		/// <summary>
		/// Returning false means this subsettlement is not kept when its settlement falls into
		/// ruin.
		/// </summary>
		public override bool survivesRuin(){
			return false;
		}
		
		public override List<Challenge> getChallenges(){
			return challenges;
		}



		public override Sprite getIcon(){
			return settlement.map.world.iconStore.deepOneSanctum;
		}
	}
}
