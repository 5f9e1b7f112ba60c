/*
 * Describes a library that can seed an arcane secret property on its location and offers research
 * and infiltration challenges. Each turn, a 2% roll may add one Pr_ArcaneSecret, but only if the
 * location has none yet. getChallenges rebuilds a shared list, and the weaken challenge is offered
 * only to an uninfiltrated library under the God_LaughingKing.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace Assets.Code{
	public class Sub_Library:Subsettlement{
		public Ch_Infiltrate ch_infiltrate;
		public List<Challenge> challenges;
		public Ch_WeakenIastur ch_BindIastur;
		public Ch_UndertakeResearch ch_undertakeResearch;
		public Sub_Library(Settlement set):base(set){
			challenges=new List<Challenge>();
			ch_infiltrate=new Ch_Infiltrate(set.location,this);
			ch_BindIastur=new Ch_WeakenIastur(set.location);
			ch_undertakeResearch=new Ch_UndertakeResearch(set.location);

		}

		public override string getHoverOverText(){
			return "Libraries are centres of human learning, and repositories of vast archives of texts.";
		}


		public override string getName(){
			return "Library";
		}




		public override void turnTick(){
			// The base turn logic runs first, before the secret roll.
			base.turnTick();
			// Rolls 2% per turn, which is about one success every 50 turns on average.
			if (Eleven.random.NextDouble()<0.02){
				// Scans for an existing secret and returns early if one exists. This stops this
				// library from stacking secrets on its location.
				foreach (Property p in settlement.location.properties){
					if (p is Pr_ArcaneSecret){
						return;
					}
				}
				Pr_ArcaneSecret a=new Pr_ArcaneSecret(settlement.location);
				// The new secret starts with charge 50 and keeps a link back to this library.
				a.charge=50;
				a.library=this;
				settlement.location.properties.Add(a);
			}
		}
		public override List<Challenge> getChallenges(){
			this.challenges.Clear();
			if (!infiltrated){
				challenges.Add(ch_infiltrate);
				// Checked at call time, so the option appears or vanishes with whichever god the
				// overmind currently has.
				if (settlement.map.overmind.god is God_LaughingKing){
					challenges.Add(ch_BindIastur);
				}
			}
			// Research is added last and is offered whether or not the library is infiltrated.
			challenges.Add(ch_undertakeResearch);

			return challenges;
		}



		public override Sprite getIcon(){
			return settlement.map.world.iconStore.library;
		}
	}
}
