/*
 * Defines undead that lose max HP every turn and die once HP drops below zero. While master is set
 * and neither the agent nor its person is dead, they raze any human settlement they stand on and
 * otherwise follow the master. Without a live master, they raze where they stand or march to the
 * nearest human settlement. Both turnTickInner and turnTickAI can set the move order toward the
 * master.
 */
namespace Assets.Code
{
    public class UM_UntamedDead : UM
    {
        /// <summary>
        /// Agent being followed; when it is null or dead, the undead act on their own.
        /// </summary>
        public UA master;

        public UM_UntamedDead(Location loc, SocialGroup sg, int maxHP) : base(loc, sg)
        {
            this.maxHp = maxHP;
            this.hp = maxHp;
        }

        public override void turnTickInner(Map map)
        {
            base.turnTickInner(map);

            // For example, 30 max HP with a loss of 2 per turn reaches 0 after 15 ticks, and death
            // needs HP below zero.
            this.maxHp -= map.param.um_untamedDeadHPLossPerTurn;
            if (this.hp > this.maxHp)
                this.hp = this.maxHp;

            if (this.hp < 0)
                this.die(map, "Decayed to nothing", null);
            else if (master != null && !master.isDead && (!master.person.isDead))
            {
                //follow the necromancer
                if (this.master.location != this.location)
                {
                    this.task = new Task_GoToLocation(this.master.location);
                }
            }
        }


        public override void turnTickAI()
        {
            base.turnTickAI();

            // Any one of the three checks marks the master as absent.
            if(master==null || master.isDead || master.person.isDead)
            {
                //Raze nearby settlements
                if (this.location.settlement is SettlementHuman)
                {
                    Task_RazeLocation raze = new Task_RazeLocation();
                    raze.ignorePeace = true;
                    this.task = raze;
                    return;
                }

                //Move towards the closest human settlement 
                int bestDis = -1;
                Location bestLoc = null;
                foreach (Location l in this.map.locations)
                {
                    if (l.settlement is SettlementHuman)
                    {
                        // Only strictly closer settlements replace the pick, so the first of
                        // several equally close ones is kept.
                        if (bestLoc == null || this.map.getStepDist(l, this.location) < bestDis)
                        {
                            bestDis = this.map.getStepDist(l, this.location);
                            bestLoc = l;
                        }
                    }
                }
                if (bestLoc != null)
                {
                    this.task = new Task_GoToLocation(bestLoc);
                    return;
                }
            }else if(this.master!=null)
            {
                //Raze nearby settlements
                if (this.location.settlement is SettlementHuman)
                {
                    Task_RazeLocation raze = new Task_RazeLocation();
                    raze.ignorePeace = true;
                    this.task = raze;
                    return;
                }

                //Follow the Necromancer
                if (this.master.location != this.location)
                {
                    this.task = new Task_GoToLocation(this.master.location);
                }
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

        public override string getName()
        {
            // The name consults master.isDead only; the state of the master's person is not
            // checked here.
            if (master != null && !this.master.isDead)
            {
                return "Enslaved Dead";
            }
            return "Untamed Dead";
        }

        public override UnityEngine.Sprite getPortraitForeground()
        {
            return this.map.world.textureStore.unit_untamedDead;
        }

        public override bool isCommandable()
        {
            return false;
        }

        public override int[] getPositiveTags()
        {
            return new int[] { Tags.UNDEAD };
        }
    }
}
