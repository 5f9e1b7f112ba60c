/*
 * Sets the Paladin minion's numbers through Minion overrides: 3 command, 4 attack, 4 defence, 6
 * HP, and a gold price read from the map's params rather than fixed here.
 */
using UnityEngine;

namespace Assets.Code
{
// Holy warrior, offered only by cities whose ruler is aware and free of shadow
public class M_Paladin : Minion
{
    public M_Paladin(Map map) : base(map)
	{
		traits.Add (new Mt_Wise ());
	}

	override public string getName()
	{
		return "Paladin";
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
		return 3;
	}

	override public int getAttack()
	{
		return 4;
	}

	override public int getMaxDefence()
	{
		return 4;
	}

	override public int getMaxHP()
	{
		return 6;
	}

	override public int getGoldCost()
	{
		return map.param.minion_paladinCost;
	}

	/// <summary>
	/// A new Paladin on the same map, holding only the Mt_Wise that its constructor adds.
	/// </summary>
	override public Minion getClone()
	{
		return new M_Paladin(map);
	}
}
}
