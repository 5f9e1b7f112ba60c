/*
 * An orc warrior minion. It costs two command points, has attack 3, defence 2 and 4 hit points,
 * and carries the orc tag. getClone returns a new warrior on the same map.
 */
using UnityEngine;

namespace Assets.Code
{
public class M_OrcWarrior : Minion
{
    public M_OrcWarrior(Map map) : base(map)
	{
		
	}

	override public string getName()
	{
		return "Orc Warrior";
	}

	override public Sprite getIcon()
	{
		return map.world.textureStore.unit_orc;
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
		return 3;
	}

	override public int getMaxDefence()
	{
		return 2;
	}

	override public int getMaxHP()
	{
		return 4;
	}

	/// <summary>
	/// The gold price is read from the map's parameters rather than fixed here.
	/// </summary>
	override public int getGoldCost()
	{
		return map.param.minion_orcWarriorCost;
	}

	override public int[] getTags()
	{
		return new int[] { Tags.ORC };
	}

	override public Minion getClone()
	{
		return new M_OrcWarrior(map);
	}
}
}
