/*
 * Defines the Faceless Servitor minion with fixed stats: command cost 1, attack 2, defence 4 and
 * HP 8, and the base gold cost of 0.
 */
using UnityEngine;

namespace Assets.Code
{
public class M_FacelessMinion : Minion
{
    public M_FacelessMinion(Map map) : base(map)
	{
		
	}

	override public string getName()
	{
		return "Faceless Servitor";
	}

	override public Sprite getIcon()
	{
		return map.world.textureStore.minion_faceless;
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
		return 4;
	}

	override public int getMaxHP()
	{
		return 8;
	}

	override public Minion getClone()
	{
		// A clone is a new instance, so it starts at full HP and does not keep damage.
		return new M_FacelessMinion(map);
	}
}
}
