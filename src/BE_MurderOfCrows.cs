/*
 * Battle effect that hands the fixed minion_murderOfCrowsDebuff parameter to the side's damage
 * formula, where BattleArmy.cycle multiplies damage by one plus it, so the side loses damage only
 * if the parameter is negative.
 */
using UnityEngine;

namespace Assets.Code
{
    public class BE_MurderOfCrows : BattleEffect
    {
        public BE_MurderOfCrows(BattleArmy b) : base(b)
        {
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.murder_of_crows;
        }

        public override string getName()
        {
            return "Murder of Crows";
        }

        public override string getShortDesc()
        {
            return "This side of the battle is beset by a murder of crows, decreasing their combat ability by " +
                   (int) (100.0 * map.param.minion_murderOfCrowsDebuff) + "%";
        }

        public override double getLethalityDelta()
        {
            return map.param.minion_murderOfCrowsDebuff;
        }
    }
}
