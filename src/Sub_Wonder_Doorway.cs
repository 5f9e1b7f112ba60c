/*
 * Describes the Entrance wonder, whose single challenge explores the entrance. It has a fixed name
 * for itself and its parent, the entrance sprite, the font icon and an empty icon label. It
 * overrides turnTick with an empty body, cannot be infiltrated and gives a defence bonus of 50.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace Assets.Code{
	public class Sub_Wonder_Doorway:Subsettlement{
		public List<Challenge> challenges;
		public int control;

		public Sub_Wonder_Doorway(Settlement set):base(set){
			challenges=new List<Challenge>();
			// The only challenge. It is made once, and getChallenges returns this list unchanged.
			challenges.Add(new Ch_ExploreEntrance(set.location));
		}

		public override string getName(){
			return "The Entrance";
		}


		public override List<Challenge> getChallenges(){
			return challenges;
		}


		public override bool definesName(){
			return true;
		}



		/// <summary>
		/// The empty override skips base.turnTick, so nothing happens here per turn.
		/// </summary>
		public override void turnTick(){
		}

		//subsettlement settlements


		public override string generateParentName(){
			return "The Entrance";
		}
		public override double getDefenceBonus(){
			return 50;
		}

		public override bool definesSprite(){
			return true;
		}

		public override Sprite getLocationSprite(World world){
			return world.textureStore.loc_wonder_entrance;
		}

		public override string getIconText(){
			// An empty string leaves no label text under the icon.
			return "";
		}

		public override Sprite getIcon(){
			return settlement.map.world.iconStore.font;
		}



		public override bool canBeInfiltrated(){
			return false;
		}

	}
}
