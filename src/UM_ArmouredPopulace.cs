/*
 * A unit that cannot be commanded and razes any human settlement it stands on, with maxHp given at
 * construction. While it is razing or in battle, a God_Mammon overmind god eats
 * power_armouredPopulaceEatAmount each turn.
 */
using UnityEngine;

namespace Assets.Code {
    public class UM_ArmouredPopulace : UM {

        public UM_ArmouredPopulace(Location loc, SocialGroup sg, int maxHP) : base(loc, sg) {
			maxHp = maxHP;
			hp = maxHp;
        }



        public override void turnTickInner(Map map) {
            base.turnTickInner(map);
            if (task is Task_RazeLocation || task is Task_InBattle) {
                God_Mammon m = map.overmind.god as God_Mammon;
                if (m != null) {
                    m.eat(map.param.power_armouredPopulaceEatAmount, 1);
                    
                }
            }
        }


        /// <summary>
        /// Re-issued on each AI tick: standing on a SettlementHuman sets a fresh raze task with
        /// ignorePeace; elsewhere, the task left by base.turnTickAI stays.
        /// </summary>
        public override void turnTickAI() {
            base.turnTickAI();
            if (location.settlement is SettlementHuman) {
                
                Task_RazeLocation rlTask = new Task_RazeLocation();
                rlTask.ignorePeace = true;
                task = rlTask;
                return;
            }
        }

        

        public override bool isWanderingArmy() {
            return true;
        }

        public override bool checkForDisband(Map map) {
            return false;
        }


        public override string getName() {
            return "Armoured Populace";
        }

        public override Sprite getPortraitForeground() {
            return map.world.iconStore.armouredPopulace;
        }

        public override bool isCommandable() {
            return false;
        }
    }
}
