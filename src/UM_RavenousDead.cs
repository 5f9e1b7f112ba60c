/*
 * Defines an undead horde that feeds on the DEATH property. Standing idle where death is present,
 * it converts death into hit points and raises its cap, splitting into two hordes once the cap
 * passes 200. Anywhere else it decays. turnTickAI razes human settlements whose shadow is below
 * 0.75, ignoring peace. Otherwise it stays put on any tile with death, or walks to the nearest
 * low-shadow human settlement or location with death of 35 or more.
 */
namespace Assets.Code
{
    public class UM_RavenousDead : UM
    {
        public UM_RavenousDead(Location loc, SocialGroup sg, int maxHP) : base(loc, sg)
        {
            this.maxHp = maxHP;
            this.hp = maxHp;
        }

        public override void turnTickInner(Map map)
        {
            base.turnTickInner(map);

            // Feeding needs both death on the tile and no current task, so a horde that is moving
            // or razing does not feed.
            if(this.location.getStandardPropertyLevel(Property.standardProperties.DEATH)>0 && this.task==null)
            { 
                //absorb local death
                Property.addToPropertySingleShot("Ravenous Dead", Property.standardProperties.DEATH, -map.param.mg_ravenousDeadHealPerTurn, this.location);
                // The death removed from the location equals the HP gained.
                this.hp += map.param.mg_ravenousDeadHealPerTurn;

                // Max HP ratchets up to current HP, so feeding grows the horde rather than only
                // healing it.
                if (this.hp > this.maxHp)
                    this.maxHp = this.hp;

                //Split off an army if it gets too big
                if(this.maxHp>200)
                {
                    // For example, a cap of 210 halves to 105. This horde refills to 105 and a new
                    // horde of 105 HP appears on the same location, both at full HP whatever
                    // damage came before.
                    this.maxHp /= 2;
                    this.hp = this.maxHp;
                    UM_RavenousDead newUnit = new UM_RavenousDead(this.location, this.society, this.maxHp);
                    newUnit.hp = newUnit.maxHp;
                    // The new unit is added to its location and to the map's unit list before the
                    // message linking both hordes is posted.
                    newUnit.location.units.Add(newUnit);
                    map.units.Add(newUnit);
                    map.addUnifiedMessage(this, newUnit, "Ravenous Dead Breed", "The ravenous dead have consumed enough to split into two separate hordes, able to go their own separate ways in search of fresh corpses to bring into their ghoulish fold.", UnifiedMessage.messageType.RAVENOUS_DEAD_BREED, false);
                }
            }
            else
            {
                // Decay shrinks the cap each turn and clamps HP to it. The horde dies only once HP
                // is below zero, so a horde at exactly zero lasts another turn.
                this.maxHp -= map.param.um_untamedDeadHPLossPerTurn;
                if (this.hp > this.maxHp)
                    this.hp = this.maxHp;
                if (this.hp < 0)
                    this.die(map, "Decayed to nothing", null);
            }
        }


        public override void turnTickAI()
        {
            base.turnTickAI();

            //Raze nearby settlements
            if (this.location.settlement is SettlementHuman)
            {
                SettlementHuman settlement = this.location.settlement as SettlementHuman;
                // Razing uses ignorePeace, so diplomatic state does not stop it.
                if(settlement.shadow<0.75)
                { 
                    Task_RazeLocation raze = new Task_RazeLocation();
                    raze.ignorePeace = true;
                    this.task = raze;
                    return;
                }
            }

            //Move towards settlements with little shadow, or places heavy with death
            if (location.getStandardPropertyLevel(Property.standardProperties.DEATH)>0)
                return;


            int bestDis = -1;
            Location bestLoc = null;
            // One pass checks two kinds of destination, so a location may pass both tests and get
            // two chances at a tie.
            foreach (Location l in this.map.locations)
            {
                if (l.settlement is SettlementHuman)
                {
                    SettlementHuman hum = l.settlement as SettlementHuman;
                    if(hum.shadow < 0.75)
                    { 
                        // Replaces the pick when none is held or when this one is strictly closer;
                        // at equal distance a coin flip decides.
                        if (!(bestLoc != null && this.map.getStepDist(l, this.location) >= bestDis) ||
                            (this.map.getStepDist(l, this.location) == bestDis && Eleven.random.Next(2) == 0))
                        {
                            bestDis = this.map.getStepDist(l, this.location);
                            bestLoc = l;
                        }
                    }
                }
                // Heavy death, 35 or more, attracts the horde even where there is no settlement.
                if (l.getStandardPropertyLevel(Property.standardProperties.DEATH) >= 35)
                {
                    if (!(bestLoc!=null  && this.map.getStepDist(l, this.location)>=bestDis) ||
                        (this.map.getStepDist(l, this.location)==bestDis && Eleven.random.Next(2)==0))                        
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
            return "Ravenous Dead"; 
        }

        public override UnityEngine.Sprite getPortraitForeground()
        {
            return this.map.world.textureStore.unit_ravenousDead;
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
