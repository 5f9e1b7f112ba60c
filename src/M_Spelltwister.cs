/*
 * Defines the Spelltwister minion as fixed Minion overrides: 2 command, 3 attack, 1 defence, 2 HP,
 * the magic-orc icon, the Mt_Loremaster trait and the orc tag.
 */
using UnityEngine;

namespace Assets.Code
{
// Orc mage, recruited from a mage camp
public class M_Spelltwister : Minion
{
    public M_Spelltwister(Map map) : base(map)
	{
		traits.Add (new Mt_Loremaster ());
	}

	override public string getName()
	{
		return "Spelltwister";
	}

	override public Sprite getIcon()
	{
		return map.world.textureStore.unit_magicOrc;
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
		// A new Spelltwister on the same map, holding only the Mt_Loremaster that its constructor
		// adds.
		return new M_Spelltwister(map);
	}
}
}
