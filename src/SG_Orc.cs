/*
 * Models an orc horde as a monster social group that owns orc camps and ancient ruins. Each
 * turnTick releases owned locations that are no longer camps or ruins or whose hex has become too
 * barren, sums orcish industry, claims unowned neighbouring ruins, picks a new capital at random
 * if the old one is lost, and spawns an upstart after a set period. Every tenth turn it also picks
 * an expansion target that passes canSettle. getActions then offers attacks on last turn's
 * neighbours while any of its armies exist, otherwise the muster action, plus the expand action
 * once a target is set.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
namespace Assets.Code
{
    public class SG_Orc:SG_ActionTakingMonster
    {
        /// <summary>
        /// Built once in the constructor and reused by every getActions call.
        /// </summary>
        public MA_Orc_Muster ma_muster;
        public MA_Orc_Expand ma_expand;
        public List<MonsterAction> actions=new List<MonsterAction>();
        /// <summary>
        /// Kept across turns, so an attack on a neighbour that is still adjacent stays the same
        /// object; getActions prunes and extends it.
        /// </summary>
        public List<MA_Orc_Attack> attackActions=new List<MA_Orc_Attack>();
        /// <summary>
        /// Cleared in turnTick once dead, which lets upstartAccumulation count up again.
        /// </summary>
        public UAEN_OrcUpstart upstart = null;
        /// <summary>
        /// Counts turns with no living upstart while a capital exists; reset to 0 when an upstart
        /// is placed.
        /// </summary>
        public int upstartAccumulation = 0;

        /// <summary>
        /// Recomputed from zero on each turnTick as the sum of ORCISH_INDUSTRY over owned
        /// locations.
        /// </summary>
        public double totalIndustry = 0;
        public int turnsSinceUpstart = 0;
        /// <summary>
        /// Index into map.locations, or -1 when there is no capital.
        /// </summary>
        public int capital;
        /// <summary>
        /// Index into map.locations of the next settlement site, or -1 when none is chosen.
        /// </summary>
        public int expandTarget=-1;

        /// <summary>
        /// Only decays while an upstart is alive, and is floored at zero.
        /// </summary>
        public int suppression = 0;
        public bool watched = false;
        public SG_Orc(Map map,Location start):base(map)
        {
            name = start.getName(true) + " Horde";
            // The first two channels fall in [0.25, 1.0) and the third in [0, 0.25); if they sum
            // above 2, all are halved, e.g. 0.9, 0.95, 0.2 becomes 0.45, 0.475, 0.1.
            float col1 = (float)(Eleven.random.NextDouble() * 0.75f + 0.25);
            float col2 = (float)(Eleven.random.NextDouble() * 0.75f + 0.25);
            float col3 = (float)(Eleven.random.NextDouble() * 0.25f);
            if (col1 + col2 + col3 > 2)
            {
                col1 = col1 * 0.5f;
                col2 = col2 * 0.5f;
                col3 = col3 * 0.5f;
            }
            color = new Color(col1, col2, col3);

            // The secondary colour uses the same ranges but is never halved.
            col1 = (float)(Eleven.random.NextDouble() * 0.75f + 0.25);
            col2 = (float)(Eleven.random.NextDouble() * 0.75f + 0.25);
            col3 = (float)(Eleven.random.NextDouble() * 0.25f);
            color2 = new Color(col1, col2, col3);

            ma_muster = new MA_Orc_Muster(this);
            ma_expand = new MA_Orc_Expand(this);
            capital = start.index;
        }
        
        public override bool hasEnthralled()
        {
            return true;
        }
        public override string getName()
        {
            return name;
        }
        public override int[] getTags()
        {
            return new int[]{Tags.ORC };
        }
        public override bool hostileTo(Unit u)
        {
            return false;
        }
        public override void turnTick()
        {
            base.turnTick();
            int ownedCount = 0;
            totalIndustry = 0;

            // A capital counts only while this group owns it and it holds an orc camp; owned ruins
            // do not qualify.
            if (capital != -1)
            {
                if (map.locations[capital].soc != this || !(map.locations[capital].settlement is Set_OrcCamp))
                {
                    capital = -1;
                }
            }
            int numCapDecide = 0;
            int capitalDecide = -1;
            foreach (Location l in map.locations)
            {
                if (l.soc != this)
                {
                    continue;
                }
                // Anything other than a camp or ruins loses its ownership but keeps its
                // settlement.
                if (!(l.settlement is Set_OrcCamp) && !(l.settlement is Set_AncientRuins))
                {
                    l.soc = null;
                    continue;
                }
                // Below this habitability the settlement is removed as well as the ownership.
                if (l.hex.getHabilitability() < 0.05f)
                {
                    l.soc = null;
                    l.settlement = null;
                    continue;
                }
                ownedCount++;
                totalIndustry += l.getStandardPropertyLevel(Property.standardProperties.ORCISH_INDUSTRY);
                // Reservoir sampling: the k-th eligible location replaces the pick with chance
                // 1/k, so each is equally likely; the third, for instance, is kept with chance 1/3
                // and then survives later ones.
                if(capital == -1)
                {
                    numCapDecide++;
                    if (Eleven.random.Next(numCapDecide) == 0)
                    {
                        capitalDecide = l.index;
                    }
                }
                // A ruin claimed here is counted in this same pass only if it comes later in
                // map.locations.
                foreach (Location l2 in l.getNeighbours())
                {
                    if (l2.settlement is Set_AncientRuins && l2.soc == null)
                    {
                        l2.soc = this;
                        map.addMessage("Orcs expand into " + l2.getName(true),0.5f,true, l2.hex);
                    }
                }
            }
            if (capital == -1)
            {
                // This may pick an owned ruin; the capital check at the top drops it again on the
                // next turn.
                capital = capitalDecide;
            }
            if (capital != -1)
            {
                Set_OrcCamp cap = map.locations[capital].settlement as Set_OrcCamp;
                if (cap != null)
                {
                    if (cap.specialism == 0)
                    {
                        cap.specialism = 1;
                    }
                }
            }
            if (upstart!=null&&upstart.isDead)
            {
                upstart = null;
            }
            if (upstart==null&&capital!=-1)
            {
                upstartAccumulation++;
                // Strictly greater, so with a period of 5 the upstart appears on the sixth counted
                // turn.
                if (upstartAccumulation > map.param.socialGroup_orc_upstartPeriod)
                {
                    upstartAccumulation = 0;
                    this.placeUpstart(map.locations[capital]);
                    map.addUnifiedMessage(upstart, null, "Orcish Upstart", "An orc from " + this.getName() + " is making a name for himself, claiming to be the true rightful leader of the horde, and rallying orcish followers to his cause. Any agent who kills him can claim rightful dominion over the horde, by right of succession by conflict.\n\nWhile the orcs have this upstart leader, their suppression (if they have any) decays by " + map.param.socialGroup_orc_suppressionDecayPerTurn.ToString() + " per turn", UnifiedMessage.messageType.ORCISH_UPSTART);
                }
            }
            if (upstart!=null)
            {
                if (suppression > 0)
                {
                    suppression -= map.param.socialGroup_orc_suppressionDecayPerTurn;
                    if (suppression < 0)
                    {
                        suppression = 0;
                    }
                }
            }
            // Runs every tenth turn, or every turn while World.krorc is set.
            if (map.turn % 10 == 0||World.krorc)
            {
                if (expandTarget!=-1)
                {
                    // A stored target is dropped once it can no longer be settled, so a fresh one
                    // is sampled below.
                    if (!canSettle(map.locations[expandTarget]))
                    {
                        expandTarget = -1;
                    }
                }
                if (expandTarget == -1)
                {
                    numCapDecide = 0;
                    Location targetLoc = null;
                    foreach (Location l in map.locations)
                    {
                        if (l.soc != this)
                        {
                            continue;
                        }
                        // Same reservoir sampling over neighbours of owned locations; a site next
                        // to two owned locations is counted twice, doubling its chance. Ruins
                        // claimed here now belong to this group, so canSettle rejects them.
                        foreach (Location l2 in l.getNeighbours())
                        {
                            if (l2.settlement is Set_AncientRuins && l2.soc == null)
                            {
                                l2.soc = this;
                                map.addMessage("Orcs expand into " + l2.getName(true), 0.5f, true, l2.hex);
                            }
                            if(!canSettle(l2))
                            {
                                continue;
                            }
                            numCapDecide++;
                            if (Eleven.random.Next(numCapDecide) == 0)
                            {
                                targetLoc = l2;
                            }
                        }
                    }
                    if (targetLoc != null)
                    {
                        expandTarget = targetLoc.index;
                    }
                }
            }
        }
        /// <summary>
        /// Creates a neutral orc person carrying a horde banner in item slot 0, wraps it in an
        /// upstart unit at l, and adds that unit to both the location's and the map's unit lists.
        /// The upstart field is overwritten without looking at any existing upstart.
        /// </summary>
        public UAEN_OrcUpstart placeUpstart(Location l)
        {
            Person p = new Person(map.soc_neutral, map.soc_neutral.houseOrc);
            p.items[0] = new I_HordeBanner(map,this,l);
            this.upstart = new UAEN_OrcUpstart(l, this, p);
            p.clearAllPreferences();
            l.units.Add(this.upstart);
            map.units.Add(this.upstart);
            return this.upstart;
        }
        public override bool isDark()
        {
            return true;
        }
        /// <summary>
        /// A site must be land, unowned, empty or holding city ruins, and at least 0.05 habitable,
        /// the same threshold turnTick uses to abandon land.
        /// </summary>
        public bool canSettle(Location l2)
        {
            if (l2.isOcean)
            {
                return false;
            }
            if (l2.soc != null)
            {
                return false;
            }
            if (l2.settlement != null && !(l2.settlement is Set_CityRuins))
            {
                return false;
            }
            if (l2.hex.getHabilitability() < 0.05f)
            {
                return false;
            }
            return true;
        }
        public override Hex getCapitalHex()
        {
            if (capital != -1)
            {
                return map.locations[capital].hex;
            }
            // Without a capital, falls back to the first owned location in map order, or null if
            // none is owned.
            foreach(Location l in map.locations)
            {
                if (l.soc == this)
                {
                    return l.hex;
                }
            }
            return null;
        }
        public override List<MonsterAction> getActions()
        {
            // The same list instance is returned each call, so its contents change on the next
            // call.
            actions.Clear();
            bool hasMusteredThisTurn = false;
            // Set whenever any UM_OrcArmy of this group exists on the map, whenever it was raised.
            foreach (Unit u in map.units)
            {
                if (u is UM_OrcArmy)
                {
                    UM_OrcArmy oa2 = (UM_OrcArmy)u;
                    if (oa2.society == this)
                    {
                        hasMusteredThisTurn = true;
                        break;
                    }
                }
            }
            if (hasMusteredThisTurn)
            {
                // n advances only when an entry is kept, so removals do not skip the next element.
                for (int n = 0; n < attackActions.Count;)
                {
                    if (!lastTurnNeighbours.Contains(attackActions[n].target))
                    {
                        attackActions.RemoveAt(n);
                    }
                    else
                    {
                        n++;
                    }
                }
                // Adds at most one attack per neighbour, skipping itself and the dark social
                // group.
                foreach (SocialGroup soc2 in lastTurnNeighbours)
                {
                    if (soc2 == this)
                    {
                        continue;
                    }
                    if (soc2 == this.map.soc_dark)
                    {
                        continue;
                    }
                    bool skip = false;
                    foreach (MA_Orc_Attack att in attackActions)
                    {
                        if (att.target == soc2)
                        {
                            skip = true;
                            break;
                        }
                    }
                    if (skip)
                    {
                        continue;
                    }
                    attackActions.Add(new MA_Orc_Attack(this, soc2));
                }
                actions.AddRange(attackActions);
            }
            else
            {
                actions.Add(ma_muster);
            }
            if (expandTarget!=-1)
            {
                actions.Add(ma_expand);
            }
            return actions;
        }

    }
}
