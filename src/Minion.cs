using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
// Minions are the units that comprise a denizen army
// They can be treated as combat agents sort of
public abstract class Minion : AgentCombatInterface
{
	public Map map;
	// The minion is dead
	public bool isDead = false;
	// The inner HP of the minion, for storing damage between battles
	public int innerHP;
	// The inner defence of the minion, for storing damage between battles
	public int innerDefence;

	/// <summary>
	/// Sets innerHP from getMaxHP inside the base constructor. Subclass field initializers have
	/// already run, but anything a subclass assigns in its constructor body or later is not
	/// reflected. innerDefence starts at 0.
	/// </summary>
	public Minion(Map map)
	{
		this.map = map;
		innerHP = getMaxHP();
	}

	// Get the human readable name of the minion
	abstract public string getName();

	// Get icon for face of card
	abstract public Sprite getIcon();
	// Get icon for back of card
	abstract public Sprite getIconBack();

	// Cost in command X for a minion to be taken to battle
	// For generally worthless minions it can be 0
	abstract public int getCommandCost();

	// How many turns it takes to build the minion
	virtual public int getRecruitmentTime()
	{
		return 2;
	}

	// Get one point of attack before traits
	abstract public int getAttack();

	/// <summary>
	/// Every write is logged with randID, so damage can be traced to a specific instance.
	/// </summary>
	public int hp
    {
		get { return innerHP; }
		set {
			innerHP = value;
			World.log ("Set minion HP "+value+" : "+randID);
        }
    }
	/// <summary>
	/// Clamped at 0 from below only. It can be set above getMaxDefence.
	/// </summary>
	public int defence
    {
		get { return innerDefence; }
		set {
			innerDefence = value;
			if (innerDefence < 0) {
				innerDefence = 0;
            }
		}
    }

	// Get one point of defence before traits
	abstract public int getMaxDefence();

	// Get one point of max hp before traits
	abstract public int getMaxHP();


	// Get the tags associated with this minion type
	virtual public int[] getTags()
    {
		return new int[0];
    }

	// Kill a minion. The provided string is the source of death
	virtual public void die(string v)
	{
		disband (v);
	}

	// Disband the minion, marking it as dead
	virtual public void disband(string v)
    {
		isDead = true;
	}

	// Get gold cost of the minion
	virtual public int getGoldCost()
	{
		return 0;
	}

	// A minion-specific description
	virtual public string getShortDesc()
    {
		// Shows current HP against max, while getDescWithTraits shows max HP only.
		return "HP " + hp + "/" + getMaxHP () + " Attack " + getAttack () + " Defence " + getMaxDefence ();
    }

	// A minion-specific + trait-specific description
	virtual public string getDescWithTraits()
	{
		string c = "HP " + getMaxHP () + " Att " + getAttack () + " Def " + getMaxDefence () + " Cost " + getCommandCost ();
		foreach (MinionTrait f in traits) {
			c = c + " (Trait: \"" + f.getName ()+"\", "+f.getDesc()+")";
		}
		return c;
	}

	// Traits of the minion
	public List<MinionTrait> traits = new List<MinionTrait>();
	// Public random ID for debugging cloning issues
	public int randID = Eleven.unseededRandom.Next();

	// Tick the minion's traits each turn
	public virtual void turnTick(UA ua)
	{
        // Only the editor throws on a dead minion. Other builds still tick its traits.
        if (isDead && Application.isEditor)
        {
			throw new Exception("Dead minion in inv " + randID);
        }

		foreach (MinionTrait f in traits) {
			f.turnTick (ua, this);
		}
	}

	/// <summary>
	/// Returns a fresh instance built through the constructor, so damage and the old randID are not
	/// carried over.
	/// </summary>
	abstract public Minion getClone();
	

	public void launchAttack(BattleAgents agents, UA me, UA them, int dealt, int defBefore) {
	}


}
}
