/*
 * Describes vast sewers that offer plague-starting and vermin-recruiting challenges together with
 * infiltration. All three challenge objects are built in the constructor, each tied to this
 * subsettlement. getChallenges refills one shared list per call, dropping only the infiltrate
 * option once infiltrated. Plague and recruit stay listed either way.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code{
	public class Sub_Sewers:Subsettlement{
		public Ch_Infiltrate ch_infiltrate;
		public Ch_StartPlague ch_plague;
		public Ch_RecruitMinion ch_recruitVermin;
		public List<Challenge> challenges;
		public Sub_Sewers(Settlement set):base(set){
			challenges=new List<Challenge>();
			ch_infiltrate=new Ch_Infiltrate(set.location,this);
			ch_plague=new Ch_StartPlague(set.location,this);
			// Passes a fresh M_Vermin for the map, the value -1 and this subsettlement. The
			// Ch_RecruitMinion in Sub_TutorialCity instead gets 0 and no subsettlement.
			ch_recruitVermin=new Ch_RecruitMinion(set.location,new M_Vermin(set.map),-1,this);
		}

		public override string getName(){
			return "Vast Sewers";
		}

		public override string getHoverOverText(){
			return "An entire city beneath the surface, these tunnels were built for drainage of sewage, floodwater and to provide a network of access tunnels for a variety of reasons. Infiltrating these grants you the ability to start plagues by contaminating with city's water with the range of diseases which flow through this grim undercity.";
		}


		public override List<Challenge> getChallenges(){
			this.challenges.Clear();
			if (!infiltrated){
				challenges.Add(ch_infiltrate);
			}
			// Plague and vermin recruitment are added regardless of the infiltrated flag.
			challenges.Add(ch_plague);
			challenges.Add(ch_recruitVermin);
			return challenges;
		}
		public override Sprite getIcon(){
			return settlement.map.world.iconStore.sewers;
		}
	}
}
