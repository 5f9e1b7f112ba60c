using UnityEngine;

namespace Assets.Code
{
// Beast from an orc menagerie, which makes the quests of the cities it prowls more dangerous
public class M_Razorrat : Minion
{
    public M_Razorrat(Map map) : base(map)
	{
		traits.Add (new Mt_UrbanProwler ());
	}

	override public string getName()
	{
		return "Razorrat";
	}

	override public Sprite getIcon()
	{
		return map.world.textureStore.clear;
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

	override public Minion getClone()
	{
		return new M_Razorrat(map);
	}
}
}
