/*
 * An ogre minion. It costs three command points, has attack 5, defence 2 and 8 hit points, and
 * gains the menacing trait when built. getClone returns a new ogre on the same map.
 */
using UnityEngine;

namespace Assets.Code
{
// A wandering ogre, conscripted where it roams
public class M_Ogre : Minion
{
    public M_Ogre(Map map) : base(map)
	{
		traits.Add (new Mt_Menacing ());
	}

	override public string getName()
	{
		return "Ogre";
	}

	override public Sprite getIcon()
	{
		return map.world.iconStore.ogre;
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
		return 5;
	}

	override public int getMaxDefence()
	{
		return 2;
	}

	override public int getMaxHP()
	{
		return 8;
	}

	override public Minion getClone()
	{
		return new M_Ogre(map);
	}
}
}
