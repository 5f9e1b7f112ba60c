/*
 * A crowd unit that either walks to a target location and merges into its population or, without a
 * target, heads for the tomb of the gods while offering a Ch_SaveCrowd challenge where it stands.
 * It dies once its HP reaches zero, cannot be commanded, and grows through addPopulation.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code {
    public class UM_LuredCrowd : UM {
        public Ch_SaveCrowd saveCrowd;
        /// <summary>
        /// Parallel lists: entry i of sourceLocations is the location index that contributed
        /// sourceAmounts[i] people.
        /// </summary>
        public List<int> sourceLocations = new List<int>();
        public List<double> sourceAmounts = new List<double>();
        /// <summary>
        /// -1 means no destination, which sends the crowd to the tomb instead.
        /// </summary>
        public int locTarget = -1;
        public UM_LuredCrowd(Location loc, SocialGroup sg, int maxHP) : base(loc, sg) {
			maxHp = maxHP;
			hp = maxHp;
            saveCrowd = new Ch_SaveCrowd(this, loc);
        }
        public UM_LuredCrowd(Location loc, SocialGroup sg, int maxHP,int locTarget) : base(loc, sg) {
			maxHp = maxHP;
			hp = maxHp;
            saveCrowd = new Ch_SaveCrowd(this, loc);
            this.locTarget = locTarget;
        }



        public override void turnTickInner(Map map) {
            base.turnTickInner(map);
            // Keeps the challenge pointing at wherever the crowd now stands.
            saveCrowd.locationIndex = location.index;
            if (hp <= 0) {
                die(map, "Crowd Dispersed", null);
            }

        }


        public override void turnTickAI() {
            base.turnTickAI();
            if (locTarget != -1) {
                // On arrival, the crowd's current HP is added to the human settlement's population
                // before it disbands; if the place no longer holds one, the crowd dies instead.
                if (location.index == locTarget) {
                    if (location.settlement is SettlementHuman h) {
                        h.population += hp;
                        disband(map, "Reached destination");
                    } else {
                        die(map, "Nowhere to go any longer", null);
                    }
                } else {
                    task = new Task_GoToLocation(map.locations[locTarget]);
                }
                return;
            }
            // Heads for the first location in map order that holds Set_TombOfGods; if there is
            // none, the task is left as base.turnTickAI set it.
            foreach (Location l in map.locations) {
                if (l.settlement is Set_TombOfGods) {
                    task = new Task_GoToMountain(this,l);
                    break;  
                }
            }
        }

        public override void addChallenges(Location location,List<Challenge> standardChallenges) {
            base.addChallenges(location,standardChallenges);
            saveCrowd.locationIndex = location.index;
            // The rescue challenge is offered only while the crowd is on its way to the tomb.
            if (task is Task_GoToMountain) {
             
                standardChallenges.Add(saveCrowd);
            }
        }

        public override bool isWanderingArmy() {
            return true;
        }

        public override bool checkForDisband(Map map) {
            return false;
        }


        public override string getName() {
            return "Lured Crowd";
        }

        public override Sprite getPortraitForeground() {
            return map.world.textureStore.unit_luredCrowd;
        }

        public override bool isCommandable() {
            return false;
        }

        /// <summary>
        /// Each contribution raises maxHp and hp by the same amount, so a crowd at 40/50 that
        /// absorbs 10 becomes 50/60.
        /// </summary>
        internal void addPopulation(Location loc, int population) {
            sourceAmounts.Add(population);
            sourceLocations.Add(loc.index);
            maxHp += population;
            hp += population;
        }


        /// <summary>
        /// Fixed at 0.3 in place of the base value of 1.
        /// </summary>
        public override double getDamageMultiplier(UM enemy, BattleArmy battle) {
            return 0.3;
        }
    }
}
