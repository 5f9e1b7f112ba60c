/*
 * Describes the Abyssal City point of interest that sits inside a Set_DeepOneAbyssalCity. It reads
 * its population from that parent settlement for both the icon label and the hover text. The
 * constructor builds a fixed challenge list once, and getChallenges returns that same list every
 * time. The subsettlement starts out flagged as infiltrated.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code{
	public class Sub_Deep_City:Subsettlement{
		public List<Challenge> challenges;
		/// <summary>
		/// Kept as the concrete Set_DeepOneAbyssalCity type because population is read from it. The
		/// base class only gets it as the constructor argument.
		/// </summary>
		public Set_DeepOneAbyssalCity parent;
		public Sub_Deep_City(Set_DeepOneAbyssalCity set):base(set){

			challenges=new List<Challenge>();
			// These two challenges are the whole menu. Nothing adds or removes entries after
			// construction.
			challenges.Add(new Ch_LayLowWilderness(set.location));
			challenges.Add(new Ch_FleeBeneathTheWaves(set.location));
			this.parent=set;
			// Set to true from the start, while canBeInfiltrated below answers false.
			infiltrated=true;

		}

		public override string getIconText(){
			// The cast truncates, so a population of 12.9 shows as "Population 12". The hover text
			// prints the untruncated value.
			return "Population "+(int)parent.population;
		}

		public override string getName(){
			return "Abyssal City";
		}

		public override string getHoverOverText(){
			return "Deep beneath the waves, the Deep Ones gather and build their blasphemous structures, and slowly call for the humans on the surface to surrender their souls, mutate their biology and join them. This one has a population of "+parent.population;

		}
		public override bool canBeInfiltrated(){
			return false;
			
		}
		public override List<Challenge> getChallenges(){
			return challenges;
		}

		public override Sprite getIcon(){
			return settlement.map.world.iconStore.deepOneCity;
		}
	}
}
