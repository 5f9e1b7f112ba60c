/*
 * Defines a refugee crowd whose hit points stand for people. Each tick it ages and keeps damage as
 * a permanent loss. It pours part of itself into an unfamined human settlement below its maximum
 * population, and it disbands when empty or after drifting apart past age 10. turnTickAI first
 * merges with a same-society crowd at its location when their combined size stays below 100. It
 * then keeps the crowd where food, famine and diplomacy are acceptable, and otherwise sends it
 * toward a randomly weighted, well-fed settlement. The crowd carries the shadow of its source
 * settlement and mixes it when merging.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Code
{
    public class UM_Refugees : UM
    {
        public int locTarget = -1;
        /// <summary>
        /// Shadow copied from the settlement the crowd left. mergeInto mixes it by size, and
        /// destination scoring uses it to soften the penalty for shadowed settlements.
        /// </summary>
        public double shadow = 0;
        /// <summary>
        /// Ticks survived; once it exceeds 10, the crowd loses 1 HP and 1 max HP per turn.
        /// </summary>
        public int age = 0;

        public UM_Refugees(Location loc, SocialGroup sg, int maxHP, SettlementHuman hum) : base(loc, sg)
        {
            this.shadow = hum.shadow;
            this.maxHp = maxHP;
            this.hp = maxHp;
        }

        public override void turnTickInner(Map map)
        {
            base.turnTickInner(map);
            this.age++;

            // Damage lowers max HP to match, so lost people never return.
            if(this.hp<this.maxHp)
            {
                 this.maxHp = this.hp; 
            }

            //They move into new regions without starving
            if (this.location.settlement is SettlementHuman && ((SettlementHuman)this.location.settlement).population<((SettlementHuman)this.location.settlement).getMaxPopulation()
                && this.location.getStandardPropertyLevel(Property.standardProperties.FAMINE)==0)
            {
                SettlementHuman sett = this.location.settlement as SettlementHuman;
                // Settles 5% of the crowd, at least 1. For example, 60 HP settles 3 people, and 10
                // HP settles 1 because 0.5 truncates to 0.
                int newPop = System.Math.Max(1, (int)(this.hp * 0.05));
                sett.population+=newPop;
                this.hp -= newPop;
                this.maxHp -= newPop;
            }

            //Disband if reduced to nothing
            if (this.hp <= 0)
            {
                this.disband(map, "Crowd Dispersed");
            }

            //After 10 turns, they'll drift apart
            else if (this.age > 10)
            {
                this.hp--;
                this.maxHp--;
                if (this.hp <= 0)
                {
                    this.disband(map, "Crowd Dispersed");
                }
            }

        }

        /// <summary>
        /// Returns a fixed multiplier of 0.3 whatever the enemy or battle.
        /// </summary>
        public override double getDamageMultiplier(UM enemy, BattleArmy battle)
        {
            return 0.3;
        }


        public override void turnTickAI()
        {
            base.turnTickAI();

            //Merge with other Crowds in the same place
            foreach(Unit u in this.location.units)
            { 
                // A merge needs another refugee crowd of the same society with combined max HP
                // under 100. For example, 40 and 50 merge, but 60 and 50 do not.
                if(u!=this)
                { 
                    if(u is UM_Refugees)
                    { 
                        if(u.society==this.society)
                        {
                            UM_Refugees otherGroup = u as UM_Refugees;
                            if(otherGroup.maxHp+this.maxHp<100)
                    
                            {
                                // This crowd's numbers move into the other one, then this crowd
                                // disbands, and the return stops any further decisions for it this
                                // turn.
                                this.mergeInto(otherGroup);
                                this.disband(map, "Merged with other group");
                                return;
                            }
                        }
                    }
                }
            }

            //Seek a new home - only if there is no food or good conditions here
            bool foundGoodConditions = true;
            // Conditions are good only on a human settlement held by a Society where last turn's
            // food covered the population, famine is at most 100, and the owner is not at war with
            // this crowd's society.
            if( this.location.settlement is SettlementHuman 
                && 
                (this.location.soc!=null && this.location.soc is Society))
            {
                SettlementHuman sett = this.location.settlement as SettlementHuman;
                if (sett!=null && sett.foodLastTurn < sett.population)
                {
                    foundGoodConditions = false;
                }else if(this.location.getStandardPropertyLevel(Property.standardProperties.FAMINE)>100)
                { 
                    foundGoodConditions = false;
                }
                else if(this.location.soc!=null && this.location.soc.getRel(this.society).state==DipRel.dipState.war)
                { 
                    foundGoodConditions = false;
                }
            }
            else
            {
                foundGoodConditions = false;
            }

            if(foundGoodConditions==false)
            { 
                Location destination = null;
                // goodness is compared only once destination is set, so its starting value never
                // matters.
                double goodness = 0;
                foreach(Location l in this.map.locations)
                { 
                    if(l.settlement is SettlementHuman  
                        && (l.soc!=null && l.soc is Society))
                    {
                        SettlementHuman sett = l.settlement as SettlementHuman;

                        // Candidates need a food surplus and zero famine.
                        if(sett.foodLastTurn>sett.population && l.getStandardPropertyLevel(Property.standardProperties.FAMINE)==0)
                        { 
                            // For example, a surplus of 20 plus 25 for the own society, minus 50
                            // for a settlement shadow of 0.5 against a crowd shadow of 0, plus 25
                            // free population room, gives 20 before the random factors. A location
                            // 3 steps away then divides that by 4.
                            double score = sett.foodLastTurn-sett.population;
                            if(l.soc==this.society)
                            { 
                                score += 25;
                            }

                            score -= 100*l.settlement.shadow*(1-this.shadow);
                            score += sett.getMaxPopulation()-sett.population;

                            // Two independent draws make the choice noisy, so the best base score
                            // does not always win.
                            score *= Eleven.random.NextDouble();
                            score *= Eleven.random.NextDouble(); //(in effect squaring so small numbers are more likely)

                            score /= (1+this.map.getStepDist(l, this.location));

                            // The first candidate is taken even with a negative score, and later
                            // ones must beat it.
                            if(destination==null || score>goodness)
                            {
                                goodness = score;
                                destination = l;
                            }
                        }
                    }
                }

                // If nothing qualifies, the current task is left unchanged.
                if(destination!=null)
                {
                    this.task = new Task_GoToLocation(destination);
                }
            }
        }

        /// <summary>
        /// Folds this crowd into other, adding to other's HP and max HP and changing none of this
        /// crowd's fields. For example, shadows of 0.2 over 30 HP and 0.6 over 10 HP blend to (6 +
        /// 6) / 40 = 0.3.
        /// </summary>
        public void mergeInto(UM_Refugees other)
        { 
            // The merged shadow is the size-weighted average of both crowds; Math.Max(1, …) keeps
            // the divisor at least 1.
            other.shadow = ((this.shadow * this.hp)+(other.shadow*other.hp))/(1.0*Math.Max(1, other.hp+this.hp));
            other.maxHp += this.maxHp;
            other.hp += this.hp;
        }

        public override void addChallenges(Location location, List<Challenge> standardChallenges)
        {
            base.addChallenges(location, standardChallenges);

        }

        public override bool isWanderingArmy()
        {
            return true;
        }
        public override bool checkForDisband(Map map)
        {
            return false;
        }

        public override string getName()
        {
            return "Refugees";
        }

        public override UnityEngine.Sprite getPortraitForeground()
        {
            return this.map.world.textureStore.unit_refugees;
        }

        public override bool isCommandable()
        {
            return false;
        }
    }
}
