/*
 * Defines a raider band led by a person, whose turn logic mirrors the orc army's but takes its
 * strength and identity from that person. The constructor gives the unit two rituals bound to its
 * starting location. Each tick, assignMaxHP sets maxHp from the leader's command stat. Razing a
 * human settlement credits gold to the plunder property at the capital of subsumedUnit's society.
 * turnTickAI acts only when map.automatic is true, and then chooses retreat, razing, attacking,
 * marching or returning home in the same order as the army.
 */
using System.Linq;

namespace Assets.Code
{
    public class UM_OrcRaiders : UM
    {

        /// <summary>
        /// Agent whose society decides where plunder goes. turnTickInner dereferences it whenever
        /// this unit razes a human settlement, so it must be set before that happens.
        /// </summary>
        public UA subsumedUnit;

        public UM_OrcRaiders(Location loc, SocialGroup sg) : base(loc, sg)
        {
            // Both rituals take the spawn location and are attached at construction.
            this.rituals.Add(new Rt_Orcs_RecruitRaiders(loc));
            this.rituals.Add(new Rt_Orcs_AbandonRaiders(loc));
        }

        public override void turnTickInner(Map map)
        {
            base.turnTickInner(map);
            // maxHp is reset from the leader's command stat every turn, before plunder is handled.
            this.assignMaxHP();

            //Orcs get plunder from razing
            if (this.task is Task_RazeLocation && this.location.settlement is SettlementHuman)
            {
                SettlementHuman sett = this.location.settlement as SettlementHuman;

                // Plunder follows the subsumed unit's society, not this unit's own society.
                if(this.subsumedUnit.society is SG_Orc)
                { 
                    SG_Orc orcs = this.subsumedUnit.society as SG_Orc;
                    if(orcs.capital!=-1)
                    { 
                        if(map.locations[orcs.capital].soc==orcs && map.locations[orcs.capital].settlement is Set_OrcCamp)
                        {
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

                            // The raw amount is logged before it is truncated to int.
                            World.log("Orc plunder " + (map.param.ch_orcRazeGoldGain * sett.prosperity*sett.population).ToString());
                            // For example, a factor of 0.05 with prosperity 0.8 and population 50
                            // gives 2 gold.
                            int gold = (int)(map.param.ch_orcRazeGoldGain * sett.prosperity * sett.population);
                            if (gold > 0)
                            {
                                plunder.gold += gold;
                                map.addMessage(this.getName() + " plunders " + gold.ToString() + " gold", 0.2, true, this.location.hex);

                                // Unlike the army, there is no burn-in check here and the
                                // threshold for a unified report is 5 gold; the hint pops for any
                                // positive gain.
                                if (gold < 5)
                                { //low grade orc raiders don't cause an important message.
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

        /// <summary>
        /// Without a person, maxHp is left unchanged. For example, command 3 at 4 HP per point
        /// gives 5 + 12 = 17.
        /// </summary>
        public void assignMaxHP()
        {
            if (this.person != null)
            {
                this.maxHp = 5 + person.stat_command * map.param.um_orcRaidersHPPerCommandStat;
            }
        }


        public override void turnTickAI()
        {
            base.turnTickAI();

            // Outside automatic mode the raiders pick no task themselves and keep whatever task
            // they already have.
            if (!this.map.automatic)
                return;


            // Uses the same retreat rule as the army: below 30% of max HP, recruit at home or go
            // there.
            if (this.hp < this.maxHp * 0.3)
            {
                if (this.locIndex == this.homeLocation)
                    this.task = new Task_Recruit();
                else
                    this.task = new Task_GoToLocation(this.map.locations[this.homeLocation]);
                return;
            }

            if (this.location.soc != null && this.society.getRel(this.location.soc).state == DipRel.dipState.war)
            {
                this.task = new Task_RazeLocation();
                return;
            }

            int bestDis = -1;
            UM bestTarget = null;
            // Unlike the army's search, there is no distance limit and refugees get no special
            // range; lured crowds are still skipped.
            foreach (Unit a in this.map.units)
            {
                if (a is UM_LuredCrowd)  //This is a cludge
                {

                }
                else
                {
                    UM other = a as UM;
                    if (other != null)
                    {
                        DipRel rel = this.society.getRel(a.society);
                        if (rel.state == DipRel.dipState.war || (rel.state == DipRel.dipState.hostile && a.location.soc == this.society))
                        {
                            // A strictly closer target always replaces the best one, and an
                            // equally close target wins a coin flip.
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
                // Nearest war location, with the first one found kept among ties.
                if (l.soc != null && this.society.getRel(l.soc).state == DipRel.dipState.war && (bestLoc == null || this.map.getStepDist(l, this.location) < bestDis))
                {
                    bestDis = this.map.getStepDist(l, this.location);
                    bestLoc = l;
                }
            }
            if (bestLoc != null)
            {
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
                // With no war target anywhere, the unit recruits at home when damaged, keeps its
                // task at home when full, and otherwise goes home.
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

        public override bool isWanderingArmy()
        {
            return true;
        }
        public override bool costsEnthrallmentPoint()
        {
            return true;
        }
        public override bool isCommandable()
        {
            return true;
        }

        public override bool checkForDisband(Map map)
        {
            return false;
        }

        public override string getName()
        {
            // The name and the positive tags both come from the leading person.
            return this.person.getName() + "'s Raiders";
        }

        public override UnityEngine.Sprite getPortraitForeground()
        {
            return this.map.world.textureStore.agent_warlord;
        }

        public override int[] getPositiveTags()
        {
            return this.person.getTags();
        }
    }
}
