/*
 * Defines the Webspinner minion: command cost 2, attack 2, defence 2, HP 3, a fixed gold cost of
 * 75 and an empty tag list.
 */
using UnityEngine;

namespace Assets.Code
{
public class M_Webspinner : Minion
{
    public M_Webspinner(Map map) : base(map)
	{
		// The web timer is a field of this trait instance, and getClone runs this constructor, so
		// a clone's timer starts again at zero.
		traits.Add (new Mt_Webspinner ());
	}

	override public string getName()
	{
		return "Webspinner";
	}

	override public Sprite getIcon()
	{
		return map.world.textureStore.minion_webspinner;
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
		return 2;
	}

	override public int getMaxDefence()
	{
		return 2;
	}


	override public int getGoldCost()
	{
		return 75;
	}

	override public int getMaxHP()
	{
		return 3;
	}

	override public int[] getTags()
	{
		return new int[0];
	}

	override public Minion getClone()
	{
		return new M_Webspinner(map);
	}
}
}
