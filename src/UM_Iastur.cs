/*
 * A commandable wandering desert-only unit whose per-turn effect matches UM_FirstDaughter's and
 * reads the same um_firstDaughter parameters. It gains menace for each nearby independent human
 * settlement, shifts the temperature of cold hexes and heals one HP per turn. It differs in its
 * faded Iastur portrait and in setting fewer Person fields in its constructor.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code {
    public class UM_Iastur : UM {

        public UM_Iastur(Location loc, SocialGroup sg, int maxHP) : base(loc, sg) {
			maxHp = maxHP;
			hp = maxHp;
			this.moveType = UA.MoveType.DESERT_ONLY;
			this.person = new Person(map.soc_dark, null);
			this.person.firstName = "Thessa";
			this.person.isMale = false;
        }



        public override void turnTickInner(Map map) {
            base.turnTickInner(map);
			
			
			List<Location> aoe = new List<Location>();
			aoe.Add(location);
			aoe.AddRange(location.getNeighbours());
			// The area is the current location plus its neighbours. Menace is added once per
			// qualifying settlement, and only hexes below temperature 1 get the shift.
			foreach (Location l in aoe) {
				if (l.settlement is SettlementHuman) {
					Society so = l.soc as Society;
					if (so!=null && !so.isDarkEmpire && !so.isOphanimControlled) {
						addMenace(map.param.um_firstDaughterMenaceGain);
					}
				}
				foreach (Hex h in l.territory) {
					if (h.getTemperature() < 1) {
						h.transientTempDelta += (float)map.param.um_firstDaughterTempShift;
					}
				}
			}
			if (hp < maxHp) {
				hp++;
			}
        }


        public override void turnTickAI() {
            base.turnTickAI();
            

            

        }


      
        public override bool isWanderingArmy() {
            return true;
        }

        public override bool checkForDisband(Map map) {
            return false;
        }


        public override string getName() {
            return "First Daughter";
        }

        public override Sprite getPortraitForeground() {
            return map.world.iconStore.iasturFaded;
        }

        public override bool isCommandable() {
            return true;
        }
    }
}
