/*
 * Defines a named minion with fixed stats (command cost 1, attack 3, defence 3, HP 1) that uses
 * the sellsword's gold cost parameter.
 */
using UnityEngine;

namespace Assets.Code
{
public class M_Monkey : Minion
{
    public M_Monkey(Map map) : base(map)
	{
		// Every instance, including clones, gets Flighty and Thief, so it survives retreats and
		// can steal when a battle ends in retreat.
		traits.Add (new Mt_Flighty ());
		traits.Add (new Mt_Thief ());
	}

	override public string getName()
	{
		return " Mister Edgar";
	}

	override public Sprite getIcon()
	{
		return map.world.textureStore.minion_monkey;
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
		return 3;
	}

	override public int getMaxDefence()
	{
		return 3;
	}

	override public int getMaxHP()
	{
		return 1;
	}

	override public int getGoldCost()
	{
		return map.param.minion_sellswordCost;
	}

	override public Minion getClone()
	{
		return new M_Monkey(map);
	}
}
}
