/*
 * Defines the Skeleton Warrior minion as fixed Minion overrides: 1 command, 2 attack, 2 defence, 3
 * HP, the skeleton icon, no traits and the undead tag.
 */
using UnityEngine;

namespace Assets.Code
{
public class M_SkeletonWarrior : Minion
{
    public M_SkeletonWarrior(Map map) : base(map)
	{
		
	}

	override public string getName()
	{
		return "Skeleton Warrior";
	}

	override public Sprite getIcon()
	{
		return map.world.textureStore.minion_skeleton;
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
		return 3;
	}

	// Undead: ordinary rest does not heal it
	override public int[] getTags()
	{
		return new int[] { Tags.UNDEAD };
	}

	override public Minion getClone()
	{
		// Returns a new Skeleton Warrior on the same map, not a copy of this one's state.
		return new M_SkeletonWarrior(map);
	}
}
}
