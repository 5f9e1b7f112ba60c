/*
 * Defines the wolf minion, which costs nothing in command and has 2 attack, 2 defence and 2 HP.
 * Its display name comes from a public nickname field that starts as Wolf.
 */
using UnityEngine;

namespace Assets.Code
{
// It's a wolf
public class M_Wolf : Minion
{
	public string nickname;

	public M_Wolf(Map map) : base(map)
	{
		nickname = "Wolf";
	}

	override public string getName()
	{
		return nickname;
	}

	override public Sprite getIcon()
	{
		return map.world.textureStore.minion_wolf;
	}
	override public Sprite getIconBack()
	{
		return map.world.textureStore.clear;
	}

	override public int getCommandCost()
	{
		return 0;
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
		return map.param.minion_knightCost;
	}

	override public Minion getClone()
	{
		// The clone goes through the constructor, so a changed nickname reverts to Wolf.
		return new M_Wolf(map);
	}
}
}
