using UnityEngine;

namespace Assets.Code
{
// Crows from a witches' coven, which harry the enemy side of a battle their unit commands
public class M_Crow : Minion
{
    public M_Crow(Map map) : base(map)
	{
		traits.Add (new Mt_SummonCrows ());
	}

	override public string getName()
	{
		return "Crows";
	}

	override public Sprite getIcon()
	{
		return map.world.iconStore.murder_of_crows;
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
		return 1;
	}

	override public int getMaxDefence()
	{
		return 1;
	}

	override public int getMaxHP()
	{
		return 1;
	}

	override public Minion getClone()
	{
		return new M_Crow(map);
	}
}
}
