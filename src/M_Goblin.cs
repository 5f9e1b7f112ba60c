/*
 * A goblin minion. It costs one command point, has attack 2, defence 1 and 2 hit points, and
 * carries the orc tag. It adds no trait of its own. getClone returns a new goblin on the same map.
 */
using UnityEngine;

namespace Assets.Code
{
public class M_Goblin : Minion
{
    public M_Goblin(Map map) : base(map)
	{
		
	}

	override public string getName()
	{
		return "Goblin";
	}

	override public Sprite getIcon()
	{
		return map.world.textureStore.minion_goblin;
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
		return 1;
	}

	override public int getMaxHP()
	{
		return 2;
	}

	// Orcs are not healed by resting in human settlements, only in orc camps
	override public int[] getTags()
	{
		return new int[] { Tags.ORC };
	}

	override public Minion getClone()
	{
		return new M_Goblin(map);
	}
}
}
