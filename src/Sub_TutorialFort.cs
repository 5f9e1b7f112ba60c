/*
 * Describes a fortress matching Sub_Fort: a defence bonus from the map's set_fortDefenceBonus
 * parameter, the castle sprite, and one of four random name patterns. Its only challenge is the
 * simplified infiltration, offered until infiltrated. nameIndex is drawn once, so repeated calls
 * to generateParentName give the same name.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace Assets.Code{
	public class Sub_TutorialFort:Subsettlement{
		public List<Challenge> challenges;
		public Ch_InfiltrateSimplified ch_infiltrate;
		public int nameIndex;

		public Sub_TutorialFort(Settlement set):base(set){
			challenges=new List<Challenge>();
			ch_infiltrate=new Ch_InfiltrateSimplified(set.location,this);
			// Drawn once with Next(4). Values 0 to 3 each select a naming pattern below.
			nameIndex=Eleven.random.Next(4);
		}

		public override string getName(){
			return "Fortress";
		}

		public override List<Challenge> getChallenges(){
			this.challenges.Clear();
			if (!infiltrated){
				challenges.Add(ch_infiltrate);
			}
			// Empty after infiltration, because the simplified infiltrate challenge is the only
			// entry.
			return challenges;
		}

		public override string getHoverOverText(){
			return "Forts boost the defensive values of locations, increasing the time taken for an army to capture or raze this settlement.";
		}


		public override Sprite getIcon(){
			return settlement.map.world.iconStore.fort;
		}

		public override double getDefenceBonus(){
			// Read from map parameters on each call, so changing the parameter affects existing
			// forts.
			return settlement.map.param.set_fortDefenceBonus;
		}


		//subsettlement settlements


		public override bool definesSprite(){
			return true;
		}

		public override Sprite getLocationSprite(World world){
			return world.textureStore.loc_minor_castle;
		}


		public override bool definesName(){
			return true;
		}
		/// <summary>
		/// With shortName "Elm", indexes 0 to 3 give "Elm Castle", "Fort Elm", "Elm Bastion" and
		/// "Elm Citadel". Anything else gives "Elm Fortress".
		/// </summary>
		public override string generateParentName(){
			if (nameIndex==0){
				return settlement.location.shortName+" Castle";
			}else if (nameIndex==1){
				return "Fort "+settlement.location.shortName;
			}else if (nameIndex==2){
				return settlement.location.shortName+" Bastion";
			}else if (nameIndex==3){
				return settlement.location.shortName+" Citadel";
			}else{
				return settlement.location.shortName+" Fortress";
			}
		}

	}
}
