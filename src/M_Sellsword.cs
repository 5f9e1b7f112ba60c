/*
 * Defines the Sellsword minion: command cost 1 and a value of 2 for attack, defence and HP. Its
 * gold cost comes from map.param.minion_sellswordCost, the same parameter M_Monkey uses.
 */
using UnityEngine;

namespace Assets.Code
{
public class M_Sellsword : Minion
{
    public M_Sellsword(Map map) : base(map)
	{
		
	}

	override public string getName()
	{
		return "Sellsword";
	}

	override public Sprite getIcon()
	{
		return map.world.textureStore.minion_sellsword;
	}
	override public Sprite getIconBack()
	{
		return map.world.textureStore.clear;
	}


	override public int getCommandCost()
	{
		return 1;
	}

	override public int getAttack()
	{
		return 2;
	}

	override public int getMaxDefence()
	{
		return 2;
	}

	override public int getMaxHP()
	{
		return 2;
	}

	override public int getGoldCost()
	{
		return map.param.minion_sellswordCost;
	}

	override public Minion getClone()
	{
		return new M_Sellsword(map);
	}
}
}
