/*
 * Defines forest spirits that turn each hex of their location's territory into forest every tick
 * and refresh its terrain. Their turnTickAI razes a human settlement here whose shadow is below
 * 0.5, ignoring peace. Otherwise it walks to the nearest such settlement, picking uniformly among
 * equally near ones.
 */
namespace Assets.Code
{
    public class UM_WildernessSpirits : UM
    {
        public UM_WildernessSpirits(Location loc, SocialGroup sg, int maxHP) : base(loc, sg)
        {
            this.maxHp = maxHP;
            this.hp = maxHp;
        }

        public override void turnTickInner(Map map)
        {
            base.turnTickInner(map);
            // This runs on every tick regardless of the task, so whatever location the spirits
            // stand on is reforested each turn.
            foreach (Hex h in this.location.territory)
            {
                //Regrow forest
                h.isForest = true;
                map.assignTerrain(h.x, h.y);
            }
        }

        public override void turnTickAI()
        {
            base.turnTickAI();

            //Raze settlements here with little shadow
            if (this.location.settlement is SettlementHuman && this.location.settlement.shadow<0.5)
            {
                Task_RazeLocation raze = new Task_RazeLocation();
                raze.ignorePeace = true;
                this.task = raze;
                return;
            }

            //Move towards the nearest settlement with little shadow
            int bestDis = -1;
            Location bestLoc = null;
            // n counts the settlements tied at bestDis and resets to 1 whenever a strictly closer
            // one is found.
            int n = 0;
            foreach(Location l in this.map.locations)
            { 
                if(l.settlement is SettlementHuman && l.settlement.shadow < 0.5)
                {
                    if(bestLoc==null ||  this.map.getStepDist(l, this.location)< bestDis)
                    {
                        bestDis = this.map.getStepDist(l, this.location);
                        bestLoc = l;
                        n = 1;
                    }else if(this.map.getStepDist(l, this.location)== bestDis)
                    {
                        n++;
                        // The nth tie replaces the pick with chance 1/n. With three equally near
                        // settlements, each ends up chosen with chance 1/3.
                        if(Eleven.random.Next(n)==0)
                        { 
                            bestLoc = l;
                        }
                    }
                }
            }

            // When no settlement qualifies, the task is left unchanged.
            if (bestLoc != null) 
            {
                this.task = new Task_GoToLocation(bestLoc);
                return;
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
            return "Wilderness Spirit";
        }

        public override UnityEngine.Sprite getPortraitForeground()
        {
            return this.map.world.iconStore.vinervaSpiritOfWild;
        }

        public override bool isCommandable()
        {
            return false;
        }
    }
}
