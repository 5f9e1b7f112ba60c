/*
 * Describes Vinerva's Heart of the Forest, a point of interest with a fixed seed-harvest
 * challenge, a defence bonus of 50 and an evil-forest sprite. It names its parent "<shortName>
 * Forest". Each turn it takes a short random walk over land links and turns some hexes of the end
 * location into forest. Its hover text surveys every society's raze actions against it and reports
 * the society whose action has the highest utility.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace Assets.Code{
	public class Sub_Vinerva_HeartOfForest:Subsettlement{
		public List<Challenge> challenges;

		public Sub_Vinerva_HeartOfForest(Settlement set):base(set){
			challenges=new List<Challenge>();
			challenges.Add(new Ch_HarvestSeed(set.location));
		}

		public override string getName(){
			return "Heart of the Forest";
		}


		public override List<Challenge> getChallenges(){
			return challenges;
		}


		public override bool definesName(){
			return true;
		}

		/// <summary>
		/// Only societies with a sovereign are considered. For each of their raze actions that
		/// targets this subsettlement, the utility and its reason messages are computed.
		/// </summary>
		public override string getHoverOverText(){
			//foreach society
			Society mostLikely=null;
			double utility=0;
			double finalMotivational=0;
			foreach (SocialGroup sg in this.settlement.map.socialGroups){
				Society s=sg as Society;
				if (s!=null){
					if (s.getSovreign()==null){
						continue;
					}//Find all the razer actions against this settlement
					foreach (AN_RazeSubsettlement ad in s.razeActions.Values){
						if (ad.target==this){
							List<ReasonMsg> rms=new List<ReasonMsg>();
							// rms is filled by getUtility with the individual reasons behind util.
							// Only those reasons feed the motivation ratio shown to the player.
							double util=ad.getUtility(s,s.getSovreign(),rms);
							double intrinsic=0;
							double intrinsicNeg=0;
							// Positive reasons add to intrinsic, and negative ones add their
							// magnitude to intrinsicNeg. For example, reasons +30, +10 and -20
							// give intrinsic 40 and intrinsicNeg 20.
							foreach (ReasonMsg rm in rms){
								if (rm.value>0){
									intrinsic+=rm.value;
								}else{
									intrinsicNeg-=rm.value;
								}
							}
							double ratio=0;
							// With no negative reasons the ratio is set to 1, avoiding a division
							// by zero. Otherwise 40/20 gives 2, which shows as "200%".
							if (intrinsicNeg>0){
								ratio=intrinsic/intrinsicNeg;
							}else{
								ratio=1;
							}
							// The first candidate is always taken, even with negative utility,
							// because mostLikely is still null. After that, ties go to the later
							// action because of >=.
							if (util>=utility||mostLikely==null){
								utility=util;
								mostLikely=s;
								finalMotivational=ratio;
							}

						}
					}
				}
			}
			string ss= "This location allows you to use Vinerva's powers in a region around it. Doing so may increase menace, raising the risk of a society deploying its army to destroy this location.";

			if (mostLikely!=null){
				// The percentage is the positive-to-negative reason ratio, not the utility used to
				// pick the society.
				ss+="\n\nSociety most likely to attack this point of interest via national army to raze subsettlement is "+mostLikely.getName()+", with attack motivation at "+((int)(100*finalMotivational)).ToString()+"%";
			}



			return ss;

		}

		public override void turnTick(){
			base.turnTick();
			//randomise size of growth region

			int sizeOfGrowthRegion=0;

			// Grows the region one step at a time, up to power_vinerva_growthMaxDist. Each step
			// stops early when Next(2) returns 0, so larger sizes are progressively rarer and
			// never exceed the maximum.
			for (int i=0; i<settlement.map.param.power_vinerva_growthMaxDist; i++){
				if (Eleven.random.Next(2)==0){
					break;
				}
				sizeOfGrowthRegion++;
			}


			//grow over a wider community area.
			Location start=settlement.location;
			for (int i=0; i<sizeOfGrowthRegion; i++){
				Location loc=null;
				int count=0;
				// Picks a neighbour by reservoir selection. The k-th land neighbour replaces the
				// pick when Next(k) returns 0, so with a uniform generator every land neighbour
				// ends up equally likely. Ocean neighbours are never chosen.
				foreach (Link l in start.links){
					if (!l.other(start).isOcean){
						count++;
						if (Eleven.random.Next(count)==0){
							loc=l.other(start);
						}
					}
				}
				// With no land neighbours the walk stays put. The walk may also step back onto a
				// location it has already visited, including the start.
				if (loc!=null){
					start=loc;
				}
			}

			// Only the final location of the walk is affected. Each of its hexes has a 25% chance
			// per turn to become forest. Hexes are only ever set to forest here, never cleared.
			foreach (Hex h in start.territory){
				if (Eleven.random.NextDouble()<0.25){
					h.isForest=true;
				}
			}
		}

		//subsettlement settlements


		public override string generateParentName(){
			return settlement.location.shortName+" Forest";
		}
		public override double getDefenceBonus(){
			return 50;
		}

		public override bool definesSprite(){
			return true;
		}

		public override Sprite getLocationSprite(World world){
			return world.textureStore.loc_evil_forest;
		}


		public override Sprite getIcon(){
			return settlement.map.world.iconStore.forest;
		}



		public override bool canBeInfiltrated(){
			return false;
		}

	}
}
