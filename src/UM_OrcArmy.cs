/*
 * Defines an orc army unit tied to an orc camp. Its strength comes from orcish industry around its
 * home, and its razing turns into gold for its clan. Each turn, turnTickInner recomputes maxHp
 * through updateMaxHP. While the army razes a human settlement, turnTickInner adds gold to the
 * plunder property at the orc society's capital camp, creating that property on first use.
 * turnTickAI picks one task in priority order: retreat to heal, raze enemy ground underfoot,
 * attack the closest hostile army, march on the closest war target, or return home. The parent
 * camp's specialism decides the name, the portrait and whether battles gain a magic effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Code
{
    public class UM_OrcArmy : UM
    {
        /// <summary>
        /// Camp that raised this army. inBattle, getName and getPortraitForeground read its
        /// specialism without a null check, so it must be set before any of them run.
        /// </summary>
        public Set_OrcCamp parent;

        public UM_OrcArmy(Location loc, SocialGroup sg, Set_OrcCamp camp) : base(loc, sg)
        {
            this.parent = camp;
        }

        public override void turnTickInner(Map map)
        {
            // The base tick runs first, then maxHp is recomputed every turn so that changes in
            // nearby orcish industry take effect at once.
            base.turnTickInner(map);
            this.updateMaxHP();

            //Orcs get plunder from razing
            if (this.task is Task_RazeLocation && this.location.settlement is SettlementHuman)
            {
                SettlementHuman sett = this.location.settlement as SettlementHuman;
               
                // Plunder is credited only when this society is an SG_Orc, its capital is set (-1
                // means none), and that capital is still held by this society with an orc camp on
                // it.
                if(this.society is SG_Orc)
                { 
                    SG_Orc orcs = this.society as SG_Orc;
                    if(orcs.capital!=-1)
                    { 
                        if(map.locations[orcs.capital].soc==orcs && map.locations[orcs.capital].settlement is Set_OrcCamp)
                        {
                            // Reuses the first Pr_OrcPlunder property found on the capital; a new
                            // one is added only when none exists there.
                            Pr_OrcPlunder plunder = null;
                            foreach(Property p in map.locations[orcs.capital].properties)
                            { 
                                if(p is Pr_OrcPlunder)
                                { 
                                    plunder = p as Pr_OrcPlunder;
                                    break;
                                }
                            }

                            if(plunder==null)
                            { 
                                plunder = new Pr_OrcPlunder(map.locations[orcs.capital]);
                                map.locations[orcs.capital].properties.Add(plunder);
                            }

                            // Gold scales with prosperity times population and is truncated. For
                            // example, a factor of 0.1 with prosperity 0.5 and population 40 gives
                            // (int)2.0 = 2. Any result below 1 yields nothing.
                            int gold = (int)(map.param.ch_orcRazeGoldGainArmy * sett.prosperity*sett.population);
                            if (gold > 0)
                            {
                                plunder.gold += gold;
                                // The short map message is posted for every positive gain, whether
                                // or not burn-in has finished.
                                map.addMessage(this.getName() + " plunders " + gold.ToString() + " gold", 0.2, true, this.location.hex);

                                // Reports and hints are held back until burnInComplete. After
                                // that, a unified report is posted only for gains of 10 or more,
                                // while the hint is popped for any gain.
                                if(map.burnInComplete==true)
                                { 
                                    if (gold < 10) //Don't provide reports for insignificant plunder
                                    {
                                    }
                                    else
                                    {
                                        map.addUnifiedMessage(this, this.location, "Plunder", this.getName() + " plunders " + gold.ToString() + " gold from " + this.location.getName(true) + " while razing the settlement, which will be gathered in the orc main fortress's plunder, which your agents can access", UnifiedMessage.messageType.ORC_PLUNDER, true);
                                    }

                                    map.hintSystem.popHint(HintSystem.hintType.ORC_PLUNDER);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets maxHp from the orcish industry of the home location plus all its neighbours, each
        /// scaled by minor_orcMilitaryScaling and the difficulty multiplier. It reads the unit's
        /// own map field.
        /// </summary>
        public void updateMaxHP()
        {
            // Without a home location, or once home is no longer held by an orc society, the army
            // falls back to the minimum of 10.
            if(this.homeLocation!=-1 && map.locations[this.homeLocation].soc is SG_Orc)
            { 
                this.maxHp = (int)(map.locations[this.homeLocation].getStandardPropertyLevel(Property.standardProperties.ORCISH_INDUSTRY)*
                    map.param.minor_orcMilitaryScaling*map.difficultyMult_shrinkWithDifficulty);

                // Each neighbour adds its own term, truncated separately, so fractions are lost
                // per term. For example, with scaling times difficulty at 0.5, home industry 20
                // and two neighbours at 10 give 10 + 5 + 5 = 20 max HP.
                foreach (Location n in map.locations[this.homeLocation].getNeighbours())
                {
                    this.maxHp += (int)(n.getStandardPropertyLevel(Property.standardProperties.ORCISH_INDUSTRY) *
                        map.param.minor_orcMilitaryScaling * map.difficultyMult_shrinkWithDifficulty);
                }

                // The floor of 10 also applies when every term is zero.
                if (this.maxHp < 10)
                    this.maxHp = 10;
            }
            else
            {
                this.maxHp = 10;
            }
        }

        /// <summary>
        /// After the base battle handling, an army from a camp with specialism 2 attaches a
        /// BE_OrcMagics effect to its own side. It uses the attacker slot when it is among the
        /// attackers and the defender slot otherwise, replacing whatever effect that slot held.
        /// </summary>
        public override void inBattle(BattleArmy battleArmy)
        {
            base.inBattle(battleArmy);
            //check if the attacker is a Spelltwisters
            if(this.parent.specialism==2)
            {
                if(battleArmy.attackers.Contains(this))
                { 
                    BE_OrcMagics magic = new BE_OrcMagics(battleArmy);
                    battleArmy.attEffect = magic;
                    magic.begin();
                }
                else
                {
                    BE_OrcMagics magic = new BE_OrcMagics(battleArmy);
                    battleArmy.defEffect = magic;
                    magic.begin();
                }
            }
        }

        public override void turnTickAI()
        {
            base.turnTickAI();

            // Retreats below 30% of max HP, for example under 15 of 50. It recruits when already
            // home and otherwise heads home, then returns so that no later rule overrides the
            // choice.
            if (this.hp < this.maxHp * 0.3)
            {
                if (this.locIndex == this.homeLocation)
                    this.task = new Task_Recruit();
                else
                    this.task = new Task_GoToLocation(this.map.locations[this.homeLocation]);
                return;
            }

            // Standing on land of a society this one is at war with takes priority over hunting
            // armies.
            if (this.location.soc!=null && this.society.getRel(this.location.soc).state == DipRel.dipState.war)
            {
                this.task = new Task_RazeLocation();
                return;
            }

            // The value -1 is only a placeholder, because bestDis is never compared while
            // bestTarget is null.
            int bestDis = -1;
            UM bestTarget = null;
            foreach (Unit a in this.map.units)
            {
                // Lured crowds are never chosen as targets.
                if (a is UM_LuredCrowd)  //This is a cludge
                {

                }
                else
                { 
                    UM other = a as UM;
                    if (other != null)
                    {
                        // Refugees count only within one step. Other armies count only within four
                        // steps unless they stand on this society's land, where distance is
                        // unlimited.
                        if(other is UM_Refugees)
                        { 
                            if (this.map.getStepDist(this.location, other.location) > 1)
                                continue;
                        }
                        else
                        { 
                            if(other.location.soc!=this.society)
                            { 
                                if (this.map.getStepDist(this.location, other.location) > 4)
                                    continue;
                            }
                        }

                        DipRel rel = this.society.getRel(a.society);
                        // Eligible targets belong to societies at war with this one, or to hostile
                        // societies when the unit stands on this society's land.
                        if (rel.state == DipRel.dipState.war || (rel.state == DipRel.dipState.hostile && a.location.soc == this.society))
                        {
                            // A candidate replaces the current best when none is held yet or when
                            // it is strictly closer. At equal distance a coin flip decides, so
                            // ties do not simply go to list order.
                            if (!(bestTarget != null && bestDis <= this.map.getStepDist(this.location, a.location)) ||
                                (bestDis == this.map.getStepDist(this.location, a.location) && Eleven.random.Next(2) == 0))                                
                            {
                                bestDis = this.map.getStepDist(this.location, a.location);
                                bestTarget = other;
                            }
                        }
                    }
                }

            }
            if (bestTarget != null)
            {
                this.task = new Task_AttackArmy(bestTarget, this);
                return;
            }
            bestDis = -1;
            Location bestLoc = null;
            foreach (Location l in this.map.locations)
            {
                // Finds the closest location of any society at war with this one; the strict
                // comparison keeps the first found among equal distances.
                if (l.soc != null && this.society.getRel(l.soc).state == DipRel.dipState.war && (bestLoc == null || this.map.getStepDist(l, this.location) < bestDis))
                {
                    bestDis = this.map.getStepDist(l, this.location);
                    bestLoc = l;
                }
            }
            if (bestLoc != null)
            {
                // Human settlements and other war locations both lead to the same plain move
                // order.
                if (bestLoc.settlement is SettlementHuman)
                {
                    this.task = new Task_GoToLocation(bestLoc);
                    return;
                }


                this.task = new Task_GoToLocation(bestLoc);
                return;
            }
            else
            { 
                // With nothing to fight, an army at home recruits when damaged and otherwise keeps
                // its current task. Away from home, it returns.
                if (this.locIndex == this.homeLocation)
                {
                    if (this.hp < this.maxHp)
                        this.task = new Task_Recruit();
                    else
                        return;
                }
                else
                    this.task = new Task_GoToLocation(this.map.locations[this.homeLocation]);
            }
        }

        /// <summary>
        /// Returns true when the home location has passed to another society. When the society
        /// itself has left map.socialGroups, the unit also clears its task, removes itself from its
        /// location and the map unit list, and marks itself dead before returning true.
        /// </summary>
        public override bool checkForDisband(Map map)
        {
            if (map.locations[this.homeLocation].soc != this.society)
                return true;
            if (!map.socialGroups.Contains(this.society))
            {
                this.task = null;
                this.location.units.Remove(this);
                map.units.Remove(this);
                this.isDead = true;
                return true;
            }
            return false;
        }

        public override string getName()
        {
            // Specialism 2 gives a fixed name; any other value builds the name from the owning
            // society's name.
            if(this.parent.specialism==2)
            {
                return "Orc Spelltwisters";
            }
            return "Orc Army of " + this.society.getName();
        }

        public override UnityEngine.Sprite getPortraitForeground()
        {
            if(this.parent.specialism == 2)
            {
                return this.map.world.textureStore.unit_magicOrc;
            }
            return this.map.world.textureStore.unit_orc;
        }

        public override int[] getPositiveTags()
        {
            return new int[]{Tags.ORC,
            this.society.index+20000}; //so enthralling a member of this orc clan will make the others like you a bit
                                       //see SocialGroup.generateTagMatrix
        }
    }
}
