/*
 * Defines the hooks a minion trait can override, plus the concrete traits. The base class gives
 * each hook a neutral default: zero stats, profile and menace, no turn action, lost on retreat and
 * no action at combat end. Minion.turnTick calls each trait's turnTick once per turn with the
 * owning unit and the minion. Periodic traits keep their counters as instance fields.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
// Traits of various minions
public abstract class MinionTrait
{
	abstract public string getName();
	abstract public string getDesc();

	/// <summary>
	/// Each stat hook receives both the unit and the minion, so an override can depend on either;
	/// the default returns zero.
	/// </summary>
	virtual public int getStatMight(UA ua, Minion m)
    {
		return 0;
    }

	virtual public int getStatLore(UA ua, Minion m)
	{
		return 0;
	}

	virtual public int getStatCommand(UA ua, Minion m)
	{
		return 0;
	}

	virtual public int getStatIntrigue(UA ua, Minion m)
	{
		return 0;
	}

	virtual public int getGeomancy(UA ua, Minion m)
	{
		return 0;
	}

	virtual public int getDeath(UA ua, Minion m)
	{
		return 0;
	}

	virtual public int getBlood(UA ua, Minion m)
	{
		return 0;
	}

	virtual public double getProfile(UA ua, Minion m)
	{
		return 0;
	}

	virtual public double getMenace(UA ua, Minion m)
	{
		return 0;
	}
	
	virtual public void turnTick(UA ua, Minion m)
    {
    }

	/// <summary>
	/// Returning true keeps the minion through its unit's retreat; among these traits only
	/// Mt_Flighty does so.
	/// </summary>
	virtual public bool survivesRetreat(BattleAgents battleAgents, UA defeated, UA victor)
	{
		return false;
	}

	/// <summary>
	/// Receives the battle outcome code; Mt_Thief acts only when victoryState is -1.
	/// </summary>
	virtual public void combatEnded(BattleAgents agents, UA victor, UA defeated, int victoryState)
	{

    }
}

// Minion doesn't get lost on retreat
public class Mt_Flighty : MinionTrait
{
	override public string getName()
	{
		return "Flighty";
	}
	override public string getDesc()
	{
		return "Is not lost on retreat";
	}

	override public bool survivesRetreat(BattleAgents battleAgents, UA defeated, UA victor)
    {
		return true;
    }
}

// Minion increases lore of its unit
public class Mt_Loremaster : MinionTrait
{
	override public string getName()
	{
		return "Loremaster";
	}

	override public string getDesc()
	{
		return "Increases lore of the unit by 1";
	}

	override public int getStatLore(UA ua, Minion m)
    {
		return 1;
    }

}

// Minion gives a boost to menace of its owner
public class Mt_Menacing : MinionTrait
{
	override public string getName()
	{
		return "Menacing";
	}

	override public string getDesc()
	{
		return "Increases the menace of the owner by 10";
	}

	override public double getMenace(UA ua, Minion m)
	{
		return 10;
	}
}

// Minion lowers profile of the party but increases intrigue of its owner
public class Mt_Stealthy : MinionTrait
{
	override public string getName()
	{
		return "Stealthy";
	}
	override public string getDesc()
	{
		return "Reduces the unit's profile by 5 and increases the intrigue of the unit by 1";
	}

	override public double getProfile(UA ua, Minion m)
	{
		return -5;
	}

	override public int getStatIntrigue(UA ua, Minion m)
    {
		return 1;
    }
}

// Minion debuffs the enemy side while its unit is commanding a battle
public class Mt_SummonCrows : MinionTrait
{
	override public string getName()
	{
		return "Summon Crows";
	}
	override public string getDesc()
	{
		return "If unit is commanding a battle, apply debuff to enemy side";
	}

	public double accumulated = 0;


	override public void turnTick(UA ua, Minion m)
	{
		base.turnTick(ua,m);

		// Acts only while the unit's current task is commanding a battle; otherwise the tick does
		// nothing.
		if (ua.task is Task_CommandingBattle) {
			Task_CommandingBattle a = (Task_CommandingBattle)ua.task;
			// As a defending commander, it ends any existing attacker-side effect, then installs
			// and begins a new crows effect. This runs every turn, so the effect is rebuilt on
			// each tick.
			if (a.battle.defComs.Contains (ua)) {
				if (a.battle.attEffect != null) {
					a.battle.attEffect.end ();
				}
				a.battle.attEffect = new BE_MurderOfCrows (a.battle);
				a.battle.attEffect.begin ();
			}
			// The same steps for an attacking commander, replacing the defender-side effect; a
			// unit listed on both sides does both.
			if (a.battle.attComs.Contains (ua)) {
				if (a.battle.defEffect != null) {
					a.battle.defEffect.end ();
				}
				a.battle.defEffect = new BE_MurderOfCrows (a.battle);
				a.battle.defEffect.begin ();
			}
		}
    }
}

// Minion gives some XP to its unit every turn
public class Mt_Wise : MinionTrait
{
	override public string getName()
	{
		return "Wise";
	}
	override public string getDesc()
	{
		return "Increases XP of unit by " + World.staticMap.param.minion_wiseGain + " every turn";
	}

	public double accumulated = 0;


	override public void turnTick(UA ua, Minion m)
	{
		base.turnTick(ua, m);

		// Adds fractional XP and pays out only whole points, keeping the remainder. With a gain of
		// 0.4 the totals are 0.4, 0.8 and 1.2, so the third turn grants 1 XP and leaves 0.2.
		accumulated += m.map.param.minion_wiseGain;
		if (accumulated >= 1) {
			int it = (int)accumulated;
			accumulated -= it;
			ua.person.receiveXP (it);

        }
	}
}

// Minion is a bit of a thief
public class Mt_Thief : MinionTrait
{
	override public string getName()
	{
		return "Thief";
	}
	override public string getDesc()
	{
		return "Chance to steal an item, a personal item or gold (max 50) when either party retreats from combat";
	}


	override public void combatEnded(BattleAgents agents, UA victor, UA defeated, int victoryState)
    {
        if (victoryState == -1)
        {
			// Each eligible kind replaces the choice with chance 1/count. which starts at 0, the
			// victor's personal item. Gold makes count 1, and Next(1) is always 0, so gold is
			// picked. Having items then makes count 2 and switches to an item half the time. With
			// neither, the personal item stays.
			int count = 0;

			int which = 0;
			if (victor.person.gold > 0) {
				count++;
				if (Eleven.random.Next(count) == 0)
				{
					which = 1;
				}
			}
			bool any = false;
			foreach (Item i in victor.person.items) {
				if (i != null) {
					any = true;
                }
            }
			if (any) {
				count++;
				if (Eleven.random.Next(count) == 0)
				{
					which = 2;
				}
			}

			ItemToEdgarExchange a = new ItemToEdgarExchange(victor.map);

			if (which == 0) {
				a.items[0] = new I_PersonalItem (victor.map, victor.person);
			} else if (which == 1) {
				// Gold is capped at 50: a victor with 120 loses 50, one with 30 loses all 30.
				a.gold = Math.Min(50, victor.person.gold);
				victor.person.addGold (-a.gold);
            } else if (which == 2) {
				// Picks one non-null slot uniformly with the same counting method. Because any was
				// true, the chosen slot holds an item, which is then removed from the victor.
				which = 0;
				count = 0;
				for (int i = 0; i < victor.person.items.Length;i++) {
					
					if (victor.person.items[i] != null) {
						
						count++;
						if (Eleven.random.Next(count) == 0)
						{
							
							which = i;
						}
                    }
                }
				a.items[0] = victor.person.items[which];
				victor.person.items[which] = null;
            }

			// The stolen thing is offered to the defeated unit's person through the item trade
			// popup.
			victor.map.world.prefabStore.popItemTrade(defeated.person, a, "Swap Items", -1, -1);
        }
    }
}

// Periodically adds danger to quests in urban areas
public class Mt_UrbanProwler : MinionTrait
{
	override public string getName()
	{
		return "Urban Prowler";
	}
	override public string getDesc()
	{
		return "Every " + (World.staticMap.param.minion_hazardousPeriod)+" turns in a city, increase danger of quests in the location (max "+(World.staticMap.param.minion_hazardousDangerIncrease)+")";
	}

	public int charge = 0;

	override public void turnTick(UA ua, Minion m)
	{
		base.turnTick(ua, m);

        // charge advances only on turns spent in a city and is not reset on leaving, so turns from
        // separate visits add up.
        if (ua.location.settlement is Set_City)
        {
			charge++;
			if (charge >= m.map.param.minion_hazardousPeriod) {
				charge = 0;
				bool any = false;
				foreach (Challenge c in ua.location.GetChallenges()) {
					// Only challenges with isGoodTernary equal to 1 gain danger, one point each
					// per period, up to minion_hazardousDangerIncrease. The message appears only
					// if at least one challenge was raised.
					if (c.isGoodTernary () == 1) {
						if (c.addedDanger < m.map.param.minion_hazardousDangerIncrease) {
							c.addedDanger++;
							any = true;
                        }
                    }
                }
				if (any) {
					m.map.addMessage (m.getName () + " added danger", 0.25, true, ua.location.hex);
                }
			}
        }
        
    }
}

// Minion adds Webs to the current location
public class Mt_Webspinner : MinionTrait
{
	override public string getName()
	{
		return "Webspinner";
	}
	override public string getDesc()
	{
		return "Every " + (World.staticMap.param.minion_webspinnerPeriod) + " turns places a web modifier which will disrupt heroes for "+World.staticMap.param.minion_webspinnerDisruption+" turns";
	}

	public int charge = 0;

	override public void turnTick(UA ua, Minion m)
	{
		base.turnTick(ua, m);

		// charge counts every turn wherever the unit is. At each period a new Pr_Web is added to
		// the current location, even if that location already has one.
		charge++;
		if (charge >= ua.map.param.minion_webspinnerPeriod)
		{
			charge = 0;
			ua.map.addMessage(m.getName() + " places a web", 0.25, true, ua.location.hex);

			ua.location.properties.Add (new Pr_Web (ua.location));
        }
    }
}
}
