/*
 * Defines the Knight minion with fixed stats (command cost 2, attack 4, defence 2, HP 5). Its gold
 * cost is read from map.param on each call, so changing that parameter changes the price without
 * touching this class.
 */
using UnityEngine;

namespace Assets.Code
{
public class M_Knight : Minion
{
    public M_Knight(Map map) : base(map)
	{
		
	}

	override public string getName()
	{
		return "Knight";
	}

	override public Sprite getIcon()
	{
		return map.world.textureStore.minion_knight;
	}
	override public Sprite getIconBack()
	{
		return map.world.textureStore.clear;
	}

	override public int getCommandCost()
	{
		return 2;
	}

	override public int getAttack()
	{
		return 4;
	}

	override public int getMaxDefence()
	{
		return 2;
	}

	override public int getMaxHP()
	{
		return 5;
	}

	override public int getGoldCost()
	{
		return map.param.minion_knightCost;
	}

	override public Minion getClone()
	{
		return new M_Knight(map);
	}
}
}
