/*
 * Describes docks, which add 0.2 to prosperity influence and offer a malign-catch challenge plus
 * infiltration. Both challenge objects are created once in the constructor. getChallenges refills
 * one shared list from them on each call, so the infiltrate option disappears as soon as the base
 * infiltrated flag is set.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace Assets.Code{
	public class Sub_Docks:Subsettlement{
		public Ch_Infiltrate ch_infiltrate;
		public List<Challenge> challenges;
		public Ch_MalignCatch ch_MalignCatch;

		public Sub_Docks(Settlement set):base(set){
			// Left empty here. It is filled only inside getChallenges.
			challenges=new List<Challenge>();
			ch_infiltrate=new Ch_Infiltrate(set.location,this);
			ch_MalignCatch=new Ch_MalignCatch(set.location,this);
		}

		public override string getName(){
			return "Docks";
		}

		public override string getHoverOverText(){
			return "Through docks flows trade and let the fishermen reap the bounties of the ocean. These points of interest increase the prosperity of the settlement.";
		}

		public override double getProsperityInfluence(){
			return 0.2;
		}

		public override List<Challenge> getChallenges(){
			// Cleared and rebuilt on every call. A caller still holding the list from an earlier
			// call will see it change.
			this.challenges.Clear();
			// The catch challenge is always offered, whatever the infiltration state.
			challenges.Add(ch_MalignCatch);
			if (!infiltrated){
				challenges.Add(ch_infiltrate);
			}
			return challenges;
		}



		public override Sprite getIcon(){
			return settlement.map.world.iconStore.docks;
		}
	}
}
