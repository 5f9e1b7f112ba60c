/*
 * Describes the Primal Font wonder. It offers two control-wrestling challenges and a drinking
 * challenge, each given this subsettlement. Every turn it pins the temperature and humidity of its
 * hex and adjacent hexes to 0.5. It shows its control value as a percentage and cannot be
 * infiltrated.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace Assets.Code{
	public class Sub_Wonder_PrimalFont:Subsettlement{
		public List<Challenge> challenges;
		public int control;

		public Sub_Wonder_PrimalFont(Settlement set):base(set){
			challenges=new List<Challenge>();
			// All three challenges are built once and receive this subsettlement. getChallenges
			// returns the list unchanged.
			challenges.Add(new Ch_WrestleForControl(set.location,this));
			challenges.Add(new Ch_WrestleForControl_Good(set.location,this));
			challenges.Add(new Ch_DrinkPrimalWaters(set.location,this));
		}

		public override string getName(){
			return "Primal Font";
		}


		public override List<Challenge> getChallenges(){
			return challenges;
		}


		public override bool definesName(){
			return true;
		}



		/// <summary>
		/// Does not call base.turnTick. Its only per-turn work is resetting the climate maps.
		/// </summary>
		public override void turnTick(){
			Hex h=settlement.location.hex;
			int x=h.x;
			int y=h.y;
			// Overwrites rather than nudges, so any change made to these cells elsewhere is reset
			// to 0.5 on this font's next turn.
			settlement.map.tempMap[x][y]=0.5f;
			settlement.map.humidityMap[x][y]=0.5f;
			// getNeighbours yields coordinate pairs, with [0] as x and [1] as y, indexing the same
			// [x][y] maps.
			foreach (int[] neighbours in settlement.map.getNeighbours(x,y)){
				settlement.map.tempMap[neighbours[0]][neighbours[1]]=0.5f;
				settlement.map.humidityMap[neighbours[0]][neighbours[1]]=0.5f;
			}
		}

		//subsettlement settlements


		public override string generateParentName(){
			return "Primal Font";
		}
		public override double getDefenceBonus(){
			return 50;
		}

		public override bool definesSprite(){
			return true;
		}

		public override Sprite getLocationSprite(World world){
			return world.textureStore.loc_wonder_font;
		}

		public override string getIconText(){
			// control is printed as a whole number with a percent sign; for example, 40 gives
			// "Control: 40%".
			return "Control: "+control+"%";
		}

		public override Sprite getIcon(){
			return settlement.map.world.iconStore.font;
		}



		public override bool canBeInfiltrated(){
			return false;
		}

	}
}
