/*
 * A minion type whose name, icon key, stats and costs are public fields instead of constants, so
 * one class can stand for many configured minions; recruitment always takes one turn, and getClone
 * copies every field into a new instance at full HP.
 */
using UnityEngine;

namespace Assets.Code
{
public class M_EventCustom : Minion
{
    public string name = "Minion";
    public string imageKey = "defaultBrokenMinion.png";
    public int maxHP = 1;
    public int maxDef = 1;
    public int att = 1;
    public int cost = 1;
    public int specialValue = 0;
    /// <summary>
    /// The base constructor sets innerHP from getMaxHP before any caller can assign maxHP, so a new
    /// instance starts with the initializer value of 1.
    /// </summary>
    public M_EventCustom(Map map) : base(map)
	{
		
	}

	override public string getName()
	{
		return name;
	}

	override public Sprite getIcon()
	{
        return EventManager.loadedModImages[imageKey];
	}
	override public Sprite getIconBack()
	{
		return map.world.textureStore.clear;
	}

	override public int getCommandCost()
	{
		return cost;
	}

	override public int getAttack()
	{
		return att;
	}

    public override int getRecruitmentTime()
    {
        return 1;
    }

    override public int getMaxDefence()
	{
		return maxDef;
	}

	override public int getMaxHP()
	{
		return maxHP;
	}

	override public Minion getClone()
	{
		M_EventCustom clone = new M_EventCustom(map);
		clone.name = name;
		clone.imageKey = imageKey;
		clone.maxHP = maxHP;
		// Assigning through the hp property gives the clone full health, whatever damage the
		// source carries, and logs the change.
		clone.hp = maxHP;
		clone.maxDef = maxDef;
		clone.att = att;
		clone.cost = cost;
		clone.specialValue = specialValue;
		return clone;
	}
}
}
