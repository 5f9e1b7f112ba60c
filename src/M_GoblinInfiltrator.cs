/*
 * A goblin infiltrator minion. It costs one command point, has attack 2, defence 1 and 2 hit
 * points, and carries the orc tag. Its constructor adds the stealthy trait. getClone returns a new
 * infiltrator on the same map.
 */
using UnityEngine;

namespace Assets.Code
{
public class M_GoblinInfiltrator : Minion
{
    public M_GoblinInfiltrator(Map map) : base(map)
	{
		traits.Add (new Mt_Stealthy ());
	}

	override public string getName()
	{
		return "Goblin Infiltrator";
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

	override public int[] getTags()
	{
		return new int[] { Tags.ORC };
	}

	override public Minion getClone()
	{
		return new M_GoblinInfiltrator(map);
	}
}
}
