/*
 * Defines a single growing monster whose death defeats the overmind. Each tick it banks fractional
 * growth in hpGrowth, turns each whole point into one more max and current HP, then heals 1 HP if
 * damaged. When map.automatic is true, its turnTickAI retreats home below 30% HP or razes any
 * owned human settlement it stands on. Failing those, it attacks the nearest army that is at war
 * or hostile on its land, marches on the nearest war location, or heads home.
 */
namespace Assets.Code
{
    public class UM_SheWhoWillFeast : UM
    {
        /// <summary>
        /// Fraction of an HP point carried over between turns.
        /// </summary>
        public double hpGrowth = 0;

        public UM_SheWhoWillFeast(Location loc, SocialGroup sg) : base(loc, sg)
        {
            // Starts with 27 max HP at full health.
            this.maxHp = 27;
            this.hp = maxHp;
        }

        public override void turnTickInner(Map map)
        {
            base.turnTickInner(map);

            this.hpGrowth += map.param.god_snake_hpGrowth * map.difficultyMult_shrinkWithDifficulty;
            // For example, growth of 0.4 per turn gives 0.4, 0.8 and then 1.2, so the third turn
            // adds one point and keeps 0.2. The comparison is strict, so exactly 1.0 waits for the
            // next turn.
            while(this.hpGrowth>1)
            {
                this.hpGrowth--;
                this.maxHp++;
                this.hp++;
            }

            if(this.hp<this.maxHp)
            { 
                // Healing runs after growth, so a damaged monster gains both in the same turn.
                this.hp++; //Slowly recovers 1hp/turn
            }
        }

        public override void turnTickAI()
        {
            base.turnTickAI();

            if (!this.map.automatic)
                return;

            //fall back to heal
            if (this.hp < this.maxHp * 0.3)
            {
                if (this.locIndex == this.homeLocation)
                    this.task = new Task_Recruit();
                else
                    this.task = new Task_GoToLocation(this.map.locations[this.homeLocation]);
                return;
            }

            //Raze nearby towns to expand and feed
            if (this.location.soc!=null && this.location.settlement is SettlementHuman)
            {
                this.task = new Task_RazeLocation();
                return;
            }

            int bestDis = -1;
            UM bestTarget = null; //hunt down any hostile army
            foreach (Unit a in this.map.units)
            {
                UM other = a as UM;
                if (other != null)
                {
                    DipRel rel = this.society.getRel(a.society);
                    if (rel.state == DipRel.dipState.war || (rel.state == DipRel.dipState.hostile && a.location.soc == this.society))
                    {
                        // A strictly closer target always replaces the best one, and an equally
                        // close target wins a coin flip.
                        if (!(bestTarget != null && bestDis <= this.map.getStepDist(this.location, a.location)) ||
                            (bestDis == this.map.getStepDist(this.location, a.location) && Eleven.random.Next(2) == 0))
                        {
                            bestDis = this.map.getStepDist(this.location, a.location);
                            bestTarget = other;
                        }
                    }
                }
            }
            if (bestTarget != null)
            {
                this.task = new Task_AttackArmy(bestTarget, this);
                return;
            }


            //Go and raze some settlements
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
                this.task = new Task_GoToLocation(bestLoc);
            }
            else if (this.locIndex != this.homeLocation)
            {
                this.task = new Task_GoToLocation(this.map.locations[this.homeLocation]);
            }

        }

        public override bool isWanderingArmy()
        {
            return true;
        }
        public override bool checkForDisband(Map map)
        {
            return false;
        }

        public override void die(Map map, string v, Person killer = null)
        {
            // After the base death handling, the overmind is defeated.
            base.die(map, v, killer);
            map.overmind.defeat("The newly born God-worm was slain");
        }

        public override string getName()
        {
            return "She Who Will Feast"; 
        }

        public override UnityEngine.Sprite getPortraitForeground()
        {
            return this.map.world.textureStore.unit_sheWhoWillFeast;
        }

        public override UnityEngine.Sprite getPortraitBackground()
        {
            return this.map.world.iconStore.standardBack;
        }

        public override bool isCommandable()
        {
            return true;
        }
        
    }
}
