/*
 * Describes a library whose only challenge is Ch_InfiltrateSimplified. That challenge is listed in
 * a reused list while the library is not infiltrated. There is no turnTick override here, so no
 * arcane secrets are seeded, unlike Sub_Library.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace Assets.Code{
	public class Sub_TutorialLibrary:Subsettlement{
		public Ch_InfiltrateSimplified ch_infiltrate;
		public List<Challenge> challenges;
		public Sub_TutorialLibrary(Settlement set):base(set){
			challenges=new List<Challenge>();
			ch_infiltrate=new Ch_InfiltrateSimplified(set.location,this);


		}

		public override string getHoverOverText(){
			return "Libraries are centres of human learning, and repositories of vast archives of texts.";
		}


		public override string getName(){
			return "Library";
		}




		public override List<Challenge> getChallenges(){
			// Cleared each call. After infiltration it is returned empty.
			this.challenges.Clear();
			if (!infiltrated){
				challenges.Add(ch_infiltrate);
			}
			return challenges;
		}



		public override Sprite getIcon(){
			return settlement.map.world.iconStore.library;
		}
	}
}
